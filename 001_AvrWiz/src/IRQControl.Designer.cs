namespace AvrWiz {
    partial class IRQControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.grp_frame = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // grp_frame
            // 
            this.grp_frame.Location = new System.Drawing.Point(3, 3);
            this.grp_frame.Name = "grp_frame";
            this.grp_frame.Size = new System.Drawing.Size(149, 529);
            this.grp_frame.TabIndex = 3;
            this.grp_frame.TabStop = false;
            this.grp_frame.Text = "IRQ x";
            // 
            // IRQControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grp_frame);
            this.Name = "IRQControl";
            this.Size = new System.Drawing.Size(155, 535);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grp_frame;

    }
}
