/*
 * Checks that starting AvrWiz with its catalogue file moved aside writes a new catalogue from part
 * description files, one of them unreadable. It then checks the CPU list and chosen attributes of
 * the written catalogue and finally puts the original file back.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using AvrWiz;
using Xunit;

namespace Tests
{
	public class AtmelTests
	{
		[Fact]
		public void StartBuildsTheCatalogueFromPartDescriptionFiles()
		{
			string xml = Path.Combine(Ui.WizDir, "AvrWiz.xml");
			string parts = Path.Combine(Ui.WizDir, "Partdescriptionfiles");
			// Moved aside so the file loaded below can only be the one written during start.
			File.Move(xml, xml + ".away");
			Directory.CreateDirectory(parts);
			// Copies the sample part files shipped with the tests into the folder the start reads.
			foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Partdescriptionfiles")))
				File.Copy(f, Path.Combine(parts, Path.GetFileName(f)));
			// a part file that can't be read gives an entry of its own and the others still follow
			File.WriteAllText(Path.Combine(parts, "ATbroken.xml"), "<AVRPART>");
			MainForm form = null;
			try
			{
				Ui.Answer(() => form = Ui.StartAvrWiz());
				// Items are sorted before comparing, so the check does not depend on the order the
				// part files are read in.
				Assert.Equal(new object[] { "", "ATmega168", "ATmega8" }, form.comboBoxTestCPU.Items.Cast<object>().OrderBy(o => o));

				XmlDocument doc = new XmlDocument();
				doc.Load(xml);
				XmlNode m8 = doc.SelectSingleNode("/cpus/cpu[@name='ATmega8']");
				// Spot checks across top-level attributes and the ram, rom, eeprom, ports, usarts,
				// timer and irqs sections of each part.
				Assert.Equal("16000000", m8.Attributes["maxspeed"].Value);
				Assert.Equal("MCUCSR", m8.Attributes["mcusr"].Value);
				Assert.Equal("true", m8.Attributes["spi"].Value);
				Assert.Equal("0x045f", m8.SelectSingleNode("ram/@end").Value);
				Assert.Equal("EEWE", m8.SelectSingleNode("eeprom/@writeenable").Value);
				Assert.Equal("0", m8.SelectSingleNode("ports/port[@name='B']/@min").Value);
				Assert.Equal("UBRRH,UBRRL", m8.SelectSingleNode("usarts/usart[@num='0']/@ubrr").Value);
				Assert.Equal("URSEL", m8.SelectSingleNode("usarts/usart[@num='0']/@ursel").Value);
				Assert.Equal("TIMSK", m8.SelectSingleNode("timer/timer[@num='0']/@enable").Value);
				Assert.Equal("timer_overflow", m8.SelectSingleNode("irqs/irq[@name='TIMER0_OVF']/@type").Value);
				Assert.Equal("usart_rx", m8.SelectSingleNode("irqs/irq[@name='USART_RXC']/@type").Value);
				Assert.Equal("ext", m8.SelectSingleNode("irqs/irq[@name='INT0']/@type").Value);

				XmlNode m168 = doc.SelectSingleNode("/cpus/cpu[@name='ATmega168']");
				Assert.Equal("0x3fff", m168.SelectSingleNode("rom/@end").Value);
				Assert.Equal("0x04ff", m168.SelectSingleNode("ram/@end").Value);
				Assert.Equal("WDTCSR", m168.Attributes["wdtcsr"].Value);
				Assert.Equal("EEMPE", m168.SelectSingleNode("eeprom/@masterwriteenable").Value);
				Assert.Equal("6", m168.SelectSingleNode("ports/port[@name='C']/@max").Value);
				Assert.Equal("UDR0", m168.SelectSingleNode("usarts/usart[@num='0']/@udr").Value);
				Assert.Equal("TCNT1H,TCNT1L", m168.SelectSingleNode("timer/timer[@num='1']/@counter").Value);
				Assert.Equal("usart_tx", m168.SelectSingleNode("irqs/irq[@name='USART_TX']/@type").Value);
			}
			finally
			{
				// form is still null when the start fails.
				if (form != null)
					form.Dispose();
				Directory.Delete(parts, true);
				// Deleted first because File.Move does not overwrite an existing file.
				File.Delete(xml);
				File.Move(xml + ".away", xml);
			}
		}
	}
}
