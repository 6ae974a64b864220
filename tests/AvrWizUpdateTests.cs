/*
 * Exercises the new-version link against a python3 script that listens on port 18012 and answers
 * from a temp folder. Each fact starts and stops that server, and Dispose stops any server still
 * running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AvrWiz;
using Xunit;

namespace Tests
{
	public class AvrWizUpdateTests : IDisposable
	{
		MainForm form = Ui.StartAvrWiz();
		Process server;

		public void Dispose()
		{
			Stop();
			form.Dispose();
		}

		/// <summary>Starts the stand-in update server on the port of the tests' UpdateUrl, answering id 12345 with version.</summary>
		void Serve(string version)
		{
			string dir = Path.Combine(Path.GetTempPath(), "avrwiz-updates");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			if (version != null)
				File.WriteAllText(Path.Combine(dir, "12345"), version + "\n");
			// The script gets the answer folder and the port; with no version file it has no
			// answer for id 12345.
			ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(Ui.Stubs, "update-server.py") + "\" \"" + dir + "\" 18012");
			start.UseShellExecute = false;
			server = Process.Start(start);
			// Waits up to about ten seconds, 100 tries 100 ms apart, for the port to accept a
			// connection; after that it returns anyway and the check fails on its own.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", 18012).Close();
					return;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
		}

		void Stop()
		{
			// Does nothing when no server was started or it has already ended, so Dispose can
			// follow a fact's own Stop.
			if (server != null && !server.HasExited)
			{
				server.Kill();
				server.WaitForExit();
			}
		}

		string Check()
		{
			// Calls the link's click handler directly, passing DialogResult.No to Ui.Answer, and
			// expects exactly one message.
			return Ui.Answer(() => Ui.Call(form, "linkLabel3_LinkClicked", form, null), DialogResult.No).Single();
		}

		[Fact]
		public void CheckForNewVersionAsksTheServer()
		{
			Serve("9.9.9.9");
			Assert.StartsWith("new version available !\r\ncurrent version: " + MainForm.wizVer + "\r\nnew version: 9.9.9.9", Check());
			Stop();
			Serve(MainForm.wizVer);
			Assert.Equal("no new version available", Check());
			Stop();
			Serve(null);
			Assert.Equal("could not get new version information", Check());
			Stop();
			// With no server listening, the message goes on after a line break with the failure
			// reason.
			Assert.StartsWith("could not get new version information:\r\n", Check());
		}
	}
}
