namespace AvrWiz
{
    partial class USARTControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			this.cmb_baud = new System.Windows.Forms.ComboBox();
			this.lbl_baud = new System.Windows.Forms.Label();
			this.cmb_databits = new System.Windows.Forms.ComboBox();
			this.lbl_databits = new System.Windows.Forms.Label();
			this.cmb_parity = new System.Windows.Forms.ComboBox();
			this.lbl_parity = new System.Windows.Forms.Label();
			this.cmb_stopbits = new System.Windows.Forms.ComboBox();
			this.lbl_stopbits = new System.Windows.Forms.Label();
			this.lbl_enable = new System.Windows.Forms.Label();
			this.cbx_rx = new System.Windows.Forms.CheckBox();
			this.cbx_tx = new System.Windows.Forms.CheckBox();
			this.grp_frame = new System.Windows.Forms.GroupBox();
			this.lbl_rxbuflen = new System.Windows.Forms.Label();
			this.tbx_rxbuflen = new System.Windows.Forms.TextBox();
			this.cbx_rxbuffer = new System.Windows.Forms.CheckBox();
			this.grp_frame.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmb_baud
			// 
			this.cmb_baud.FormattingEnabled = true;
			this.cmb_baud.Items.AddRange( new object[] {
            "110",
            "300",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "64000",
            "115200",
            "230400",
            "460800"} );
			this.cmb_baud.Location = new System.Drawing.Point( 54, 13 );
			this.cmb_baud.MaxDropDownItems = 30;
			this.cmb_baud.Name = "cmb_baud";
			this.cmb_baud.Size = new System.Drawing.Size( 87, 21 );
			this.cmb_baud.TabIndex = 0;
			this.cmb_baud.SelectedIndexChanged += new System.EventHandler( this.onChanged );
			this.cmb_baud.TextChanged += new System.EventHandler( this.onChanged );
			// 
			// lbl_baud
			// 
			this.lbl_baud.AutoSize = true;
			this.lbl_baud.Location = new System.Drawing.Point( 17, 16 );
			this.lbl_baud.Name = "lbl_baud";
			this.lbl_baud.Size = new System.Drawing.Size( 31, 13 );
			this.lbl_baud.TabIndex = 1;
			this.lbl_baud.Text = "baud";
			// 
			// cmb_databits
			// 
			this.cmb_databits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_databits.FormattingEnabled = true;
			this.cmb_databits.Items.AddRange( new object[] {
            "5",
            "6",
            "7",
            "8",
            "9"} );
			this.cmb_databits.Location = new System.Drawing.Point( 54, 40 );
			this.cmb_databits.MaxDropDownItems = 30;
			this.cmb_databits.Name = "cmb_databits";
			this.cmb_databits.Size = new System.Drawing.Size( 87, 21 );
			this.cmb_databits.TabIndex = 1;
			this.cmb_databits.SelectedIndexChanged += new System.EventHandler( this.onChanged );
			// 
			// lbl_databits
			// 
			this.lbl_databits.AutoSize = true;
			this.lbl_databits.Location = new System.Drawing.Point( 4, 43 );
			this.lbl_databits.Name = "lbl_databits";
			this.lbl_databits.Size = new System.Drawing.Size( 44, 13 );
			this.lbl_databits.TabIndex = 1;
			this.lbl_databits.Text = "databits";
			// 
			// cmb_parity
			// 
			this.cmb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_parity.FormattingEnabled = true;
			this.cmb_parity.Items.AddRange( new object[] {
            "none",
            "even",
            "odd"} );
			this.cmb_parity.Location = new System.Drawing.Point( 54, 67 );
			this.cmb_parity.MaxDropDownItems = 30;
			this.cmb_parity.Name = "cmb_parity";
			this.cmb_parity.Size = new System.Drawing.Size( 87, 21 );
			this.cmb_parity.TabIndex = 2;
			this.cmb_parity.SelectedIndexChanged += new System.EventHandler( this.onChanged );
			// 
			// lbl_parity
			// 
			this.lbl_parity.AutoSize = true;
			this.lbl_parity.Location = new System.Drawing.Point( 16, 70 );
			this.lbl_parity.Name = "lbl_parity";
			this.lbl_parity.Size = new System.Drawing.Size( 32, 13 );
			this.lbl_parity.TabIndex = 1;
			this.lbl_parity.Text = "parity";
			// 
			// cmb_stopbits
			// 
			this.cmb_stopbits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_stopbits.FormattingEnabled = true;
			this.cmb_stopbits.Items.AddRange( new object[] {
            "1",
            "2"} );
			this.cmb_stopbits.Location = new System.Drawing.Point( 54, 94 );
			this.cmb_stopbits.MaxDropDownItems = 30;
			this.cmb_stopbits.Name = "cmb_stopbits";
			this.cmb_stopbits.Size = new System.Drawing.Size( 87, 21 );
			this.cmb_stopbits.TabIndex = 3;
			this.cmb_stopbits.SelectedIndexChanged += new System.EventHandler( this.onChanged );
			// 
			// lbl_stopbits
			// 
			this.lbl_stopbits.AutoSize = true;
			this.lbl_stopbits.Location = new System.Drawing.Point( 5, 97 );
			this.lbl_stopbits.Name = "lbl_stopbits";
			this.lbl_stopbits.Size = new System.Drawing.Size( 43, 13 );
			this.lbl_stopbits.TabIndex = 1;
			this.lbl_stopbits.Text = "stopbits";
			// 
			// lbl_enable
			// 
			this.lbl_enable.AutoSize = true;
			this.lbl_enable.Location = new System.Drawing.Point( 9, 122 );
			this.lbl_enable.Name = "lbl_enable";
			this.lbl_enable.Size = new System.Drawing.Size( 39, 13 );
			this.lbl_enable.TabIndex = 1;
			this.lbl_enable.Text = "enable";
			// 
			// cbx_rx
			// 
			this.cbx_rx.AutoSize = true;
			this.cbx_rx.Checked = true;
			this.cbx_rx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbx_rx.Location = new System.Drawing.Point( 54, 121 );
			this.cbx_rx.Name = "cbx_rx";
			this.cbx_rx.Size = new System.Drawing.Size( 41, 17 );
			this.cbx_rx.TabIndex = 4;
			this.cbx_rx.Text = "RX";
			this.cbx_rx.UseVisualStyleBackColor = true;
			this.cbx_rx.CheckedChanged += new System.EventHandler( this.onChanged );
			// 
			// cbx_tx
			// 
			this.cbx_tx.AutoSize = true;
			this.cbx_tx.Checked = true;
			this.cbx_tx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbx_tx.Location = new System.Drawing.Point( 101, 121 );
			this.cbx_tx.Name = "cbx_tx";
			this.cbx_tx.Size = new System.Drawing.Size( 40, 17 );
			this.cbx_tx.TabIndex = 5;
			this.cbx_tx.Text = "TX";
			this.cbx_tx.UseVisualStyleBackColor = true;
			this.cbx_tx.CheckedChanged += new System.EventHandler( this.onChanged );
			// 
			// grp_frame
			// 
			this.grp_frame.Controls.Add( this.lbl_rxbuflen );
			this.grp_frame.Controls.Add( this.tbx_rxbuflen );
			this.grp_frame.Controls.Add( this.cbx_rxbuffer );
			this.grp_frame.Controls.Add( this.cmb_baud );
			this.grp_frame.Controls.Add( this.cbx_tx );
			this.grp_frame.Controls.Add( this.cmb_databits );
			this.grp_frame.Controls.Add( this.cbx_rx );
			this.grp_frame.Controls.Add( this.cmb_parity );
			this.grp_frame.Controls.Add( this.lbl_enable );
			this.grp_frame.Controls.Add( this.cmb_stopbits );
			this.grp_frame.Controls.Add( this.lbl_stopbits );
			this.grp_frame.Controls.Add( this.lbl_baud );
			this.grp_frame.Controls.Add( this.lbl_parity );
			this.grp_frame.Controls.Add( this.lbl_databits );
			this.grp_frame.Location = new System.Drawing.Point( 3, 3 );
			this.grp_frame.Name = "grp_frame";
			this.grp_frame.Size = new System.Drawing.Size( 148, 172 );
			this.grp_frame.TabIndex = 3;
			this.grp_frame.TabStop = false;
			this.grp_frame.Text = "USART x";
			// 
			// lbl_rxbuflen
			// 
			this.lbl_rxbuflen.AutoSize = true;
			this.lbl_rxbuflen.Location = new System.Drawing.Point( 111, 148 );
			this.lbl_rxbuflen.Name = "lbl_rxbuflen";
			this.lbl_rxbuflen.Size = new System.Drawing.Size( 32, 13 );
			this.lbl_rxbuflen.TabIndex = 5;
			this.lbl_rxbuflen.Text = "bytes";
			// 
			// tbx_rxbuflen
			// 
			this.tbx_rxbuflen.Enabled = false;
			this.tbx_rxbuflen.Location = new System.Drawing.Point( 76, 144 );
			this.tbx_rxbuflen.Name = "tbx_rxbuflen";
			this.tbx_rxbuflen.Size = new System.Drawing.Size( 29, 20 );
			this.tbx_rxbuflen.TabIndex = 7;
			this.tbx_rxbuflen.Text = "20";
			this.tbx_rxbuflen.Leave += new System.EventHandler( this.onChanged );
			this.tbx_rxbuflen.TextChanged += new System.EventHandler( this.onChanged );
			// 
			// cbx_rxbuffer
			// 
			this.cbx_rxbuffer.AutoSize = true;
			this.cbx_rxbuffer.Location = new System.Drawing.Point( 6, 144 );
			this.cbx_rxbuffer.Name = "cbx_rxbuffer";
			this.cbx_rxbuffer.Size = new System.Drawing.Size( 64, 17 );
			this.cbx_rxbuffer.TabIndex = 6;
			this.cbx_rxbuffer.Text = "rx buffer";
			this.cbx_rxbuffer.UseVisualStyleBackColor = true;
			this.cbx_rxbuffer.CheckedChanged += new System.EventHandler( this.onChanged );
			// 
			// USARTControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.grp_frame );
			this.Name = "USARTControl";
			this.Size = new System.Drawing.Size( 154, 180 );
			this.grp_frame.ResumeLayout( false );
			this.grp_frame.PerformLayout();
			this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.ComboBox cmb_baud;
        private System.Windows.Forms.Label lbl_baud;
        private System.Windows.Forms.ComboBox cmb_databits;
        private System.Windows.Forms.Label lbl_databits;
        private System.Windows.Forms.ComboBox cmb_parity;
        private System.Windows.Forms.Label lbl_parity;
        private System.Windows.Forms.ComboBox cmb_stopbits;
        private System.Windows.Forms.Label lbl_stopbits;
        private System.Windows.Forms.Label lbl_enable;
        private System.Windows.Forms.CheckBox cbx_rx;
        private System.Windows.Forms.CheckBox cbx_tx;
        private System.Windows.Forms.GroupBox grp_frame;
        private System.Windows.Forms.CheckBox cbx_rxbuffer;
        private System.Windows.Forms.Label lbl_rxbuflen;
        private System.Windows.Forms.TextBox tbx_rxbuflen;

    }
}
