/*
 * Shows a small fixed-size About dialog with one centred label, placed over its parent; the
 * Closing handler wired in the constructor keeps the form for reuse.
 */
using System;
using System.Windows.Forms;

namespace StimuliGenerator
{
	public class about : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label Label1;

		public about()
		{
			this.Closing += new System.ComponentModel.CancelEventHandler(about_Closing);
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.Label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.Label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Label1.Name = "Label1";
			this.Label1.Text = "Stimuli for AVR Studio";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ClientSize = new System.Drawing.Size(260, 80);
			this.Controls.Add(this.Label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "about";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}

		private void about_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// MainFrm keeps this one instance, so closing only hides it.
			e.Cancel = true;
			this.Hide();
		}
	}
}
