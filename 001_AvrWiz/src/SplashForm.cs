using System;
using System.Drawing;
using System.Windows.Forms;

namespace AvrWiz
{
	/// <summary>
	/// Shown by MainForm.splash while the program starts; it shows the last start-up step.
	/// </summary>
	public class SplashForm : Form
	{
		private Label label;

		public SplashForm()
		{
			label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(label);
			ClientSize = new Size(400, 60);
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "AvrWiz";
		}

		public void print(string text)
		{
			label.Text = text;
			label.Refresh();
		}
	}
}
