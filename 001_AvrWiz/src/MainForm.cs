/*
 * Runs the main window of a generator that writes C source and build files for an AVR
 * microcontroller from template modules. The constructor loads a CPU catalogue XML and every
 * `.module` template from the working directory, then adds a row per module to the generate tab.
 * Each template is turned into a small C# class whose constructor prints its text; the class is
 * compiled in memory once and run on demand, and its output gathers in `PrintResult` through
 * `print`, `include`, `hide` and `show`. Values the templates ask for resolve through `GetString`,
 * which passes `cpu:` and module-prefixed names on. Saving writes each module's files plus an
 * optional makefile and AVR Studio project; the test button runs the avr-gcc toolchain on the
 * generated files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Xml;
using System.Net;

namespace AvrWiz
{
	public partial class MainForm : Form
	{
		public static string warning = "// WARNING: ";

		/// <summary>
		/// Error text is wrapped in this pair of markers, so callers can tell a failed run from
		/// normal output by searching for `errorStart`, as `include` does.
		/// </summary>
		public static string errorStart = "<AvrWiz.ERROR>";
		public static string errorEnd = "</AvrWiz.ERROR>";
		public static string codeStart = "<AvrWiz.CODE>";
		public static string codeEnd = "</AvrWiz.CODE>";
		/// <summary>
		/// `GetString("?")` wraps each current value in the green pair of markers when it builds
		/// its listing of available names.
		/// </summary>
		public static string rtfRedStart = "<AvrWiz.RED>";
		public static string rtfRedEnd = "</AvrWiz.RED>";
		public static string rtfGreenStart = "<AvrWiz.GREEN>";
		public static string rtfGreenEnd = "</AvrWiz.GREEN>";
		public static string rtfBlueStart = "<AvrWiz.BLUE>";
		public static string rtfBlueEnd = "</AvrWiz.BLUE>";
		/// <summary>
		/// Relative default only; the constructor replaces it with an absolute path beside the
		/// executable, or with the settings value when that directory exists.
		/// </summary>
		public static string wizDir = "AvrWiz";
		/// <summary>
		/// Filled by the constructor from the assembly version. `checkForNewVersion` splits it on
		/// dots and reads four numeric parts.
		/// </summary>
		public static string wizVer = "";
		/// <summary>
		/// Stays true until the end of the constructor. `splash(text)` creates and feeds the splash
		/// window only while it is true, and `splash()` closes that window only once it is false.
		/// </summary>
		private static bool starting = true;
		/// <summary>
		/// Created lazily by the first `splash(text)` call during startup and disposed by the first
		/// `splash()` call after startup.
		/// </summary>
		private static SplashForm splashForm = null;
		/// <summary>
		/// Set at the start of the constructor, before any `splash` call, because both `splash`
		/// overloads write to its title.
		/// </summary>
		public static MainForm mainForm = null;
		/// <summary>
		/// Also set in the constructor, but reset to null when loading the catalogue or modules
		/// throws. `Main` then skips `Application.Run`.
		/// </summary>
		public static MainForm theForm = null;
		/// <summary>
		/// Catalogue of all CPUs loaded from `AvrWiz.xml`. A new `AVRCPU` is built from it at
		/// startup and on every selection in the test CPU list.
		/// </summary>
		public XmlDocument cpuConfig = new XmlDocument();
		public List<Module> modules = new List<Module>();
		/// <summary>
		/// Cache of in-memory assemblies keyed by module file name. `prepareModule` fills it and
		/// `executeModule` reads it, and nothing in this class removes entries, so each template is
		/// compiled at most once while the form lives.
		/// </summary>
		internal Dictionary<string, Assembly> compiledModules = new Dictionary<string, Assembly>();
		private static Dictionary<string, Assembly> compiled = new Dictionary<string, Assembly>();
		/// <summary>
		/// Output buffer of the template run in progress. `print` and `printError` append to it,
		/// and `executeModule` resets it before each run.
		/// </summary>
		public string PrintResult = "";
		/// <summary>
		/// While true, `print` drops text; the template functions `hide()` and `show()` switch it.
		/// </summary>
		bool PrintHide; // for template printer
		/// <summary>
		/// Help item names already printed. Each name is printed once until the user switches tabs,
		/// which clears the list.
		/// </summary>
		public List<string> helpAlreadyShowed = new List<string>();
		/// <summary>
		/// Ends a progress step: restores the normal title and cursor, and closes the splash window
		/// once startup has finished. `DoEvents` lets the title and cursor change paint while the
		/// UI thread stays busy.
		/// </summary>
		public static void splash()
		{
			mainForm.Text = "AvrWiz v" + wizVer;
			mainForm.UseWaitCursor = false;
			if (!starting && splashForm != null)
			{
				splashForm.Hide();
				splashForm.Dispose();
				splashForm = null;
			}

			Application.DoEvents();
		}
		public static void splash(string text)
		{
			// A null or empty text counts as "done" and takes the same path as `splash()`.
			if (text == null || text.Length < 1)
				splash();
			else
			{
				// Every progress step shows in the title with a wait cursor. The splash window
				// only echoes steps made during startup.
				mainForm.Text = "AvrWiz / " + text;
				mainForm.UseWaitCursor = true;

				if (starting)
				{
					if(splashForm == null)
					{
						splashForm = new SplashForm();
						splashForm.Show(mainForm);
					}
					splashForm.print(text);
				}
			}
			Application.DoEvents();
		}
		// constructor
		public MainForm()
		{
			// get working directory for AvrWiz.xml
			wizDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\AvrWiz";

			// if wizDir is set in settings
			AvrWiz.Properties.Settings settings = new AvrWiz.Properties.Settings();
			// A settings directory that does not exist is ignored, so the path beside the
			// executable stays in use.
			if(Directory.Exists(settings.WizDir))
				wizDir = settings.WizDir;

			// link to self for modules
			mainForm = this;

			// The CPU selected at startup, before the user picks another from the test list.
			string default_cpu = "ATmega8";

			theForm = this;
			wizVer = "" + GetType().Assembly.GetName().Version.ToString().Trim();
			Application.DoEvents();

			// Must run before any control is touched, because it creates the controls that the
			// code below fills.
			InitializeComponent();
			Text = "AvrWiz v" + wizVer;

			// load xml and init cpus
			try
			{
				// a catalogue missing beside its part description files is built from them
				if (!File.Exists(wizDir + "\\AvrWiz.xml") && Directory.Exists(wizDir + "\\Partdescriptionfiles"))
					File.WriteAllText(wizDir + "\\AvrWiz.xml", atmel.readPartdescriptionfiles(wizDir + "\\Partdescriptionfiles"));
				// Any failure from here on, such as a missing file, invalid XML or a failing
				// module init, jumps to the catch and stops the remaining loading.
				cpuConfig.Load(wizDir + "\\AvrWiz.xml");
				// Builds the active CPU description from the catalogue. Templates, help lookup and
				// the build commands all read it through `cpu`.
				cpu = new AVRCPU(this, cpuConfig, default_cpu);
				
				// load modules
				loadModules();
			}
			catch (Exception ex)
			{
				// The error is shown and `theForm` cleared so `Main` does not run the form. `cpu`
				// and `modules` keep whatever was set before the failure.
				MessageBox.Show(ex.Message);
				theForm = null;
			}
			// `cpu` is still null only if loading failed before the `AVRCPU` was created. In that
			// case the test CPU list stays empty.
			if (cpu != null)
			{
				// Adds one entry per `<cpu>` element, using its `name` attribute. Choosing an
				// entry later fires `comboBoxTestCPU_SelectedIndexChanged`.
				XmlNodeList nodes = cpu.cpuConfig.SelectNodes("/cpus/cpu");
				foreach (XmlNode node in nodes)
					comboBoxTestCPU.Items.Add(node.Attributes["name"].InnerText);
			}
				
			// Adds a label, an enable checkbox and an init-function textbox per module, 25 pixels
			// apart. For example, row 2 places the label at y 86, the checkbox at y 85 and the
			// textbox at y 82, with tab indexes 106, 107 and 108.
			int line = 0;
			foreach (Module mod in modules)
			{
				Label l = new Label();
				// Each control's `Tag` holds its module, which is how the shared handlers find the
				// module to update.
				l.Tag = mod;
				l.AutoSize = true;
				l.Location = new Point(13, 36 + line * 25);
				l.Name = "labelGenModule" + line;
				l.Size = new Size(0, 13);
				l.TabIndex = 100 + line * 3;
				l.TextAlign = ContentAlignment.MiddleRight;
				l.Visible = true;
				l.Text = mod.name;
				tabGenerate.Controls.Add(l);

				CheckBox checkBox = new CheckBox();
				checkBox.Tag = mod;
				// The handler is attached before `Checked` is assigned, so a module that starts
				// enabled raises it once and writes the same value back.
				checkBox.CheckedChanged += new EventHandler(gen_CheckedChanged);
				checkBox.AutoSize = true;
				checkBox.Location = new Point(91, 35 + line * 25);
				checkBox.Name = "checkBoxGenEnable" + line;
				checkBox.Size = new Size(15, 14);
				checkBox.TabIndex = 100 + line * 3 + 1;
				checkBox.UseVisualStyleBackColor = true;
				checkBox.Visible = true;
				checkBox.Checked = mod.genEnabled;
				tabGenerate.Controls.Add(checkBox);

				TextBox textBox = new TextBox();
				textBox.Tag = mod;
				// Attached before `Text` is assigned, so the initial assignment raises the handler
				// once and writes the module's own value back.
				textBox.TextChanged += new EventHandler(gen_TextChanged);
				textBox.Location = new Point(112, 32 + line * 25);
				textBox.Name = "textBoxGenInitFunc" + line;
				textBox.Size = new Size(143, 20);
				textBox.TabIndex = 100 + line * 3 + 2;
				textBox.Text = mod.genInitFunction;
				textBox.Visible = true;
				tabGenerate.Controls.Add(textBox);

				line++;
			}

			// The first call restores the title while `starting` is still true, so the splash
			// window survives. The second call, after the flag drops, closes that window.
			splash();
			starting = false;
			splash();
		}
		void gen_TextChanged (object sender, EventArgs e)
		{
			// Keeps the module's init-function text in step with its textbox on every keystroke.
			// `GetString` reads that text for `initHeader` and `initCalls`.
			TextBox t = (TextBox)sender;
			Module m = (Module)t.Tag;
			m.genInitFunction = t.Text;
		}
		void gen_CheckedChanged (object sender, EventArgs e)
		{
			// Mirrors the checkbox into `genEnabled`, which decides whether the module's files are
			// built, listed and included in init code.
			CheckBox t = (CheckBox)sender;
			Module m = (Module)t.Tag;
			m.genEnabled = t.Checked;
		}
		// modules
		private void loadModules()
		{
			// Each module name is the file path without the directory and the 7-character
			// `.module` suffix. For example, `C:\w\AvrWiz\timer.module` with `wizDir`
			// `C:\w\AvrWiz` gives `timer`.
			string[] sourceFilenames = Directory.GetFiles(wizDir, "*.module");
			foreach(string f in sourceFilenames)
			{
				if(f.EndsWith(".module"))
				{
					string name = f.Substring(0, f.Length - 7);
					// Relies on the returned paths starting with `wizDir` followed by one
					// separator, which holds because the search uses `wizDir` itself.
					name = name.Substring(wizDir.Length + 1);
					// Modules are added in the order `GetFiles` returns. That order sets the row
					// order on the generate tab and the order of modules in every later loop.
					Module mod = new Module(this, name, tabControlMainForm);
					modules.Add(mod);
					// load xml-struct
					mod.init();
				}
			}
		}

		/// <summary>
		/// Turns a template into the C# source of `AvrWizGenStub`, whose constructor replays the
		/// template. Plain text becomes `P("...")` calls, `&lt;? code ?&gt;` is copied in as C#
		/// statements, and `&lt;?$name?&gt;` becomes `P(S("name"));`. For example,
		/// `a&lt;?$cpu:name?&gt;b` yields `P("a");`, `P(S("cpu:name"));` and `P("b");`. Returns
		/// "OK" or the compiler errors.
		/// </summary>
		public string prepareModule(string modFile)
		{
			splash("compiling '" + modFile + "'");
			// compile module
			string code = "using System;\nusing System.Collections.Generic;\nusing System.Xml;\npublic class AvrWizGenStub\n{\n"
				+ "\tprivate void include(string file) { AvrWizCode.include(file); }\n"
				+ "\tprivate void hide() { AvrWizCode.hide(); }\n"
				+ "\tprivate void show() { AvrWizCode.show(); }\n"
				+ "\tprivate void print(string data) { AvrWizCode.print(data); }\n"
				+ "\tprivate void print(double data) { AvrWizCode.print(\"\"+data); }\n"
				+ "\tprivate void print(bool data) { AvrWizCode.print(\"\"+data); }\n"
				+ "\tprivate void P(string data) { AvrWizCode.print(data); }\n"
				+ "\tprivate void P(double data) { AvrWizCode.print(\"\"+data); }\n"
				+ "\tprivate void P(bool data) { AvrWizCode.print(\"\"+data); }\n"
				+ "\tprivate void help(string what) { AvrWizCode.help(what); }\n"
				+ "\tprivate void H(string what) { AvrWizCode.help(what); }\n"
				+ "\tprivate string getString(string what) { return AvrWizCode.getString(what); }\n"
				+ "\tprivate double getNumber(string what) { return AvrWizCode.getNumber(what); }\n"
				+ "\tprivate bool getBool(string what) { return AvrWizCode.getBool(what); }\n"
				+ "\tprivate string S(string what) { return AvrWizCode.getString(what); }\n"
				+ "\tprivate double N(string what) { return AvrWizCode.getNumber(what); }\n"
				+ "\tprivate bool B(string what) { return AvrWizCode.getBool(what); }\n"
				+ "\tprivate XmlNode CPU { get { return AvrWizCode.CPU; } }\n"
				+ "\tprivate string hex8(int value) { return \"0x\"+Convert.ToString(value, 16).PadLeft(2, '0'); }\n"
				+ "\tprivate string hex16(int value) { return \"0x\"+Convert.ToString(value, 16).PadLeft(4, '0'); }\n"
				+ "\tpublic AvrWizGenStub() {\n";

			// A missing template is created holding `<?$??>`, which compiles to `P(S("?"));` and
			// so prints the listing of every available value.
			string modCode = "";
			if (!File.Exists(wizDir + "\\" + modFile))
			{
				File.WriteAllText(wizDir + "\\" + modFile, "<?$??>\r\n");
			}
			using (StreamReader sr = File.OpenText(wizDir + "\\" + modFile))
				modCode = sr.ReadToEnd();

			// Each pass consumes one piece of the template: text before the next `<?`, one tag, or
			// the trailing text with no tag left. A tag at position 0 falls through to the tag
			// parsing below.
			while (true)
			{
				// first look for plain text
				int posStart = modCode.IndexOf("<?");
				if (posStart > 0)
				{
					string plainText = modCode.Substring(0, posStart);
					// Backslashes are escaped first, so the backslashes added for quotes, newlines
					// and tabs are not doubled again.
					code += "\t\tP(\"" + plainText.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\");\n";
					modCode = modCode.Substring(posStart);
					continue;
				}
				else if (posStart < 0)
				{
					if (modCode.Length > 0)
					{
						code += "\t\tP(\"" + modCode.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\");\n";
					}
					break;
				}
				// The search for `?>` starts at the tag's own `<?`. A tag with no closer aborts
				// the whole compile, with the unparsed rest of the template in the message.
				int posEnd = modCode.IndexOf("?>", posStart);
				if (posEnd < 0)
					throw new Exception("missing ?> in\r\n" + modCode);

				string codeOut = modCode.Substring(posEnd + 2);
				posStart += 2;
				string codeIn = modCode.Substring(posStart, posEnd - posStart);
				if (codeIn.StartsWith("$"))
					codeIn = "P(S(\"" + codeIn.Substring(1) + "\"));";
				code += "\t\t" + codeIn + "\n";
				modCode = codeOut;
			}
			// Closes the constructor and the class. The stub's work happens only when its
			// constructor runs, through `CreateInstance` in `executeModule`.
			code += "\t}\n" +
				"\tpublic static void Main() { AvrWizGenStub awg = new AvrWizGenStub(); }\n"+
				"}\n";

			CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("cs");
			CompilerParameters parameters = new CompilerParameters();

			// Add an assembly reference.
			parameters.ReferencedAssemblies.Add("System.dll");
			// The stub needs `System.Xml` for its `CPU` property and the running executable for
			// `AvrWizCode`, which its helper methods call.
			parameters.ReferencedAssemblies.Add("System.Xml.dll");
			parameters.ReferencedAssemblies.Add("AvrWiz.exe");
			
			parameters.GenerateExecutable = false;
			// No file is written; the assembly is loaded straight into this process and only kept
			// in `compiledModules`.
			parameters.GenerateInMemory = true;
			parameters.CompilerOptions = "/optimize";

			// Invoke compilation.
			CompilerResults cr = codeProvider.CompileAssemblyFromSource(parameters, code);
			// Errors are joined as `{line,column: number text}`. The line numbers count lines of
			// the generated stub, not lines of the template file.
			if (cr.Errors.HasErrors)
			{
				// Display compilation errors; warnings are left out.
				string errors = "";
				foreach (CompilerError ce in cr.Errors)
					if (!ce.IsWarning)
						errors += "{" + ce.Line + "," + ce.Column + ": " + ce.ErrorNumber + " " + ce.ErrorText + "}";
				splash();
				return errors;
			}
			// Stored only on success, so a failing template is compiled again on its next run.
			compiledModules[modFile] = cr.CompiledAssembly;
			splash();
			return "OK";
		}
		/// <summary>
		/// Compiles on first use, then instantiates the stub; its constructor prints into
		/// `PrintResult`, which is returned. Compile errors and exceptions thrown while the
		/// template runs come back wrapped in the error markers instead of being thrown.
		/// </summary>
		public string executeModule(string modFile)
		{
			if (!compiledModules.ContainsKey(modFile))
			{
				string result = prepareModule(modFile);
				if(result != "OK")
					return errorStart + result + errorEnd;
			}
			if (compiledModules.ContainsKey(modFile))
			{
				try
				{
					Assembly o = compiledModules[modFile];
					// PrintResult is shared, so it is reset before each run; a nested include()
					// runs another module through this method and puts back what was printed
					// before it.
					PrintResult = "";
					o.CreateInstance("AvrWizGenStub");
					return PrintResult;
				}
				catch(Exception e)
				{
					return errorStart + e.Message + errorEnd;
				}
			}
			else
			{
				return errorStart + "could not compile '" + modFile + "'" + errorEnd;
			}
		}
		// CPU
		public AVRCPU cpu;
		// get Value
		internal string GetString(string what)
		{
			// Resolves a template value by name. "?" lists everything, `cpu:x` goes to the CPU,
			// and `<module>:x` goes to the first module whose name plus colon prefixes it;
			// anything else is a local key. An unknown name or an exception prints an error into
			// the output and yields "".
			try
			{
				if (what == "?")
				{
					string result = "";
					// Calls itself for each local key so the listing shows current values next to
					// their descriptions.
					result += "version [AvrWiz version] = "+rtfGreenStart+GetString("version")+rtfGreenEnd+"\r\n";
					result += "projectinfo [the value of the project info textbox] = "+rtfGreenStart+GetString("projectinfo")+rtfGreenEnd+"\r\n";
					result += "debug [true=generate debug code] = "+rtfGreenStart+GetString("debug")+rtfGreenEnd+"\r\n";
					
					result += cpu.GetString(what);
					foreach (Module mod in modules)
						result += mod.GetString(what);
						
					return result;
				}
				else if (what.StartsWith("cpu:"))
				{
					return cpu.GetString(what.Substring(4));
				}
				else
				{
					foreach (Module mod in modules)
						if (what.StartsWith(mod.name + ":"))
						{
							return mod.GetString(what.Substring(mod.name.Length + 1));
						}
					switch (what)
					{
						case "version":
							return wizVer;
						case "projectinfo":
							return "" + input_project.Text.Trim();
						case "debug":
							return "" + (input_genDebug.Checked ? "true" : "false");
						// Builds one prototype line per enabled module with init text, so the text
						// must include its parentheses. For example, `timer_init()` gives `void
						// timer_init();` here and a tab-indented `timer_init();` under
						// `initCalls`.
						case "initHeader":
						{
							string result = "";
							foreach (Module mod in modules)
							if (mod.genEnabled && mod.genInitFunction.Length > 0)
								result += "void " + mod.genInitFunction + ";\r\n";
							return "" + result;
						}
						case "initCalls":
						{
							string result = "";
							foreach (Module mod in modules)
							if (mod.genEnabled && mod.genInitFunction.Length > 0)
								result += "\t" + mod.genInitFunction + ";\r\n";
							return "" + result;
						}
					}
					// unknown value
					printError("unknown value '" + what + "'");
				}
			}
			catch (Exception ex)
			{
				printError(ex.Message);
			}
			return "";
		}
		// get number
		internal double GetNumber(string what)
		{
			// Accepted formats: "0x1F" or "$1F" are hex (31), "!101" is binary (5), and "377:8" is
			// value:radix (255). Anything else is parsed as a double under the en-US culture set
			// in `Main`, so "16.5" gives 16.5. An empty value or a parse failure prints an error
			// and yields 0.
			string value = GetString(what);
			try
			{
				double result = 0;
				if(value.Length < 1)
				{
					printError("invalid item '"  +what+ "'");
					return 0;
				}
				else if (value.StartsWith("0x") || value.StartsWith("0X"))
				{
					result = Convert.ToInt32(value.Substring(2), 16);
				}
				else if (value.StartsWith("!"))
				{
					result = Convert.ToInt32(value.Substring(1), 2);
				}
				else if (value.StartsWith("$"))
				{
					result = Convert.ToInt32(value.Substring(1), 16);
				}
				else if (value.Contains(":"))
				{
					// for "a:b" a = value, b = radix
					string[] valueToCalc = value.Split(':');
					// Parts after the second colon are ignored. A radix that `Convert.ToInt32`
					// does not accept (only 2, 8, 10 and 16) throws and ends in the error path
					// below.
					result = Convert.ToInt32(valueToCalc[0], Convert.ToInt32(valueToCalc[1]));
				}
				else
				{
					result = Convert.ToDouble(value);
				}

				return result;
			}
			catch (Exception ex)
			{
				printError(ex.Message);
				return 0;
			}
		}
		internal bool GetBool(string what)
		{
			try
			{
				// Only "true", in any letter case, counts as true. Every other value, including ""
				// from an unknown name, is false.
				string value = GetString(what).ToLower();
				return (value == "true" ? true : false);
			}
			catch (Exception)
			{
				return false;
			}
		}
		// print to result
		internal void include(string file)
		{
			// executeModule clears PrintResult, so what the calling template had printed is kept
			// and the included module's output is appended to it, or shown as an error.
			string printed = PrintResult;
			// Runs the included template through the same compile cache, so each file is compiled
			// only once however often it is included.
			string result = executeModule(file);
			PrintResult = printed;
			if (result.Contains(errorStart))
				printError(result);
			else
				print(result);
		}
		/// <summary>
		/// Hiding affects `print` only. `printError` still appends, so errors remain visible inside
		/// hidden sections.
		/// </summary>
		internal void hide() { PrintHide = true; }
		internal void show() { PrintHide = false; }
		internal void print(string data)
		{
			if (PrintHide)
				return;
			PrintResult += data;
		}
		internal void printError(string data)
		{
			// Errors land inline in the generated text, wrapped in the markers, rather than
			// stopping the run.
			PrintResult += " " + MainForm.errorStart + "ERROR:{" + data + "}" + MainForm.errorEnd + "\r\n";
		}
		internal void help(string what)
		{
			// Help text is emitted only when "generate comments" is checked, and at most once per
			// item between tab switches.
			if (!input_genComments.Checked)
				return;
			if (helpAlreadyShowed.Contains(what))
				return;
			helpAlreadyShowed.Add(what);
			print(getHelp(what));
		}
		internal string getHelp(string what)
		{
			string result = "";
			// Help items are looked up under the current base CPU's `<help>` element by `name`
			// attribute. An element found with empty text adds nothing, while a missing one adds a
			// not-found note showing the XPath.
			string xpath = "/cpus/cpu[@name='" + cpu.BaseCPU + "']/help/item[@name='" + what + "']";
			bool found = false;
			if (result.Length == 0)
			{
				XmlNode node = cpu.cpuConfig.SelectSingleNode(xpath);
				if (node != null)
				{
					found = true;
					string text = node.InnerText.Trim();
					if (text.Length > 0)
						result += "" + text;
				}
			}
			if (!found)
				result += "*** help for '" + xpath + "' not found ***";
			return result;
		}

		/// <summary>
		/// Clamps a control's integer text into 0..x, and turns empty or unparsable text into "0".
		/// For example, with x = 255, "300" becomes "255", "-4" becomes "0" and "abc" becomes "0".
		/// </summary>
		public static void check_0_X(Control c, int x)
		{
			try
			{
				if (c.Text == "")
					c.Text = "0";
				else
				{
					int value = Convert.ToInt32(c.Text);
					if (value < 0)
						c.Text = "0";
					else if (value > x)
						c.Text = "" + x;
				}
			}
			catch (Exception)
			{
				c.Text = "0";
			}
		}

		// links
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The link label's own text is handed to the shell, which opens it with the
				// associated program. Failures are silently ignored.
				ProcessStartInfo myProcess = new ProcessStartInfo(((LinkLabel)sender).Text);
				Process.Start(myProcess);
			}
			catch (Exception)
			{
			}
		}
		private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link is an explicit request, so the check skips its confirmation question.
			checkForNewVersion(false);
		}

		// event from SelectedIndexChanged
		private void tabControlMainForm_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Leaving a tab resets the help list, so help items print again in the next generated
			// output.
			helpAlreadyShowed.Clear();

			// don't exec for tabGenerate
			if (tabControlMainForm.SelectedTab != tabGenerate)
				foreach (Module mod in modules)
					if (tabControlMainForm.SelectedTab == mod.tab)
					{
						// Refreshes only the module owning the newly selected tab. The generate
						// tab and the CPU tab belong to no module and trigger nothing.
						mod.updateOutput();
						break;
					}

		}
		//test
		private void buttonTest_Click(object sender, EventArgs e)
		{
			try
			{
				// remove old output
				string projectName = "AvrWizTest";
				// `File.Delete` does not throw for a missing file, so clearing leftovers from an
				// earlier run is harmless on the first one.
				File.Delete(projectName + ".eep");
				File.Delete(projectName + ".hex");
				File.Delete(projectName + ".map");
				File.Delete(projectName + ".elf");
				File.Delete(projectName + ".c");
				File.Delete(projectName + ".d");
				File.Delete(projectName + ".o");
				output_code.Text = "";

				// run avr-gcc on output
				Process compiler1 = new Process();
				compiler1.StartInfo.CreateNoWindow = true;
				compiler1.StartInfo.UseShellExecute = false;
				compiler1.StartInfo.RedirectStandardError = true;
				compiler1.StartInfo.RedirectStandardOutput = true;
				compiler1.StartInfo.FileName = "avr-gcc.exe";
				ProcessStartInfo compilerInfo1 = compiler1.StartInfo;
				// Compiles for the selected base CPU at its current clock, which becomes the
				// `F_CPU` define. The `.c` files of enabled modules are appended below.
				compilerInfo1.Arguments = "-mmcu=" + cpu.BaseCPU.ToLower() + " -Wall -gdwarf-2 -DF_CPU=" + cpu.CurrentSpeed + "UL -Os -fsigned-char -fpack-struct -fshort-enums -MD -MP -MT " + projectName + ".o -c";
				string objects = "";
				foreach (Module mod in modules)
				{
					if (mod.genEnabled)
					{
						// Writes the module's files into the current directory, which is where the
						// compile and link commands look for them.
						mod.generate(".");
						foreach (string f in mod.files)
						{
							// only .c
							if (f.EndsWith(".c"))
							{
								compilerInfo1.Arguments += " " + f;
								// Each `.c` file contributes a matching `.o` name to the link
								// step's object list, for example `timer.c` gives `timer.o`.
								objects += " " + f.Replace(".c", ".o");
							}
						}
					}
				}

				string err1 = "";
				string out1 = "";
				try
				{
					compiler1.Start();
					err1 = compiler1.StandardError.ReadToEnd().Trim();
					out1 = compiler1.StandardOutput.ReadToEnd().Trim();
					compiler1.WaitForExit();
				}
				catch (Exception ex)
				{
					// A tool that cannot be started, for example because it is not on the path, is
					// reported as that step's error, and the remaining steps still run.
					err1 = ex.Message.Trim();
				}
				// run link
				Process link = new Process();
				link.StartInfo.CreateNoWindow = true;
				link.StartInfo.UseShellExecute = false;
				link.StartInfo.RedirectStandardError = true;
				link.StartInfo.RedirectStandardOutput = true;
				link.StartInfo.FileName = "avr-gcc.exe";
				ProcessStartInfo linkInfo = link.StartInfo;
				// The link step takes the objects that the compile step made, as the makefile does.
				linkInfo.Arguments = "-mmcu=" + cpu.BaseCPU.ToLower() + " -Wl,-Map=" + projectName + ".map" + objects + " -o " + projectName + ".elf";
				string err2 = "";
				string out2 = "";
				try
				{
					link.Start();
					err2 = link.StandardError.ReadToEnd().Trim();
					out2 = link.StandardOutput.ReadToEnd().Trim();
					link.WaitForExit();
				}
				catch (Exception ex)
				{
					err2 = ex.Message.Trim();
				}

				// objcopy
				{
					Process oc1 = new Process();
					oc1.StartInfo.CreateNoWindow = true;
					oc1.StartInfo.UseShellExecute = false;
					oc1.StartInfo.RedirectStandardError = true;
					oc1.StartInfo.RedirectStandardOutput = true;
					oc1.StartInfo.FileName = "avr-objcopy.exe";
					ProcessStartInfo oc1i = oc1.StartInfo;
					// The first copy writes flash contents only, by removing the `.eeprom`
					// section; the second one extracts that section alone into the `.eep` file.
					oc1i.Arguments = "-O ihex -R .eeprom " + projectName + ".elf " + projectName + ".hex";
					string cp1err = "";
					string cp1out = "";
					try
					{
						oc1.Start();
						cp1err = oc1.StandardError.ReadToEnd().Trim();
						cp1out = oc1.StandardOutput.ReadToEnd().Trim();
						oc1.WaitForExit();
					}
					catch (Exception ex)
					{
						cp1err = ex.Message.Trim();
					}

					Process oc2 = new Process();
					oc2.StartInfo.CreateNoWindow = true;
					oc2.StartInfo.UseShellExecute = false;
					oc2.StartInfo.RedirectStandardError = true;
					oc2.StartInfo.RedirectStandardOutput = true;
					oc2.StartInfo.FileName = "avr-objcopy.exe";
					ProcessStartInfo oc2i = oc2.StartInfo;
					oc2i.Arguments = "-j .eeprom --set-section-flags=.eeprom=\"alloc,load\" --change-section-lma .eeprom=0 --no-change-warnings -O ihex " + projectName + ".elf " + projectName + ".eep";
					string cp2err = "";
					string cp2out = "";
					try
					{
						oc2.Start();
						cp2err = oc2.StandardError.ReadToEnd().Trim();
						cp2out = oc2.StandardOutput.ReadToEnd().Trim();
						oc2.WaitForExit();
					}
					catch (Exception ex)
					{
						cp2err = ex.Message.Trim();
					}
					Process size = new Process();
					size.StartInfo.CreateNoWindow = true;
					size.StartInfo.UseShellExecute = false;
					size.StartInfo.RedirectStandardError = true;
					size.StartInfo.RedirectStandardOutput = true;
					size.StartInfo.FileName = "avr-size.exe";
					ProcessStartInfo sizei = size.StartInfo;
					sizei.Arguments = "-C --mcu=" + cpu.BaseCPU.ToLower() + " " + projectName + ".elf";
					string err3 = "";
					string out3 = "";
					try
					{
						size.Start();
						err3 = size.StandardError.ReadToEnd().Trim();
						out3 = size.StandardOutput.ReadToEnd().Trim();
						size.WaitForExit();
					}
					catch (Exception ex)
					{
						err3 = ex.Message.Trim();
					}
					// The report lists each command line, then its error text marked `*** ERROR`,
					// then its normal output, in pipeline order.
					output_code.Text += compiler1.StartInfo.FileName + " " + compiler1.StartInfo.Arguments + "\r\n";
					if (err1.Length > 0)
						output_code.Text += "\r\n *** ERROR: " + err1 + "\r\n";
					if (out1.Length > 0)
						output_code.Text += "" + out1 + "\r\n";

					output_code.Text += link.StartInfo.FileName + " " + link.StartInfo.Arguments + "\r\n";
					if (err2.Length > 0)
						output_code.Text += "\r\n *** ERROR: " + err2 + "\r\n";
					if (out2.Length > 0)
						output_code.Text += "" + out2 + "\r\n";

					output_code.Text += oc1.StartInfo.FileName + " " + oc1.StartInfo.Arguments + "\r\n";
					if (cp1err.Length > 0)
						output_code.Text += "\r\n *** ERROR: " + cp1err + "\r\n";
					if (cp1out.Length > 0)
						output_code.Text += "" + cp1out + "\r\n";

					output_code.Text += oc2.StartInfo.FileName + " " + oc2.StartInfo.Arguments + "\r\n";
					// This message from the EEPROM extraction is not reported, so a program with
					// no EEPROM data does not show as an error.
					if (cp2err.Length > 0 && !cp2err.StartsWith("avr-objcopy.exe: there are no sections to be copied!"))
						output_code.Text += "\r\n *** ERROR: " + cp2err + "\r\n";
					if (cp2out.Length > 0)
						output_code.Text += "" + cp2out + "\r\n";

					output_code.Text += size.StartInfo.FileName + " " + size.StartInfo.Arguments + "\r\n";
					if (err3.Length > 0)
						output_code.Text += "\r\n *** ERROR: " + err3 + "\r\n";
					if (out3.Length > 0)
						output_code.Text += "\r\n" + out3 + "\r\n";

					// Build outputs and each enabled module's `.c`, `.d` and `.o` files are
					// removed, leaving only the report in the output box.
					File.Delete(projectName + ".eep");
					File.Delete(projectName + ".hex");
					File.Delete(projectName + ".map");
					File.Delete(projectName + ".elf");

					foreach (Module mod in modules)
					{
						if (mod.genEnabled)
						{
							File.Delete(mod.name + ".c");
							File.Delete(mod.name + ".d");
							File.Delete(mod.name + ".o");
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception not caught per step replaces the whole report with its message.
				output_code.Text = ex.Message;
			}
		}
		//time and unit
		public string timeAndUnit(double sec)
		{
			// Picks the largest unit whose value is at least 1. For example, 2 gives "2 sec" and
			// 0.25 gives "250 ms"; anything under a millisecond is shown in microseconds.
			if (sec >= 1)
			{
				return "" + sec + " sec";
			}
			sec *= 1000; // ms
			if (sec >= 1)
			{
				return "" + sec + " ms";
			}
			sec *= 1000; // us
			return "" + sec + " us";
		}
		//save
		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveFileDialog save = new SaveFileDialog();
			save.Filter = "project files (*.aps)|*.aps|All files (*.*)|*.*";
			save.FilterIndex = 1;
			save.RestoreDirectory = true;
			if (save.ShowDialog() == DialogResult.OK)
			{
				// write files now
				string fname = save.FileName;
				foreach (Module mod in modules)
				{
					// Each module writes its own files into the folder of the chosen project file.
					// The makefile and the AVR Studio project then refer to those files by name.
					mod.generate(Path.GetDirectoryName(save.FileName));
				}
				if (input_genMakefile.Checked)
				{
					saveMakefile(fname);
				}
				if (input_genAStudio.Checked)
				{
					saveAStudio(fname);
				}
			}
		}
		/// <summary>
		/// Writes `makefile` into the project folder. For project `blink` with an enabled module
		/// file `timer.c`, it writes `blink.elf: timer.o`, a link rule for that object, and the
		/// rule `timer.o: timer.c`.
		/// </summary>
		private void saveMakefile(string fname)
		{
			string dir = Path.GetDirectoryName(fname);
			string projectName = Path.GetFileNameWithoutExtension(Path.GetFileName(fname));
			using (StreamWriter sw = new StreamWriter(dir + "\\" + "makefile"))
			{
				string objects = "";
				foreach (Module mod in modules)
				{
					if (mod.genEnabled)
					{
						foreach (string f in mod.files)
						{
							// only .c
							if (f.EndsWith(".c"))
							{
								objects += " " + f.Replace(".c", ".o");
							}
						}
					}
				}

				sw.WriteLine("MCU = " + cpu.BaseCPU.ToLower() + "");
				sw.WriteLine("");
				sw.WriteLine("all: " + projectName + ".hex");
				sw.WriteLine("");
				sw.WriteLine("clean:");
				// `clean` removes the outputs of the `blink.elf` rule plus the listing file and
				// every object.
				sw.WriteLine("\trm " + projectName + ".hex " + projectName + ".elf " + projectName + ".map " + projectName + ".lss" + objects);
				sw.WriteLine("");
				sw.WriteLine(projectName + ".hex: " + projectName + ".elf");
				sw.WriteLine("");
				sw.WriteLine(projectName + ".elf:" + objects);
				sw.WriteLine("\tavr-gcc.exe -mmcu=$(MCU) -Wl,-Map=" + projectName + ".map" + objects + " -o " + projectName + ".elf");
				// The leading `-` tells make to keep going if this command fails, so a missing
				// EEPROM section does not stop the build.
				sw.WriteLine("\t-avr-objcopy -O ihex -R .eeprom " + projectName + ".elf " + projectName + ".hex");
				sw.WriteLine("\t-avr-objcopy -j .eeprom --set-section-flags=.eeprom=\"alloc,load\" --change-section-lma .eeprom=0 --no-change-warnings -O ihex " + projectName + ".elf " + projectName + ".eep");
				sw.WriteLine("\t-avr-size -C --mcu=$(MCU) " + projectName + ".elf");
				sw.WriteLine("\t-avr-objdump -h -S " + projectName + ".elf > " + projectName + ".lss");
				sw.WriteLine("");
				// all dependency files
				foreach (Module mod in modules)
				{
					// turned off ?
					if (mod.genEnabled)
					{
						foreach (string f in mod.files)
						{
							// only .c
							if (f.EndsWith(".c"))
							{
								string d = f.Replace(".c", ".o");
								sw.WriteLine("");
								sw.WriteLine(d + ": " + f);
								sw.WriteLine("\tavr-gcc.exe -mmcu=$(MCU) -c " + f + " -o " + d);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes the AVR Studio project (`.aps`) and workspace (`.aws`) next to the chosen file,
		/// and creates the `default` and `default\dep` output folders. The project lists only the
		/// `.c` files of enabled modules, then offers to open it.
		/// </summary>
		private void saveAStudio(string fname)
		{
			string dir = Path.GetDirectoryName(fname);
			string projectName = Path.GetFileNameWithoutExtension(Path.GetFileName(fname));
			using (StreamWriter sw = new StreamWriter(dir + "\\" + projectName + ".aps"))
			{
				Directory.CreateDirectory(dir + "\\default");
				Directory.CreateDirectory(dir + "\\default\\dep");
				sw.WriteLine("<AVRStudio>");
				sw.WriteLine("\t<MANAGEMENT>");
				sw.WriteLine("\t\t<Created></Created> ");
				sw.WriteLine("\t\t<LastEdit></LastEdit> ");
				sw.WriteLine("\t\t<ProjectType>0</ProjectType> ");
				sw.WriteLine("\t\t<Created></Created> ");
				sw.WriteLine("\t\t<Version>4</Version> ");
				sw.WriteLine("\t\t<Build>4, 13, 0, 528</Build> ");
				sw.WriteLine("\t\t<ProjectTypeName>AVR GCC</ProjectTypeName> ");
				sw.WriteLine("\t\t<ICON>241</ICON> ");
				sw.WriteLine("\t\t<ProjectName>" + projectName + "</ProjectName> ");
				sw.WriteLine("\t\t<Created></Created> ");
				sw.WriteLine("\t\t<LastEdit></LastEdit> ");
				sw.WriteLine("\t\t<ICON>241</ICON> ");
				sw.WriteLine("\t\t<ProjectType>0</ProjectType> ");
				sw.WriteLine("\t\t<Created></Created> ");
				sw.WriteLine("\t\t<Version>4</Version> ");
				sw.WriteLine("\t\t<Build>4, 13, 0, 528</Build> ");
				sw.WriteLine("\t\t<ProjectTypeName>AVR GCC</ProjectTypeName> ");
				sw.WriteLine("\t</MANAGEMENT>");
				sw.WriteLine("\t<CODE_CREATION>");
				sw.WriteLine("\t\t<ObjectFile>default\\" + projectName + ".elf</ObjectFile> ");
				sw.WriteLine("\t\t<EntryFile /> ");
				sw.WriteLine("\t\t<ObjectFile /> ");
				sw.WriteLine("\t\t<EntryFile /> ");
				sw.WriteLine("\t\t<SaveFolder>.\\</SaveFolder> ");
				sw.WriteLine("\t</CODE_CREATION>");
				sw.WriteLine("\t<DEBUG_TARGET>");
				sw.WriteLine("\t\t<CURRENT_PART>" + cpu.BaseCPU + "</CURRENT_PART> ");
				sw.WriteLine("\t\t<BREAKPOINTS /> ");
				sw.WriteLine("\t\t<IO_EXPAND>");
				sw.WriteLine("\t\t\t<HIDE>false</HIDE> ");
				sw.WriteLine("\t\t</IO_EXPAND>");
				sw.WriteLine("\t\t<REGISTERNAMES>");
				sw.WriteLine("\t\t\t<Register>R00</Register> ");
				sw.WriteLine("\t\t\t<Register>R01</Register> ");
				sw.WriteLine("\t\t\t<Register>R02</Register> ");
				sw.WriteLine("\t\t\t<Register>R03</Register> ");
				sw.WriteLine("\t\t\t<Register>R04</Register> ");
				sw.WriteLine("\t\t\t<Register>R05</Register> ");
				sw.WriteLine("\t\t\t<Register>R06</Register> ");
				sw.WriteLine("\t\t\t<Register>R07</Register> ");
				sw.WriteLine("\t\t\t<Register>R08</Register> ");
				sw.WriteLine("\t\t\t<Register>R09</Register> ");
				sw.WriteLine("\t\t\t<Register>R10</Register> ");
				sw.WriteLine("\t\t\t<Register>R11</Register> ");
				sw.WriteLine("\t\t\t<Register>R12</Register> ");
				sw.WriteLine("\t\t\t<Register>R13</Register> ");
				sw.WriteLine("\t\t\t<Register>R14</Register> ");
				sw.WriteLine("\t\t\t<Register>R15</Register> ");
				sw.WriteLine("\t\t\t<Register>R16</Register> ");
				sw.WriteLine("\t\t\t<Register>R17</Register> ");
				sw.WriteLine("\t\t\t<Register>R18</Register> ");
				sw.WriteLine("\t\t\t<Register>R19</Register> ");
				sw.WriteLine("\t\t\t<Register>R20</Register> ");
				sw.WriteLine("\t\t\t<Register>R21</Register> ");
				sw.WriteLine("\t\t\t<Register>R22</Register> ");
				sw.WriteLine("\t\t\t<Register>R23</Register> ");
				sw.WriteLine("\t\t\t<Register>R24</Register> ");
				sw.WriteLine("\t\t\t<Register>R25</Register> ");
				sw.WriteLine("\t\t\t<Register>R26</Register> ");
				sw.WriteLine("\t\t\t<Register>R27</Register> ");
				sw.WriteLine("\t\t\t<Register>R28</Register> ");
				sw.WriteLine("\t\t\t<Register>R29</Register> ");
				sw.WriteLine("\t\t\t<Register>R30</Register> ");
				sw.WriteLine("\t\t\t<Register>R31</Register> ");
				sw.WriteLine("\t\t</REGISTERNAMES>");
				sw.WriteLine("\t\t<CURRENT_TARGET>AVR Simulator</CURRENT_TARGET> ");
				sw.WriteLine("\t\t<CURRENT_TARGET>AVR Simulator</CURRENT_TARGET> ");
				sw.WriteLine("\t\t<CURRENT_PART>" + cpu.BaseCPU + ".xml</CURRENT_PART> ");
				sw.WriteLine("\t\t<BREAKPOINTS /> ");
				sw.WriteLine("\t\t<IO_EXPAND /> ");
				sw.WriteLine("\t\t<REGISTERNAMES /> ");
				sw.WriteLine("\t\t<COM>Auto</COM> ");
				sw.WriteLine("\t\t<COMType>0</COMType> ");
				sw.WriteLine("\t\t<WATCHNUM>0</WATCHNUM> ");
				sw.WriteLine("\t\t<WATCHNAMES>");
				sw.WriteLine("\t\t\t<Pane0 /> ");
				sw.WriteLine("\t\t\t<Pane1 /> ");
				sw.WriteLine("\t\t\t<Pane2 /> ");
				sw.WriteLine("\t\t\t<Pane3 /> ");
				sw.WriteLine("\t\t</WATCHNAMES>");
				sw.WriteLine("\t\t<BreakOnTrcaeFull>0</BreakOnTrcaeFull> ");
				sw.WriteLine("\t</DEBUG_TARGET>");
				sw.WriteLine("\t<Debugger>");
				sw.WriteLine("\t\t<modules>");
				sw.WriteLine("\t\t\t<module />");
				sw.WriteLine("\t\t</modules>");
				sw.WriteLine("\t\t<Triggers /> ");
				sw.WriteLine("\t</Debugger>");
				sw.WriteLine("\t<AVRGCCPLUGIN>");
				sw.WriteLine("\t\t<FILES>");
				// all files
				foreach (Module mod in modules)
				{
					if (mod.genEnabled)
					{
						foreach (string f in mod.files)
						{
							// only .c
							if (f.EndsWith(".c"))
							{
								sw.WriteLine("\t\t\t<SOURCEFILE>" + f + "</SOURCEFILE> ");
							}
						}
					}
				}
				sw.WriteLine("\t\t</FILES>");
				sw.WriteLine("\t\t<CONFIGS>");
				sw.WriteLine("\t\t\t<CONFIG>");
				sw.WriteLine("\t\t\t\t<NAME>default</NAME> ");
				sw.WriteLine("\t\t\t\t<USESEXTERNALMAKEFILE>NO</USESEXTERNALMAKEFILE> ");
				sw.WriteLine("\t\t\t\t<EXTERNALMAKEFILE /> ");
				sw.WriteLine("\t\t\t\t<PART>" + cpu.BaseCPU.ToLower() + "</PART> ");
				sw.WriteLine("\t\t\t\t<HEX>1</HEX> ");
				sw.WriteLine("\t\t\t\t<LIST>1</LIST> ");
				sw.WriteLine("\t\t\t\t<MAP>1</MAP> ");
				sw.WriteLine("\t\t\t\t<OUTPUTFILENAME>" + projectName + ".elf</OUTPUTFILENAME> ");
				sw.WriteLine("\t\t\t\t<OUTPUTDIR>default\\</OUTPUTDIR> ");
				sw.WriteLine("\t\t\t\t<ISDIRTY>0</ISDIRTY> ");
				sw.WriteLine("\t\t\t\t<OPTIONS /> ");
				sw.WriteLine("\t\t\t\t<INCDIRS /> ");
				sw.WriteLine("\t\t\t\t<LIBDIRS /> ");
				sw.WriteLine("\t\t\t\t<LIBS /> ");
				sw.WriteLine("\t\t\t\t<LINKOBJECTS /> ");
				// Uses the same compiler options as the test build, so both agree on the target
				// clock.
				sw.WriteLine("\t\t\t\t<OPTIONSFORALL>-Wall -gdwarf-2 -DF_CPU=" + cpu.CurrentSpeed + "UL -Os -fsigned-char -fpack-struct -fshort-enums</OPTIONSFORALL> ");
				sw.WriteLine("\t\t\t\t<LINKEROPTIONS /> ");
				sw.WriteLine("\t\t\t\t<SEGMENTS /> ");
				sw.WriteLine("\t\t\t</CONFIG>");
				sw.WriteLine("\t\t</CONFIGS>");
				sw.WriteLine("\t\t<LASTCONFIG>default</LASTCONFIG> ");
				sw.WriteLine("\t\t<USES_WINAVR>1</USES_WINAVR> ");
				sw.WriteLine("\t\t<GCC_LOC>avr-gcc.exe</GCC_LOC> ");
				sw.WriteLine("\t\t<MAKE_LOC>make.exe</MAKE_LOC> ");
				sw.WriteLine("\t</AVRGCCPLUGIN>");
				sw.WriteLine("\t<AVRSimulator>");
				sw.WriteLine("\t\t<FuseExt>0</FuseExt> ");
				sw.WriteLine("\t\t<FuseHigh>246</FuseHigh> ");
				sw.WriteLine("\t\t<FuseLow>144</FuseLow> ");
				sw.WriteLine("\t\t<LockBits>199</LockBits> ");
				sw.WriteLine("\t\t<Frequency>" + cpu.CurrentSpeed + "</Frequency> ");
				sw.WriteLine("\t\t<ExtSRAM>0</ExtSRAM> ");
				sw.WriteLine("\t\t<SimBoot>1</SimBoot> ");
				sw.WriteLine("\t\t<SimBootnew>1</SimBootnew> ");
				sw.WriteLine("\t</AVRSimulator>");
				sw.WriteLine("\t<ProjectFiles>");
				sw.WriteLine("\t\t<Files>");
				foreach (Module mod in modules)
				{
					if (mod.genEnabled)
					{
						foreach (string f in mod.files)
						{
							// only .c
							if (f.EndsWith(".c"))
							{
								sw.WriteLine("\t\t\t<Name>" + f + "</Name> ");
							}
						}
					}
				}
				sw.WriteLine("\t\t</Files>");
				sw.WriteLine("\t</ProjectFiles>");
				sw.WriteLine("\t<IOView>");
				sw.WriteLine("\t\t<usergroups /> ");
				sw.WriteLine("\t</IOView>");
				sw.WriteLine("\t<Files>");
				sw.WriteLine("\t</Files>");
				sw.WriteLine("\t<Workspace>");
				sw.WriteLine("\t\t<File00000>");
				sw.WriteLine("\t\t\t<Position></Position> ");
				sw.WriteLine("\t\t\t<LineCol></LineCol> ");
				sw.WriteLine("\t\t\t<State>Maximized</State> ");
				sw.WriteLine("\t\t</File00000>");
				sw.WriteLine("\t</Workspace>");
				sw.WriteLine("\t<Events>");
				sw.WriteLine("\t\t<Bookmarks /> ");
				sw.WriteLine("\t</Events>");
				sw.WriteLine("\t<Trace>");
				sw.WriteLine("\t\t<Filters /> ");
				sw.WriteLine("\t</Trace>");
				sw.WriteLine("</AVRStudio>");
			}
			using (StreamWriter sw = new StreamWriter(dir + "\\" + projectName + ".aws"))
			{
				sw.WriteLine("<AVRWorkspace>");
				sw.WriteLine("\t<IOSettings>");
				sw.WriteLine("\t\t<CurrentRegisters />");
				sw.WriteLine("\t</IOSettings>");
				// The value written is the upper-case part name.
				sw.WriteLine("\t<part name=\"" + cpu.BaseCPU.ToUpper() + "\" />");
				sw.WriteLine("\t<Files>");
				sw.WriteLine("\t</Files>");
				sw.WriteLine("</AVRWorkspace>");
			}
			try
			{
				// The project is opened through its file association. A missing association or
				// launch error is ignored.
				if (MessageBox.Show(this, "start AvrStudio with this project ?", "AvrWiz", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					ProcessStartInfo asprocess = new ProcessStartInfo(dir + "\\" + projectName + ".aps");
					Process.Start(asprocess);
				}
			}
			catch (Exception)
			{
			}
		}
		//check for new version
		private void checkForNewVersion(bool ask)
		{
			try
			{
				string url = new AvrWiz.Properties.Settings().UpdateUrl;
				if (!ask || MessageBox.Show(this, "check for new version ?", "AvrWiz", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// download file here and tell about new version if there is any
					string version = webRequest(url + "/download.php?id=12345").Trim();
					// This reply counts as "no information" and is reported as such.
					if (version.ToLower() == "this id is not used")
						version = "";

					if (version == "")
					{
						MessageBox.Show(this, "could not get new version information", "AvrWiz");
					}
					else if (version != "" && version != wizVer)
					{
						// check versions
						string[] new_versions = version.Split('.');
						string[] cur_versions = wizVer.Split('.');

						bool newer = false;
						if (Convert.ToInt32(new_versions[0]) > Convert.ToInt32(cur_versions[0])) newer = true;
						else if (Convert.ToInt32(new_versions[0]) == Convert.ToInt32(cur_versions[0]))
							if (Convert.ToInt32(new_versions[1]) > Convert.ToInt32(cur_versions[1])) newer = true;
							else if (Convert.ToInt32(new_versions[1]) == Convert.ToInt32(cur_versions[1]))
								if (Convert.ToInt32(new_versions[2]) > Convert.ToInt32(cur_versions[2])) newer = true;
								else if (Convert.ToInt32(new_versions[2]) == Convert.ToInt32(cur_versions[2]))
									if (Convert.ToInt32(new_versions[3]) > Convert.ToInt32(cur_versions[3])) newer = true;

						if(!newer)
						{
							MessageBox.Show(this, "no new version available", "AvrWiz");
						}
						else if (MessageBox.Show(this, "new version available !\r\ncurrent version: "+wizVer+"\r\nnew version: "+version+"\r\ndownload ?", "AvrWiz", MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							try
							{
								ProcessStartInfo myProcess = new ProcessStartInfo(url + "/download.php?id=1000");
								Process.Start(myProcess);
							}
							catch (Exception)
							{
							}
						}
					}
					else
					{
						MessageBox.Show(this, "no new version available", "AvrWiz");
					}
				}
			}
			catch (WebException ex)
			{
				MessageBox.Show(this, "could not get new version information:\r\n" + ex.Message + "\r\nplease inform 'author@wizard-home.example'", "AvrWiz");
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "could not get new version information:\r\n" + ex.Message + "\r\nplease inform 'author@wizard-home.example'", "AvrWiz");
			}
		}
		private string webRequest(string url)
		{
			string result = "";
			// Sends a plain GET with the current user's default credentials and reads the whole
			// body as UTF-8.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.MaximumAutomaticRedirections = 4;
			request.MaximumResponseHeadersLength = 4;
			request.Credentials = CredentialCache.DefaultCredentials;
			
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				Stream stream = response.GetResponseStream();
				StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
				result = sr.ReadToEnd();
				response.Close();
				sr.Close();
			}
			
			return result;
		}
		// main
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Fixing the culture makes numbers parse and print with a dot as the decimal
			// separator, in `GetNumber`, `timeAndUnit` and templates run on this thread.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			MainForm mainForm = new MainForm();
			
			// `theForm` is null after a startup failure, so the application ends without showing
			// the window.
			if(theForm != null)
				Application.Run(mainForm);
		}
		private void comboBoxTestCPU_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilds the CPU from the catalogue for the chosen name and lets every module react.
			// It then runs the test build, so the output shows the result for the new CPU.
			cpu = new AVRCPU(this, cpuConfig, "" + comboBoxTestCPU.SelectedItem);
			
			// adjust all modules
			foreach (Module m in modules)
				m.onCPUChange();
			
			// update output
			buttonTest_Click(sender, e);
		}
	}
}
