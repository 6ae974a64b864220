using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// Drives the programs' windows the way a user would: private handlers and fields are reached by
	/// reflection, and the modal windows a handler opens are answered while it runs.
	/// </summary>
	public static class Ui
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static object Get(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null)
					return f.GetValue(o);
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null)
					return p.GetValue(o, null);
			}
			throw new MissingMemberException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, All).Invoke(o, args);
		}

		/// <summary>A click or other plain event on a handler that takes (sender, EventArgs).</summary>
		public static void Click(object o, string handler)
		{
			Call(o, handler, o, EventArgs.Empty);
		}

		/// <summary>
		/// Runs action; every yes/no question it asks is answered with answer, any other message box
		/// with OK, and their texts are returned; every file dialog is given fileName and confirmed
		/// (without one it is cancelled and noted).
		/// </summary>
		public static List<string> Answer(Action action, DialogResult answer = DialogResult.Yes, string fileName = null)
		{
			List<string> texts = new List<string>();
			List<Form> confirmed = new List<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (!f.Visible)
						continue;
					if (f.GetType().Name == "MessageBoxForm")
					{
						texts.Add((string)Get(f, "msgbox_text"));
						MessageBoxButtons buttons = (MessageBoxButtons)Get(f, "msgbox_buttons");
						f.DialogResult = buttons == MessageBoxButtons.YesNo ? answer : DialogResult.OK;
					}
					else if (f.GetType().Name == "DialogForm" && fileName == null)
					{
						texts.Add("file dialog");
						f.DialogResult = DialogResult.Cancel;
					}
					else if (f.GetType().Name == "DialogForm" && !confirmed.Contains(f))
					{
						// Confirmed after this tick, so that a question it asks is answered by the next.
						object dialog = Get(f, "owner");
						((ComboBox)Get(dialog, "fileNameComboBox")).Text = fileName;
						f.BeginInvoke(new MethodInvoker(((Button)Get(dialog, "openSaveButton")).PerformClick));
						confirmed.Add(f);
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
			return texts;
		}

		/// <summary>The project's folder stubs/, which stands in for the avr tools.</summary>
		public static string Stubs
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!Directory.Exists(Path.Combine(dir, "stubs")))
					dir = Path.GetDirectoryName(dir);
				return Path.Combine(dir, "stubs");
			}
		}

		static bool entered;

		/// <summary>
		/// Builds AvrWiz's main window as its Main does. The test program is made the entry assembly
		/// first, so AvrWiz finds its folder AvrWiz beside it, and the avr tools are put on PATH.
		/// </summary>
		public static AvrWiz.MainForm StartAvrWiz()
		{
			if (!entered)
			{
				AppDomain.CurrentDomain.ExecuteAssembly(typeof(Ui).Assembly.Location);
				Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
				entered = true;
			}
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			AvrWiz.MainForm form = new AvrWiz.MainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static string WizDir
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AvrWiz"); }
		}

		public static void Main(string[] args)
		{
			// "exit": StimuliGenerator's File / Exit, run in a process of its own since it ends it.
			if (args.Length > 0 && args[0] == "exit")
			{
				StimuliGenerator.MainFrm frm = new StimuliGenerator.MainFrm();
				frm.Show();
				Click(frm, "MenuItem13_Click");
				Environment.Exit(1);
			}
			// "load FILE": StimuliGenerator's File / Load of FILE, in a process of its own since a
			// load may hang; the exit code is the level of pin 0 in column 2.
			if (args.Length > 1 && args[0] == "load")
			{
				StimuliGenerator.MainFrm frm = new StimuliGenerator.MainFrm();
				frm.Show();
				Answer(() => Click(frm, "MenuItem9_Click"), DialogResult.OK, args[1]);
				Environment.Exit(((int[,])Get(frm, "BitsSignal"))[2, 0]);
			}
		}
	}
}
