/*
 * Holds one USART's settings (baud, frame format, RX/TX enables, receive buffer) and answers
 * string lookups by key through GetString, both for the raw settings and for register values
 * derived from them. Every change runs onChanged, which picks the baud divisor with the smaller
 * error from normal and double speed, then raises OnChanged. Setting num reloads the CPU-specific
 * bit names and interrupt vector names from the form's CPU XML into cpuNames. num should therefore
 * be set before the synthesized register strings can name real bits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace AvrWiz
{
	public partial class USARTControl : UserControl
	{
		/// <summary>
		/// form is stored before InitializeComponent because the designer wiring and the
		/// SelectedItem assignments below fire onChanged, which reads form.cpu.
		/// </summary>
		public USARTControl (MainForm form)
		{
			this.form = form;
			InitializeComponent ();
			cmb_baud.SelectedItem = "9600";
			cmb_databits.SelectedItem = "8";
			cmb_parity.SelectedItem = "none";
			cmb_stopbits.SelectedItem = "1";
		}


		public string GetString (string what)
		{
			// A key starting with "?" returns help text: every key for the instance named after
			// the colon (or "usart???" without one), each with its current value fetched back
			// through form.GetString and wrapped in the green markers.
			if(what.StartsWith("?")) {
				
				int chrIdx = what.IndexOf(':');
				string instance = "usart???";
				if (chrIdx > 0)
				{
					instance = what.Substring(chrIdx + 1);
				} 
				
				string t ="";
				// The CPU-loaded keys come first, in the dictionary's enumeration order, followed
				// by the fixed list.
				foreach (string key in this.cpuNames.Keys)
				{
					t += instance + ":"+key+" = "+MainForm.rtfGreenStart+form.GetString(instance+":"+key)+MainForm.rtfGreenEnd+"\r\n";
				}
				
				t += instance + ":cpu_ubrrh = "+MainForm.rtfGreenStart+form.GetString(instance+":cpu_ubrrh")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":cpu_ubrrl = "+MainForm.rtfGreenStart+form.GetString(instance+":cpu_ubrrl")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":num [usart number] = "+MainForm.rtfGreenStart+form.GetString(instance+":num")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":baud [currently configured baudrate: the wanted value] = "+MainForm.rtfGreenStart+form.GetString(instance+":baud")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":realbaud [currently configured baudrate: the calculated value] = "+MainForm.rtfGreenStart+form.GetString(instance+":realbaud")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":err [the error in % between baud and realbaud] = "+MainForm.rtfGreenStart+form.GetString(instance+":err")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":databits [the size of data in bits (5,6,7,8,9)] = "+MainForm.rtfGreenStart+form.GetString(instance+":databits")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":parity [none,even,odd] = "+MainForm.rtfGreenStart+form.GetString(instance+":parity")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":stopbits [1,2] = "+MainForm.rtfGreenStart+form.GetString(instance+":stopbits")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":rx [enable receive] = "+MainForm.rtfGreenStart+form.GetString(instance+":rx")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":tx [enable transmit] = "+MainForm.rtfGreenStart+form.GetString(instance+":tx")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":rxbuffer [enable async receive] = "+MainForm.rtfGreenStart+form.GetString(instance+":rxbuffer")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":rxbuflen [size of the async receive buffer] = "+MainForm.rtfGreenStart+form.GetString(instance+":rxbuflen")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_u2x [the value of 'u2x'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_u2x")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ubrr [the value of 'ubrr'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ubrr")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ubrrh [the value of 'ubrrh'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ubrrh")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ubrrl [the value of 'ubrrl'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ubrrl")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ucsra [the value of 'ucsra'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ucsra")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ucsrb [the value of 'ucsrb'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ucsrb")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":v_ucsrc [the value of 'ucsrc'] = "+MainForm.rtfGreenStart+form.GetString(instance+":v_ucsrc")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":irq_rx [the name of the rx irq vector] = "+MainForm.rtfGreenStart+form.GetString(instance+":irq_rx")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":irq_tx [the name of the tx irq vector] = "+MainForm.rtfGreenStart+form.GetString(instance+":irq_tx")+MainForm.rtfGreenEnd+"\r\n";
				t += instance + ":irq_de [the name of the de irq vector] = "+MainForm.rtfGreenStart+form.GetString(instance+":irq_de")+MainForm.rtfGreenEnd+"\r\n";
				
				return t;
				
			}
			else
			{
			
				// Everything from the first colon on is dropped, so "baud:usart0" is looked up as
				// "baud"; only "v_ucsrb:interrupts" is looked up whole.
				int idx = what.IndexOf(':');
				if (idx >= 0 && what != "v_ucsrb:interrupts")
				{
					what = what.Substring(0, idx);
				}
				
				// CPU-loaded names take precedence, so an XML attribute named ubrrh or ubrrl would
				// shadow the cpu_ubrrh and cpu_ubrrl cases below.
				if (this.cpuNames.ContainsKey (what))
				{
					return cpuNames[what];
				}
				else
				{
					switch (what)
					{
						#region simple values
						case "num":
							return "" + num;
						case "baud":
							return cmb_baud.Text;
						case "realbaud":
							return "" + m_realBaud;
						// The error is cut to six characters of its default text, e.g. 0.15625
						// becomes "0.1562", and is wrapped in red whenever it is not exactly zero.
						case "err":{
							String t = "" + m_err;
							if (t.Length > 6)
								t = t.Substring(0, 6);
							if (m_err == 0.0)
								return t;
							else
								return MainForm.rtfRedStart + t + MainForm.rtfRedEnd;
						}
						case "databits":
							return cmb_databits.Text;
						case "parity":
							return cmb_parity.Text;
						case "stopbits":
							return cmb_stopbits.Text;
						case "rx":
							return cbx_rx.Checked ? "true" : "false";
						case "tx":
							return cbx_tx.Checked ? "true" : "false";
						case "rxbuffer":
							return cbx_rxbuffer.Checked ? "true" : "false";
						case "rxbuflen":
							return tbx_rxbuflen.Text;
						#endregion
						
						
						#region synthesized registers
						case "v_u2x":
							return m_u2x ? "true" : "false";
						case "v_ubrr":
							return "" + m_ubrr;
						case "v_ubrrh":
							// m_ubrr is clamped to 0..65535, so the high and low parts are each
							// one byte, e.g. 103 gives "0" and "103".
							return "" + (m_ubrr >> 8);
						case "v_ubrrl":
							return "" + (m_ubrr & 255);
						case "v_ucsra":
							return v_ucsra ();
						case "v_ucsrb":
							return v_ucsrb (false);
						case "v_ucsrb:interrupts":
							return v_ucsrb (true);
						case "v_ucsrc":
							return v_ucsrc ();
						#endregion
					
						
						#region cpu support -- cpu specific names of registers
						case "cpu_ubrrh":
							return "" + ubrrhreg ();
						case "cpu_ubrrl":
							return "" + ubrrlreg ();
						#endregion
						
						#region irqs
						case "irq_rx":
							return m_irx;
						case "irq_tx":
							return m_itx;
						case "irq_de":
							return m_ide;
						#endregion
						
						// Unknown keys are reported through form.printError and yield an empty
						// string, which the builders below then paste into their expressions.
						default:{
							string txt = "unknown usart value '"+what+"'";
							form.printError(txt);
						}	
						return "";
					}
				}
			}
		}
		

		/// <summary>
		/// Yields "0" or a shift expression using the CPU's name for the u2x bit, following the
		/// speed mode chosen in onChanged.
		/// </summary>
		private string v_ucsra ()
		{
			string result = "0";
			if (m_u2x)
				result = "(1<<" + GetString ("cpu_u2x") + ")";

			return result;
		}


		/// <summary>
		/// Builds an OR of "(1&lt;&lt;name)" terms from the CPU's bit names, or "0" if no bit
		/// applies. Because &amp;&amp; binds tighter than ||, the receive-interrupt bit is added
		/// whenever the rx buffer is checked, even without enableIRQ. Nine data bits add ucsz2
		/// here, while v_ucsrc sets ucsz1 and ucsz0 for both 8 and 9.
		/// </summary>
		private string v_ucsrb (bool enableIRQ)
		{
			string result = "";
			if (cbx_rx.Checked)
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_rxen") + ")";
			if (cbx_tx.Checked)
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_txen") + ")";
			if ("" + cmb_databits.SelectedItem == "9")
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_ucsz2") + ")";

			if (enableIRQ && cbx_rx.Checked || cbx_rxbuffer.Checked)
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_rxcie") + ")";
			if (enableIRQ && cbx_tx.Checked)
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_txcie") + ")";

			if (result.Length == 0)
				result = "0";

			return result;
		}


		/// <summary>
		/// Even parity sets upm1, odd sets upm1 and upm0, two stop bits set usbs, and 5 data bits
		/// add no size bit; "0" is returned if nothing applies.
		/// </summary>
		private string v_ucsrc ()
		{
			string result = "";
			string tmp;
			switch ("" + cmb_parity.SelectedItem)
			{
				case "even":
					result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_upm1") + ")";
					break;
				case "odd":
					result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_upm1") + ") | (1<<" + GetString ("cpu_upm0") + ")";
					break;
			}
			if ("" + cmb_stopbits.SelectedItem == "2")
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_usbs") + ")";
			switch ("" + cmb_databits.SelectedItem)
			{
				case "6":
					result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_ucsz0") + ")";
					break;
				case "7":
					result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_ucsz1") + ")";
					break;
				case "8":
				case "9":
					result += (result.Length == 0 ? "" : " | ") + "(1<<" + GetString ("cpu_ucsz1") + ") | (1<<" + GetString ("cpu_ucsz0") + ")";
					break;
			}

			// ContainsKey is checked first so that CPUs without this bit are skipped without
			// GetString reporting an unknown value.
			tmp = cpuNames.ContainsKey ("cpu_ursel") ? GetString ("cpu_ursel") : "";
			if (tmp.Length > 0)
				result += (result.Length == 0 ? "" : " | ") + "(1<<" + tmp + ")";

			if (result.Length == 0)
				result = "0";

			return result;
		}


		/// <summary>
		/// cpu_ubrr holds either a single register name or "high,low"; a high register exists only
		/// when there are at least two parts.
		/// </summary>
		private string ubrrhreg()
		{
			string[] ds = GetString("cpu_ubrr").Split(new char[] {','});

			if (ds.Length > 1)
					return ds[0];
			else
				return "";
		}


		/// <summary>
		/// A single name is the low register; with two parts the second is; any other count gives
		/// an empty string.
		/// </summary>
		private string ubrrlreg()
		{
			string[] ds = GetString("cpu_ubrr").Split(new char[] {','});

			if (ds.Length == 1)
					return ds[0];
			else if (ds.Length == 2)
					return ds[1];
			else
				return "";
		}

		/// <summary>
		/// Only "baud" is handled; other items are ignored. Setting Text fires TextChanged, so the
		/// divisor is recomputed.
		/// </summary>
		public void setValue (string item, object value)
		{

			switch (item)
			{
				case "baud":
					cmb_baud.Text = "" + value;
					break;
			}
		}
		
		
		/// <summary>
		/// Setting the number relabels the group box and reloads the CPU data for that USART before
		/// recomputing.
		/// </summary>
		public int num
		{
			get { return m_num; }
			set
			{
				m_num = value;
				this.grp_frame.Text = "USART " + m_num;
				onChanged (null, null, true);
			}
		}
		
		
		public event EventHandler OnChanged;

		/// <summary>
		/// Target of the designer's event wiring; recomputes without reloading CPU data.
		/// </summary>
		void onChanged (object sender, EventArgs e)
		{
			onChanged (sender, e, false);
		}
		
		
		/// <summary>
		/// Any exception, such as non-numeric or zero baud text or a CPU lookup failure, is
		/// swallowed and the remaining steps, including raising OnChanged, are skipped. The rx
		/// buffer is forced off and disabled while RX is off, and its length box is enabled only
		/// with the buffer.
		/// </summary>
		public void onChanged (object sender, EventArgs e, bool loadCpu)
		{
			try
			{
				if (loadCpu)
					loadCPU (form.cpu.BaseCPU);
					
				MainForm.check_0_X (this.tbx_rxbuflen, 255);
				
				if (!cbx_rx.Checked)
					cbx_rxbuffer.Checked = false;
				cbx_rxbuffer.Enabled = cbx_rx.Checked;
				tbx_rxbuflen.Enabled = cbx_rxbuffer.Checked;
				
				int f_osc = form.cpu.CurrentSpeed;
				int wantedBaud = System.Convert.ToInt32 (cmb_baud.Text);
				
				// speed using normal usart speed
				int ubrr2 = (f_osc / (16 * wantedBaud)) - 1;
					// Clamped to the 16-bit divisor range; when f_osc is below 16 times the baud,
					// 0 - 1 = -1 becomes 0.
					if (ubrr2 < 0)
						ubrr2 = 0;
					else if (ubrr2 > 65535)
						ubrr2 = 65535;
				// Worked example at 16 MHz and 9600 baud: normal speed gives ubrr 103 and
				// 16000000/1664 = 9615 baud, an error of 0.15625 %.
				int resbaud2 = f_osc / (16 * (ubrr2 + 1));
				double err2 = ((double) resbaud2 / (double) wantedBaud - 1) * 100.0;
				
				// speed using double usart speed
				int ubrr = (f_osc / (8 * wantedBaud)) - 1;
					if (ubrr < 0)
						ubrr = 0;
					else if (ubrr > 65535)
						ubrr = 65535;
				// Same example at double speed: ubrr 207 also gives 9615 baud and the same error.
				int resbaud = f_osc / (8 * (ubrr + 1));				
				double err = ((double) resbaud / (double) wantedBaud - 1) * 100.0;
				
				// compare
				if (Math.Abs (err) < Math.Abs (err2))
				{
					m_realBaud = resbaud;
					m_err = err;
					m_u2x = true;
					m_ubrr = ubrr;
				}
				else
				{
					m_realBaud = resbaud2;
					m_err = err2;
					m_u2x = false;
					m_ubrr = ubrr2;
				}
				
				if (OnChanged != null)
					OnChanged (sender, e);
			}
			catch (Exception) {}
		}
		
		/// <summary>
		/// Resets the derived values, then copies each attribute of the usart element whose num
		/// matches m_num into cpuNames as "cpu_" plus its name. A USART missing from the CPU leaves
		/// no cpu_ keys and empty interrupt names.
		/// </summary>
		private void loadCPU (string cpuName)
		{
			this.cpuNames.Clear();
			m_realBaud = 0;
			m_err = 100.0;
			m_u2x = false;
			m_ubrr = 0;
			m_irx = m_itx = m_ide = "";
			
			XmlNode cpuNode = form.cpu.cpuConfig.SelectSingleNode("/cpus/cpu[@name='"+cpuName+"']");
			
			XmlNode n = cpuNode.SelectSingleNode("usarts/usart[@num='"+m_num+"']");
			if (n != null)
			{
				foreach (XmlAttribute a in n.Attributes)
				{
					this.cpuNames["cpu_"+a.Name] = a.InnerText;
				}
			}
			
			m_irx = this.getAttr(cpuNode, "irqs/irq[@type='usart_rx' and @num='"+m_num+"']/@name");
			m_itx = this.getAttr(cpuNode, "irqs/irq[@type='usart_tx' and @num='"+m_num+"']/@name");
			m_ide = this.getAttr(cpuNode, "irqs/irq[@type='usart_de' and @num='"+m_num+"']/@name");
		}
		
		/// <summary>
		/// Returns the text of the first node matching the XPath, or an empty string if none
		/// matches.
		/// </summary>
		private string getAttr(XmlNode node, string select)
		{
			XmlNode x = node.SelectSingleNode(select);
			if (x != null)
				return x.InnerText;
			else
				return "";
		}

		
		private MainForm form;
		private int m_num = 0;
		/// <summary>
		/// Percent deviation of the achieved from the wanted baud, 100 until first computed.
		/// </summary>
		private double m_err = 100.0;
		private string m_irx = "";	// rx
		private string m_itx = "";	// tx
		private string m_ide = "";	// de
		/// <summary>
		/// Keys are "cpu_" plus an attribute name of the CPU's usart element, and values are the
		/// attribute texts.
		/// </summary>
		private Dictionary<string, string> cpuNames = new Dictionary<string, string>();
		
		#region synthesized registers
			/// <summary>
			/// Achieved baud from integer division of the oscillator speed by the chosen divisor.
			/// </summary>
			private int m_realBaud = 0;
			private bool m_u2x = false;
			private int m_ubrr = 0;
		#endregion
		}
}
