/*
 * Drives StimuliGenerator's MainFrm, where eight pins are drawn as strips of time columns and
 * saved as stimuli files. Each fact gets a fresh, shown form, and Bits and Selected read its
 * BitsSignal and SelectedArea grids, indexed [column, pin]. Mouse turns a pin, column and band
 * into pixel coordinates and calls the strip's own mouse handlers, so drawing, selecting and the
 * status text all go through the form's code. Save and load facts use temp files, and two facts
 * run the test program in a separate mono process to see how it exits.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using StimuliGenerator;
using Xunit;

namespace Tests
{
	public class StimuliTests : IDisposable
	{
		MainFrm frm = new MainFrm();

		public StimuliTests()
		{
			// Showing the form and pumping messages lets it create and lay out its strips before
			// the facts measure them.
			frm.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			frm.Dispose();
		}

		int[,] Bits { get { return (int[,])Ui.Get(frm, "BitsSignal"); } }
		int[,] Selected { get { return (int[,])Ui.Get(frm, "SelectedArea"); } }

		/// <summary>
		/// Moves the mouse over column col of strip pin, in its upper band ("high"), its lower band
		/// ("low") or above both ("select"), with moveButton held, presses the left button there
		/// when press is set, and returns what the status bar shows.
		/// </summary>
		string Mouse(MainFrm f, int pin, int col, string band, bool press = true, MouseButtons moveButton = MouseButtons.None)
		{
			int mh = (int)Ui.Get(f, "MH");
			int mdl = (int)Ui.Get(f, "PinMdl");
			Control pic = (Control)Ui.Get(f, "Pic" + pin);
			// A column is the strip's pixel width divided by the zoom scroll bar's value, so that
			// value sets how many columns fit.
			double columnWidth = (double)pic.Width / ((HScrollBar)Ui.Get(f, "HScrollBar1")).Value;
			// Aiming at a column's middle keeps rounding from landing in its neighbour.
			int x = (int)((col + 0.5) * columnWidth);
			// The high and low bands lie a sixth of MH above or below PinMdl, and y = 1 hits the
			// strip's top edge.
			int y = band == "high" ? mdl - mh / 6 : band == "low" ? mdl + mh / 6 : 1;
			Ui.Call(f, "Pic" + pin + "_MouseMove", pic, new MouseEventArgs(moveButton, 0, x, y, 0));
			if (press)
				Ui.Call(f, "Pic" + pin + "_MouseDown", pic, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			return ((StatusBar)Ui.Get(f, "StatusBar1")).Panels[0].Text;
		}

		[Fact]
		public void StartsUntitledWithEightStrips()
		{
			Assert.Equal("Stimuli for AVR Studio - Untitled1", frm.Text);
			for (int pin = 0; pin < 8; pin++)
				Assert.True(((Control)Ui.Get(frm, "Pic" + pin)).Visible);
			Assert.Equal("8.000", ((TextBox)Ui.Get(frm, "MCUSpeed")).Text);
			Assert.Equal("50", ((TextBox)Ui.Get(frm, "SignalStep")).Text);
			Assert.True(((RadioButton)Ui.Get(frm, "RadioButton1")).Checked);
			Assert.Equal(3, ((StatusBar)Ui.Get(frm, "StatusBar1")).Panels.Count);
		}

		[Fact]
		public void DrawsHighLowAndSelectsAndMarksTheTitle()
		{
			// Column 3 at the default step of 50 reads 3 × 50 = 150us, and only pin 2's bit
			// changes.
			Assert.Equal("150us", Mouse(frm, 2, 3, "high"));
			Assert.Equal(1, Bits[3, 2]);
			Assert.Equal(0, Bits[3, 1]);
			Mouse(frm, 2, 3, "low");
			Assert.Equal(0, Bits[3, 2]);
			Mouse(frm, 2, 4, "select");
			Assert.Equal(1, Selected[4, 2]);
			// Selecting the same column again clears its selection.
			Mouse(frm, 2, 4, "select");
			Assert.Equal(0, Selected[4, 2]);
			// at full zoom a drag past the strip's right edge draws up to the last column
			HScrollBar zoom = (HScrollBar)Ui.Get(frm, "HScrollBar1");
			zoom.Value = zoom.Maximum;
			Mouse(frm, 2, zoom.Maximum - 1, "high");
			Mouse(frm, 2, 2 * zoom.Maximum, "high", false, MouseButtons.Left);
			Assert.Equal(1, Bits[zoom.Maximum, 2]);
			// A Timer1 tick marks the unsaved change with a star in the title.
			Ui.Click(frm, "Timer1_Tick");
			Assert.Equal("Stimuli for AVR Studio - Untitled1*", frm.Text);
		}

		[Fact]
		public void ContextMenuSetsInvertsAndClears()
		{
			Mouse(frm, 5, 1, "select");
			// With column 1 of pin 5 selected, MenuItem2 sets the whole strip through column 309
			// and leaves pin 4 untouched; MenuItem3 then clears it.
			Ui.Click(frm, "MenuItem2_Click");
			for (int col = 0; col <= 309; col++)
				Assert.Equal(1, Bits[col, 5]);
			Assert.Equal(0, Bits[0, 4]);
			Ui.Click(frm, "MenuItem3_Click");
			Assert.Equal(0, Bits[309, 5]);
			Mouse(frm, 5, 2, "select");
			// Columns 1 and 2 are selected, so MenuItem5 flips both to 1, leaves column 3 alone
			// and drops the selection.
			Ui.Click(frm, "MenuItem5_Click");
			Assert.Equal(1, Bits[1, 5]);
			Assert.Equal(1, Bits[2, 5]);
			Assert.Equal(0, Bits[3, 5]);
			Assert.Equal(0, Selected[2, 5]);
			Mouse(frm, 5, 7, "select");
			// MenuItem4 drops the selection; MenuItem1 clears the strip's bits.
			Ui.Click(frm, "MenuItem4_Click");
			Assert.Equal(0, Selected[7, 5]);
			Ui.Click(frm, "MenuItem1_Click");
			Assert.Equal(0, Bits[1, 5]);
		}

		[Fact]
		public void ZoomStepAndUnitChangeTheScale()
		{
			((HScrollBar)Ui.Get(frm, "HScrollBar1")).Value = 20;
			// The scroll handler is called with EndScroll so the zoom of 20 takes effect, and
			// column 6 then reads 6 × 50 = 300us.
			Ui.Call(frm, "HScrollBar1_Scroll", frm, new ScrollEventArgs(ScrollEventType.EndScroll, 20));
			Assert.Equal("300us", Mouse(frm, 0, 6, "high", false));
			((TextBox)Ui.Get(frm, "SignalStep")).Text = "100";
			((RadioButton)Ui.Get(frm, "RadioButton2")).Checked = true;
			// A step of 100 in ms makes column 6 read 600ms.
			Assert.Equal("600ms", Mouse(frm, 0, 6, "high", false));
			// a step that is no number counts as 0 and painting goes on
			((TextBox)Ui.Get(frm, "SignalStep")).Text = "";
			Assert.Equal("0ms", Mouse(frm, 0, 6, "high", false));
			// Painting into an off-screen bitmap must not throw while the step is empty.
			using (Bitmap bitmap = new Bitmap(100, 50))
			using (Graphics g = Graphics.FromImage(bitmap))
				Ui.Call(frm, "Pic0_Paint", Ui.Get(frm, "Pic0"), new PaintEventArgs(g, new Rectangle(0, 0, 100, 50)));
		}

		[Fact]
		public void SavesAndLoadsSignalsSpeedStepAndUnit()
		{
			string file = Path.Combine(Path.GetTempPath(), "stimuli-test.sti");
			File.Delete(file);
			Mouse(frm, 0, 2, "high");
			Mouse(frm, 7, 5, "high");
			((TextBox)Ui.Get(frm, "MCUSpeed")).Text = "4.000";
			((TextBox)Ui.Get(frm, "SignalStep")).Text = "20";
			((RadioButton)Ui.Get(frm, "RadioButton2")).Checked = true;

			// the speed "4.000" is read as 4 MHz under a culture whose decimal separator is ','
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Ui.Answer(() => Ui.Click(frm, "MenuItem10_Click"), DialogResult.OK, file);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
			string[] lines = File.ReadAllLines(file);
			// With a 20 ms step at 4 MHz, each column is 80000 cycles. Pin 0 (bit 01) rises at
			// column 2, written as 160000, and falls at 240000. Pin 7 (bit 80) rises at 400000 and
			// falls at 480000. The lines numbered 999999994 to 999999999 follow the signal lines.
			Assert.Equal(new[] { "000160000:01", "000240000:00", "000400000:80", "000480000:00", "999999994:A0", "999999995:0F", "999999996:14", "999999997:00", "999999998:00", "999999999:FF" }, lines);
			Assert.Equal("Stimuli for AVR Studio - " + file, frm.Text);
			Mouse(frm, 1, 0, "high");
			Assert.Empty(Ui.Answer(() => Ui.Click(frm, "MenuItem10_Click")));
			Assert.Equal("000000001:02", File.ReadAllLines(file)[0]);

			string copy = Path.Combine(Path.GetTempPath(), "stimuli-test-copy.sti");
			File.Delete(copy);
			Ui.Answer(() => Ui.Click(frm, "MenuItem11_Click"), DialogResult.OK, copy);
			Assert.Equal(File.ReadAllText(file), File.ReadAllText(copy));
			// after a load, Save writes the loaded file
			Ui.Answer(() => Ui.Click(frm, "MenuItem9_Click"), DialogResult.OK, file);
			Mouse(frm, 3, 0, "high");
			Assert.Empty(Ui.Answer(() => Ui.Click(frm, "MenuItem10_Click")));
			// After loading, pins 1 and 3 together give 0A in the loaded file, while the copy
			// still starts with 02.
			Assert.Equal("000000001:0A", File.ReadAllLines(file)[0]);
			Assert.Equal("000000001:02", File.ReadAllLines(copy)[0]);

			// A second form loads the copy and must get back the bits, speed, step and unit.
			using (MainFrm loaded = new MainFrm())
			{
				loaded.Show();
				Application.DoEvents();
				Ui.Answer(() => Ui.Click(loaded, "MenuItem9_Click"), DialogResult.OK, copy);
				int[,] bits = (int[,])Ui.Get(loaded, "BitsSignal");
				Assert.Equal(1, bits[0, 1]);
				Assert.Equal(0, bits[1, 1]);
				Assert.Equal(1, bits[2, 0]);
				Assert.Equal(0, bits[3, 0]);
				Assert.Equal(1, bits[5, 7]);
				Assert.Equal(0, bits[200, 7]);
				Assert.Equal("4.000", ((TextBox)Ui.Get(loaded, "MCUSpeed")).Text);
				Assert.Equal("20", ((TextBox)Ui.Get(loaded, "SignalStep")).Text);
				Assert.True(((RadioButton)Ui.Get(loaded, "RadioButton2")).Checked);
			}
		}

		[Fact]
		public void LoadStartsLowAndEndsAtTheEndOfATruncatedFile()
		{
			string file = Path.Combine(Path.GetTempPath(), "stimuli-late.sti");
			// The only change is at cycle 800; at the default 8 MHz and 50 us step, that is column
			// 2 (100 us × 8 = 800). Loading must clear pin 6's earlier drawing and leave
			// everything before it low.
			File.WriteAllText(file, "000000800:01\r\n999999999:FF\r\n");
			Mouse(frm, 6, 0, "high");
			Ui.Answer(() => Ui.Click(frm, "MenuItem9_Click"), DialogResult.OK, file);
			Assert.Equal(0, Bits[0, 6]);
			Assert.Equal(0, Bits[1, 6]);
			Assert.Equal(1, Bits[2, 0]);

			File.WriteAllText(file, "000000800:01\r\n00000");
			// A file cut off inside a line is loaded in a separate process, which must end with
			// code 1.
			Assert.Equal(1, RunTestProgram("load", file));
		}

		/// <summary>Runs the test program with args in a process of its own; -1 when it has not ended in a minute.</summary>
		int RunTestProgram(params string[] args)
		{
			// The test assembly is run under mono with each argument quoted.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Ui).Assembly.Location + "\" \"" + string.Join("\" \"", args) + "\"");
			start.UseShellExecute = false;
			using (Process p = Process.Start(start))
			{
				// Waits one minute; a process still running is killed, and -1 makes the fact fail
				// instead of hanging.
				if (p.WaitForExit(60000))
					return p.ExitCode;
				p.Kill();
				return -1;
			}
		}

		[Fact]
		public void AboutShowsAsOftenAsAsked()
		{
			// The main form keeps one about form. Close only hides it, so it can be shown again
			// without being disposed.
			Form about = (Form)Ui.Get(frm, "MyAboutFrm");
			Ui.Click(frm, "MenuItem8_Click");
			Assert.True(about.Visible);
			about.Close();
			Assert.False(about.Visible);
			Ui.Click(frm, "MenuItem8_Click");
			Assert.True(about.Visible);
			Assert.False(about.IsDisposed);
			about.Close();
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			// Exit must end the separate process with code 0.
			Assert.Equal(0, RunTestProgram("exit"));
		}
	}
}
