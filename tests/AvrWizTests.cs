/*
 * Drives a live MainForm through xUnit facts. Each fact gets a fresh form from Ui.StartAvrWiz and
 * disposes it afterwards, so no fact sees another fact's edits. The helpers find controls by name
 * anywhere in the form tree, read computed items through the form's GetString, and switch tabs to
 * rebuild a module's preview. A fact can therefore set a control and read back both the item
 * values and the generated text. Facts that write into Ui.WizDir or the temp folder restore or
 * delete those files in finally blocks, and the save fact starts make by name, so make must be
 * found on the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AvrWiz;
using Xunit;

namespace Tests
{
	public class AvrWizTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for every fact, so each fact gets its own form, which
		/// Dispose below releases.
		/// </summary>
		MainForm form = Ui.StartAvrWiz();

		public void Dispose()
		{
			form.Dispose();
		}

		/// <summary>
		/// Searches all nested controls and takes the first match; a name that matches nothing
		/// leaves an empty array, and indexing it throws IndexOutOfRangeException.
		/// </summary>
		Control Find(string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		string Value(string what)
		{
			// Items are addressed by colon paths such as "uart:usart:v_ubrr"; the preview fact
			// shows that "?" returns every item with its help text and value.
			return (string)Ui.Call(form, "GetString", what);
		}

		Module Mod(string name)
		{
			// First throws when no module has this name, so a misspelt module fails the fact at
			// once.
			return form.modules.First(m => m.name == name);
		}

		/// <summary>The enable box or init function box of a module's row on the generate tab.</summary>
		T GenerateRow<T>(string module) where T : Control
		{
			// The row's Tag must hold the Module object itself; since Tag is typed object, ==
			// compares references.
			return ((Control)Ui.Get(form, "tabGenerate")).Controls.OfType<T>().First(c => c.Tag == Mod(module));
		}

		/// <summary>Shows a module's tab, so that its page "output" is made anew, and returns it.</summary>
		RichTextBox Preview(string module)
		{
			// Selecting index 0 first makes the next assignment a real change even when the
			// module's tab was already showing, so the page is always rebuilt.
			form.tabControlMainForm.SelectedIndex = 0;
			form.tabControlMainForm.SelectedTab = Mod(module).tab;
			// Lets queued messages run so the tab-change handling finishes before the output box
			// is read.
			Application.DoEvents();
			return (RichTextBox)Find("module_output_" + module);
		}

		string Test()
		{
			Ui.Click(form, "buttonTest_Click");
			return form.output_code.Text;
		}

		[Fact]
		public void StartsWithItsTabsAndCatalogue()
		{
			// The constructor must publish the form in theForm. The first two tabs are fixed, and
			// module tabs may come in any order, hence the sort.
			Assert.Same(form, MainForm.theForm);
			Assert.Equal("AvrWiz v" + typeof(MainForm).Assembly.GetName().Version, form.Text);
			string[] tabs = form.tabControlMainForm.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
			Assert.Equal(new[] { "CPU", "generate" }, tabs.Take(2));
			Assert.Equal(new[] { "main", "timer", "uart" }, tabs.Skip(2).OrderBy(t => t));
			Assert.Equal(new object[] { "ATmega8", "ATmega8L", "ATmega168" }, form.comboBoxTestCPU.Items.Cast<object>());
			Assert.Equal("ATmega8", form.cpu.name);
		}

		[Fact]
		public void AMissingCatalogueShowsItsErrorAndEnds()
		{
			// Moving the catalogue aside makes construction fail; the finally block moves it back
			// even if an assert throws, because every other fact needs it.
			string xml = Path.Combine(Ui.WizDir, "AvrWiz.xml");
			File.Move(xml, xml + ".away");
			try
			{
				MainForm broken = null;
				// Exactly one message is expected, and it must name the missing file; theForm
				// stays null, so a failed start does not publish the form.
				string text = Ui.Answer(() => broken = new MainForm()).Single();
				Assert.Contains("AvrWiz.xml", text);
				Assert.Null(MainForm.theForm);
				broken.Dispose();
			}
			finally
			{
				File.Move(xml + ".away", xml);
			}
		}

		[Fact]
		public void ChoosingACpuReloadsItAndEveryModuleFollows()
		{
			// Switching to the 168 reloads the CPU data and every module. Register names take
			// their numbered forms (UDR0, TIMSK0), the sleep and watchdog lists change, and the
			// MHz box shows 20.
			Ui.Answer(() => form.comboBoxTestCPU.SelectedItem = "ATmega168");
			Assert.Equal("ATmega168", form.cpu.name);
			Assert.Equal("16384", Value("cpu:romsize"));
			Assert.Equal("ATmega168", ((ComboBox)Find("MODCTRL_cmb_cpu")).SelectedItem);
			Assert.Equal("UDR0", Value("uart:usart:cpu_udr"));
			Assert.Equal("TIMSK0", Value("timer:timer:cpu_enable"));
			Assert.Equal("extended standby", ((ComboBox)Find("MODCTRL_cmb_sleep")).Items.Cast<object>().Last());
			Assert.Equal(11, ((ComboBox)Find("MODCTRL_cmb_watchdog")).Items.Count);
			Assert.Equal("20", ((TextBox)Find("MODCTRL_tbx_mhz")).Text);

			((ComboBox)Find("MODCTRL_cmb_cpu")).SelectedItem = "ATmega8L";
			// Choosing the CPU through the main module's combo updates form.cpu as well. The L
			// variant names ATmega8 as its base CPU and reports 8000000, 2.7 and 1024 for speed,
			// voltage and RAM.
			Assert.Equal("ATmega8L", form.cpu.name);
			Assert.Equal("ATmega8", form.cpu.BaseCPU);
			Assert.Equal("8000000", Value("cpu:maxspeed"));
			Assert.Equal("2.7", Value("cpu:voltage"));
			Assert.Equal("1024", Value("cpu:ramsize"));
			Assert.Equal("UDR", Value("uart:usart:cpu_udr"));
			Assert.Equal("TCCR0", Value("timer:timer:cpu_control"));
			Assert.Equal(6, form.cpu.sleepmodeNames.Count);
			Assert.Equal(9, form.cpu.watchdogNames.Count);
		}

		[Fact]
		public void PreviewShowsTheFirstFileColouredWithHelpAndValues()
		{
			Assert.Contains("for the ATmega8 at 16 MHz", Preview("main").Text);
			RichTextBox uart = Preview("uart");
			Assert.Contains("UBRRL = 103;", uart.Text);
			// RTF output may break long lines, so CR LF pairs are removed before searching for the
			// value wrapped in colour switches.
			Assert.Contains("\\cf1 0.1562\\cf0", uart.Rtf.Replace("\r\n", ""));
			Assert.DoesNotContain("*** USART ***", uart.Text);
			// Comment blocks appear only while input_genComments is checked, and only on a rebuilt
			// page, hence the second Preview call.
			form.input_genComments.Checked = true;
			Assert.Contains("*** USART ***", Preview("uart").Text);

			// The listing writes each item as "name [help] = value", with rtfGreenStart before the
			// values shown here.
			string all = Value("?");
			Assert.Contains("cpu:ramsize [size of ram in bytes] = " + MainForm.rtfGreenStart + "1024", all);
			Assert.Contains("uart:baud = " + MainForm.rtfGreenStart + "9600", all);
			Assert.Contains("uart:usart:v_ubrr [the value of 'ubrr'] = ", all);
			Assert.Contains("timer:timer:prescaler [the configured prescaler] = ", all);
		}

		[Fact]
		public void ItemsFollowTheirSourceAndBindAndTheClock()
		{
			((TextBox)Find("MODCTRL_tbx_mhz")).Text = "8";
			// At 8 MHz the divider becomes 51: 8 000 000 / (16 × 9600) − 1 ≈ 51.1, truncated.
			Assert.Equal(8000000, form.cpu.CurrentSpeed);
			Assert.Equal("51", Value("uart:usart:v_ubrr"));
			((TextBox)Find("MODCTRL_tbx_mhz")).Text = "30";
			// A clock of 30 is not kept: the box is expected to fall back to 16.
			Assert.Equal("16", ((TextBox)Find("MODCTRL_tbx_mhz")).Text);

			((ComboBox)Find("MODCTRL_cmb_baud")).SelectedItem = "19200";
			Assert.Equal("19200", Value("uart:usart:baud"));
			((ComboBox)Find("MODCTRL_cmb_timernum")).SelectedItem = "1";
			Assert.Equal("1", Value("timer:timer:num"));
			// Timer 1 reports 16 bits.
			Assert.Equal("16", Value("timer:timer:bits"));

			Assert.Equal(new object[] { "B", "C", "D" }, ((ComboBox)Find("MODCTRL_cmb_port")).Items.Cast<object>());
			Assert.Equal(8, ((ComboBox)Find("MODCTRL_cmb_pin")).Items.Count);
			Assert.Equal(new object[] { "0" }, ((ComboBox)Find("MODCTRL_cmb_usartnum")).Items.Cast<object>());
			Assert.Equal("disabled", Value("main:sleep"));
			((CheckBox)Find("MODCTRL_cbx_toggle")).Checked = false;
			// Unchecking the toggle box removes the port toggle from the timer's generated code.
			Assert.DoesNotContain("PORTB ^=", Preview("timer").Text);
			Assert.IsType<IRQControl>(Find("MODCTRL_irq_irq"));
		}

		[Fact]
		public void UsartPicksDividerAndDoubleSpeed()
		{
			// At 16 MHz and 9600 baud, 16 000 000 / (16 × 9600) − 1 ≈ 103.2 gives 103 without
			// double speed. The real rate, 16 000 000 / (16 × 104) ≈ 9615, is 0.1562 % off, and
			// that error is expected in red.
			Assert.Equal("103", Value("uart:usart:v_ubrr"));
			Assert.Equal("false", Value("uart:usart:v_u2x"));
			Assert.Equal("9615", Value("uart:usart:realbaud"));
			Assert.Equal(MainForm.rtfRedStart + "0.1562" + MainForm.rtfRedEnd, Value("uart:usart:err"));
			Assert.Equal("(1<<UCSZ1) | (1<<UCSZ0) | (1<<URSEL)", Value("uart:usart:v_ucsrc"));
			Assert.Equal("(1<<RXEN) | (1<<TXEN) | (1<<RXCIE) | (1<<TXCIE)", Value("uart:usart:v_ucsrb:interrupts"));

			((ComboBox)Find("MODCTRL_cmb_cpu")).SelectedItem = "ATmega168";
			((ComboBox)Find("MODCTRL_cmb_baud")).SelectedItem = "115200";
			// On the 168 at 20 MHz, 115200 baud selects double speed: 20 000 000 / (8 × 115200) −
			// 1 ≈ 20.7 gives 20, and 20 000 000 / (8 × 21) ≈ 119047. The register names take the 0
			// suffix.
			Assert.Equal("true", Value("uart:usart:v_u2x"));
			Assert.Equal("20", Value("uart:usart:v_ubrr"));
			Assert.Equal("119047", Value("uart:usart:realbaud"));
			Assert.Equal("(1<<U2X0)", Value("uart:usart:v_ucsra"));
			Assert.Equal("UBRR0H", Value("uart:usart:cpu_ubrrh"));
			Assert.Equal("(1<<UCSZ01) | (1<<UCSZ00)", Value("uart:usart:v_ucsrc"));
		}

		[Fact]
		public void TimerPicksPrescalerAndCounterAndBack()
		{
			UserControl timer = (UserControl)Find("MODCTRL_timer_timer");
			((TextBox)Ui.Get(timer, "tbx_time")).Text = "1000";
			// The numbers fit 1000 clock ticks at 16 MHz. Prescaler 8 turns them into 125 counts,
			// loaded as 256 − 125 = 131, which takes exactly 62.5 us with zero error. One count is
			// 0.5 us and 256 counts are 128 us.
			Assert.Equal("8", Value("timer:timer:prescaler"));
			Assert.Equal("131", Value("timer:timer:counter"));
			Assert.Equal("0", Value("timer:timer:err"));
			Assert.Equal("62.5 us", Value("timer:timer:realtime"));
			Assert.Equal("0.5 us", Value("timer:timer:min"));
			Assert.Equal("128 us", Value("timer:timer:max"));
			Assert.Equal("(1<<CS01)", Value("timer:timer:v_control"));

			((ComboBox)Ui.Get(timer, "cmb_unit")).SelectedItem = "ms";
			((TextBox)Ui.Get(timer, "tbx_time")).Text = "1";
			// In ms, 1 ms at 16 MHz is 16000 ticks; prescaler 64 gives 250 counts, so the counter
			// is 256 − 250 = 6.
			Assert.Equal("64", Value("timer:timer:prescaler"));
			Assert.Equal("6", Value("timer:timer:counter"));

			((TextBox)Ui.Get(timer, "tbx_counter")).Text = "131";
			Assert.Equal("8000", Value("timer:timer:realticks"));
			Assert.Equal("0.5", ((TextBox)Ui.Get(timer, "tbx_time")).Text);
		}

		[Fact]
		public void EditedTemplatesAndModulesAreSaved()
		{
			string c = Path.Combine(Ui.WizDir, "uart.c");
			string module = Path.Combine(Ui.WizDir, "uart.module");
			// The original contents are kept so that the finally block can restore both files
			// whatever fails.
			string oldC = File.ReadAllText(c);
			string oldModule = File.ReadAllText(module);
			try
			{
				// Template pages carry their file path in Tag, and this picks the page for uart.c.
				RichTextBox page = form.Controls.Find("module_input_uart", true).Cast<RichTextBox>().First(r => ((string)r.Tag).EndsWith("uart.c"));
				page.Text = oldC + "// edited\n";
				// Leaving the page writes its text to the file, and the rebuilt preview shows the
				// edit.
				Ui.Call(Mod("uart"), "input_LostFocus", page, EventArgs.Empty);
				Assert.Equal(oldC + "// edited\n", File.ReadAllText(c));
				Assert.Contains("// edited", Preview("uart").Text);

				RichTextBox definition = (RichTextBox)Find("module_module_uart");
				// Changing an item's default in the module definition reloads the module, so
				// uart:baud then reads 38400.
				definition.Text = oldModule.Replace("value=\"9600\"", "value=\"38400\"");
				Ui.Call(Mod("uart"), "module_LostFocus", definition, EventArgs.Empty);
				Assert.Contains("value=\"38400\"", File.ReadAllText(module));
				Assert.Equal("38400", Value("uart:baud"));

				// a template that can't be read while the tab is made anew is not emptied when its page is left
				using (new FileStream(c, FileMode.Open, FileAccess.Read, FileShare.None))
					Ui.Call(Mod("uart"), "module_LostFocus", definition, EventArgs.Empty);
				// The reload made new pages, so the page is looked up again, this time by its
				// parent tab's title.
				page = form.Controls.Find("module_input_uart", true).Cast<RichTextBox>().First(r => r.Parent.Text == "uart.c");
				Ui.Call(page, "OnLostFocus", EventArgs.Empty);
				Assert.Equal(oldC + "// edited\n", File.ReadAllText(c));
			}
			finally
			{
				File.WriteAllText(c, oldC);
				File.WriteAllText(module, oldModule);
			}
		}

		[Fact]
		public void GenerateRowsSetInitHeaderAndCalls()
		{
			// initHeader holds a prototype for each enabled module. Unchecking uart removes its
			// prototype. A row's text becomes a tab-indented call ending in a semicolon, and main
			// contributes no call.
			Assert.Contains("void uart_init();\r\n", Value("initHeader"));
			GenerateRow<CheckBox>("uart").Checked = false;
			GenerateRow<TextBox>("timer").Text = "timer_start()";
			Assert.DoesNotContain("uart_init", Value("initHeader"));
			Assert.Contains("\ttimer_start();\r\n", Value("initCalls"));
			Assert.DoesNotContain("main", Value("initCalls"));
		}

		[Fact]
		public void SaveWritesModulesMakefileAndProjectThatMakeBuilds()
		{
			// A fixed temp folder is emptied first, so files left from an earlier run cannot
			// satisfy the existence checks.
			string dir = Path.Combine(Path.GetTempPath(), "avrwiz-save");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			var texts = Ui.Answer(() => Ui.Click(form, "btnSave_Click"), DialogResult.No, Path.Combine(dir, "blink.aps"));
			Assert.Contains("start AvrStudio with this project ?", texts);
			foreach (string f in new[] { "main.c", "main.h", "uart.c", "uart.h", "timer.c", "timer.h", "makefile", "blink.aps", "blink.aws" })
				Assert.True(File.Exists(Path.Combine(dir, f)), f);
			// The project file must name the part in lower case and list each module source.
			Assert.Contains("<PART>atmega8</PART>", File.ReadAllText(Path.Combine(dir, "blink.aps")));
			Assert.Contains("<SOURCEFILE>uart.c</SOURCEFILE>", File.ReadAllText(Path.Combine(dir, "blink.aps")));

			ProcessStartInfo make = new ProcessStartInfo("make");
			make.WorkingDirectory = dir;
			make.UseShellExecute = false;
			make.RedirectStandardOutput = true;
			using (Process p = Process.Start(make))
			{
				// Standard output is read to the end before WaitForExit, so a full pipe cannot
				// stall make; the build must print its size step, exit with 0 and leave the hex
				// file.
				Assert.Contains("avr-size", p.StandardOutput.ReadToEnd());
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
			}
			Assert.True(File.Exists(Path.Combine(dir, "blink.hex")));
		}

		[Fact]
		public void TestButtonCompilesLinksAndSizes()
		{
			string output = Test();
			Assert.Contains("avr-gcc.exe -mmcu=atmega8 -Wl,-Map=AvrWizTest.map", output);
			Assert.Contains("avr-size.exe -C --mcu=atmega8 AvrWizTest.elf", output);
			Assert.Contains("Device: atmega8", output);
			Assert.DoesNotContain("ERROR", output);

			// Choosing a CPU in the test combo reruns the test by itself, so output_code already
			// shows the new device without another click.
			form.comboBoxTestCPU.SelectedItem = "ATmega168";
			Assert.Contains("Device: atmega168", form.output_code.Text);
			Assert.DoesNotContain("ERROR", form.output_code.Text);

			// An unclosed call in the uart init row breaks main.c; the error is reported and the
			// sizing output is absent.
			GenerateRow<TextBox>("uart").Text = "uart_init(";
			output = Test();
			Assert.Contains("*** ERROR: main.c", output);
			Assert.DoesNotContain("Device:", output);
		}

		[Fact]
		public void EveryCpuCompilesWithEveryOption()
		{
			// Debug output and the receive buffer stay on for every CPU, together with sleep index
			// 3, watchdog index 2, timer 1 and time 20000, so each build covers the most code.
			form.input_genDebug.Checked = true;
			((CheckBox)Ui.Get(Find("MODCTRL_usart_usart"), "cbx_rxbuffer")).Checked = true;
			foreach (string cpu in new[] { "ATmega8", "ATmega8L", "ATmega168" })
			{
				((ComboBox)Find("MODCTRL_cmb_cpu")).SelectedItem = cpu;
				((ComboBox)Find("MODCTRL_cmb_sleep")).SelectedIndex = 3;
				((ComboBox)Find("MODCTRL_cmb_watchdog")).SelectedIndex = 2;
				((ComboBox)Find("MODCTRL_cmb_timernum")).SelectedItem = "1";
				((TextBox)Ui.Get(Find("MODCTRL_timer_timer"), "tbx_time")).Text = "20000";
				string output = Test();
				Assert.True(output.Contains("Program:") && !output.Contains("ERROR"), cpu + ":\n" + output);
			}
		}

		[Fact]
		public void GetNumberReadsHexBinaryDollarAndRadix()
		{
			// The project info box serves as the item source for GetNumber. "0x" and "$" read hex,
			// "!" reads binary, and "digits:radix" reads in that radix (17 in base 8 is 15); plain
			// text is read as a decimal.
			TextBox info = (TextBox)Ui.Get(form, "input_project");
			foreach (var c in new[] { Tuple.Create("0x1F", 31.0), Tuple.Create("!101", 5.0), Tuple.Create("$10", 16.0), Tuple.Create("17:8", 15.0), Tuple.Create("2.5", 2.5) })
			{
				info.Text = c.Item1;
				Assert.Equal(c.Item2, (double)Ui.Call(form, "GetNumber", "projectinfo"));
			}
			// PrintResult is cleared so that the only message is the one for the empty box, whose
			// value falls back to 0.
			form.PrintResult = "";
			info.Text = "";
			Assert.Equal(0.0, (double)Ui.Call(form, "GetNumber", "projectinfo"));
			Assert.Contains("invalid item 'projectinfo'", form.PrintResult);
		}

		[Fact]
		public void TemplatesParseTextValuesCodeAndTrailingText()
		{
			string dir = Ui.WizDir;
			try
			{
				// Text outside the blocks is copied as it stands, escapes included. <?$name?>
				// inserts an item, a code block inserts what it prints, and a lone ?> after the
				// blocks stays text.
				File.WriteAllText(Path.Combine(dir, "parse.c"), "a \"b\" \\n\t<?$cpu:cpu?>,<? P(1 + 1); ?> ?> tail");
				Assert.Equal("a \"b\" \\n\tATmega8,2 ?> tail", form.executeModule("parse.c"));
				File.WriteAllText(Path.Combine(dir, "open.c"), "text <? P(1);");
				Exception e = Assert.Throws<Exception>(() => form.executeModule("open.c"));
				Assert.StartsWith("missing ?> in", e.Message);
				// include pastes the expanded output of another template in place.
				File.WriteAllText(Path.Combine(dir, "inc.c"), "a <? include(\"parse.c\"); ?> b");
				Assert.Equal("a a \"b\" \\n\tATmega8,2 ?> tail b", form.executeModule("inc.c"));
				File.WriteAllText(Path.Combine(dir, "bad.c"), "<? nosuch(); ?>");
				// Code that fails comes back as text starting with errorStart instead of throwing.
				Assert.StartsWith(MainForm.errorStart + "{", form.executeModule("bad.c"));
				// A missing template is created holding <?$??>, which expands to the full item
				// listing.
				Assert.Contains("cpu:romsize [size of rom in bytes]", form.executeModule("new.c"));
				Assert.Equal("<?$??>\r\n", File.ReadAllText(Path.Combine(dir, "new.c")));
			}
			finally
			{
				// Deletes every template written here, including the one created on demand.
				foreach (string f in new[] { "parse.c", "inc.c", "open.c", "bad.c", "new.c" })
					File.Delete(Path.Combine(dir, f));
			}
		}
	}
}
