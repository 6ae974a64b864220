/*
 * Loads one microcontroller's description from an XML configuration document and exposes it as
 * public fields, lists of interrupts, ports, timers and USARTs, and string values for templates.
 * The constructor selects a CPU by name through setCPUxml, which finds the matching cpu element
 * and hands it to loadCPU. loadCPU fills the lists through the load helpers. When the element
 * names an inherited CPU, loadCPU first loads that parent recursively and then overlays the
 * child's own attributes. GetString answers single-key lookups, or for "?" builds a help listing
 * whose values are fetched back through the owning form. Load errors are shown in message boxes
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Windows.Forms;
using System.Xml;

namespace AvrWiz 
{
    #region AVRCPU

    /// <summary>
    /// All state is public and mutable; a new load clears and refills the same list objects in
    /// place, so callers holding references to the lists see them refilled.
    /// </summary>
    public class AVRCPU 
    {
        public XmlDocument cpuConfig;
        public XmlNode cpuNode;

        /// <summary>
        /// BaseCPU starts as the cpu element's own name attribute and may be replaced by a parent's
        /// when inheriting; name is the CPU that was asked for and is the key setCPUxml compares to
        /// skip reloading.
        /// </summary>
        public string BaseCPU, name;
        public int MaxSpeed;
        /// <summary>
        /// Backing field for CurrentSpeed; only the property setter writes it.
        /// </summary>
        int currentSpeed;
        /// <summary>
        /// Start and end bounds are kept as the hex strings from the configuration; the matching
        /// sizes are derived from them in loadCPU.
        /// </summary>
        public string ramStart="", ramEnd="";
        public int ramSize;
        public string romStart = "", romEnd = "";
        public int romSize;
        public string eepromStart = "", eepromEnd = "";
        public int eepromSize;
        public bool hasJTAG, hasSPI;

        /// <summary>
        /// Parallel lists: entry i of the names, bits and (for the watchdog) values lists describes
        /// the same mode. Index 0 is always the "disabled" entry that loadCPU inserts first, so the
        /// selected-mode indices point straight into them.
        /// </summary>
        public List<string> sleepmodeNames = new List<string>(), sleepmodeBits = new List<string>();
        public List<string> watchdogNames = new List<string>(), watchdogBits = new List<string>();
        public List<int> watchdogValues = new List<int>();
        public int wd_osc; // oscillator (in Hz) of the watchdog

        /// <summary>
        /// Register and bit names are copied verbatim from the configuration; an absent attribute
        /// leaves an empty string.
        /// </summary>
        public string mcusr;
        public string wdtcsr;
        public string ee_writeenable = "";
        public string ee_masterwriteenable = "";


        public List<AVRIRQ> irqList = new List<AVRIRQ>();
        public List<AVRPort> portList = new List<AVRPort>();
        public List<AVRTimer> timerList = new List<AVRTimer>();
        public List<AVRUSART> usartList = new List<AVRUSART>();

        /// <summary>
        /// Indices into the sleep and watchdog lists; nothing in this class writes them, and
        /// GetString reports them as they are.
        /// </summary>
        public int selectedSleepMode;
        public int selectedWatchdogTimer;

        public string voltage = "";

        MainForm form;

        /// <summary>
        /// name is still null before the first setCPUxml call, so the early-return check there
        /// cannot skip the initial load. setCPUxml reports its own errors, so construction
        /// completes even with a bad configuration, possibly with fields only partly filled.
        /// </summary>
        public AVRCPU(MainForm form, XmlDocument cpuConfig, string cpuName)
        {
            this.form = form;
            this.cpuConfig = cpuConfig;
            try
            {
                setCPUxml(cpuName, false);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clamps to the range 1..MaxSpeed both when set and when read. The getter clamps again
        /// because MaxSpeed is a public field that can change after the speed was set. Example:
        /// with MaxSpeed 8000000, setting 20000000 stores 8000000 and setting 0 stores 1. If
        /// MaxSpeed is 0 or less, the getter's lower check wins and 1 is returned.
        /// </summary>
        public int CurrentSpeed
        {
            get { 
                if ( currentSpeed < 1 )
                    return 1;
                else if ( currentSpeed > MaxSpeed )
                    return MaxSpeed;
                return currentSpeed; }
            set { currentSpeed = value;
                if ( currentSpeed < 1 )
                    currentSpeed = 1;
                else if ( currentSpeed > MaxSpeed )
                    currentSpeed = MaxSpeed;
            }
        }


        /// <summary>
        /// Selects the cpu element whose name attribute equals selectCPU and loads it; returns at
        /// once when that CPU is already the current name. doInherit is true only for the nested
        /// call loadCPU makes for a parent; then hasJTAG is left alone and name is not restored.
        /// Any exception, including the one a missing element causes once cpuNode is null, is
        /// caught and shown with the CPU name in the title. A failed parent load therefore lets the
        /// child's load continue.
        /// </summary>
        void setCPUxml(string selectCPU, bool doInherit)
        {
            if ( selectCPU == name )
                return;
            name = selectCPU;
            if (!doInherit)
                hasJTAG = false;
            try
            {
                cpuNode = cpuConfig.SelectSingleNode("/cpus/cpu[@name='" + selectCPU + "']");
                loadCPU();
                // The nested load for a parent sets name to the parent's name, and this puts back
                // the name that was asked for. Example: selecting "B" which inherits "A" leaves
                // name "A" after the nested call, and this line resets it to "B".
                if ( "" + name != selectCPU && !doInherit )
                    name = selectCPU;
        	}
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error in config of "+selectCPU);
            }
        }

        /// <summary>
        /// Returns the named attribute of the current cpu element, or an empty string when it is
        /// absent. The Int and Bool variants build on it, so an absent attribute reads as false and
        /// makes the Int variant throw a FormatException.
        /// </summary>
        string cpuNodeString(string name)
		{
            XmlAttribute n = cpuNode.Attributes[name];
            if ( n == null )
                return "";
            return n.InnerText;
        }

		int cpuNodeInt(string name)
		{
			return Convert.ToInt32(cpuNodeString(name));
		}

		/// <summary>
		/// Only the exact lowercase text "true" counts as true.
		/// </summary>
		bool cpuNodeBool(string name)
		{
			return cpuNodeString(name).Equals("true");
		}

		/// <summary>
		/// Reads attribute attr of the child element name under the current cpu element; the child
		/// element must exist, but a missing attribute again yields an empty string.
		/// </summary>
		string cpuNodeString(string name, string attr)
		{
            XmlNode tmpNode = cpuNode.SelectSingleNode(name);
            XmlAttribute n = tmpNode.Attributes[attr];
            if (n == null)
                return "";
            return n.InnerText;
        }

		int cpuNodeInt(string name, string path)
		{
			return Convert.ToInt32(cpuNodeString(name, path));
		}

		bool cpuNodeBool(string name, string path)
		{
			return cpuNodeString(name, path).Equals("true");
		}

        /// <summary>
        /// Fills every field from cpuNode in a fixed order. Values read before the inherit block
        /// (BaseCPU, mcusr, wdtcsr, hasSPI and the lists) are overwritten by a parent's load when
        /// the element inherits. The nested load also clears and refills the sleep and watchdog
        /// lists, so the child's entries read below are appended after the parent's.
        /// </summary>
        void loadCPU()
        {
            BaseCPU = cpuNodeString("name");
            mcusr = cpuNodeString("mcusr");
            wdtcsr = cpuNodeString("wdtcsr");
            hasSPI = cpuNodeBool("spi");
            // Seeding index 0 with the disabled entry keeps the selected-mode indices aligned with
            // the lists; entries from the configuration start at index 1.
            sleepmodeNames.Clear();
            sleepmodeNames.Add("disabled");
            sleepmodeBits.Clear();
            sleepmodeBits.Add("0");
            watchdogNames.Clear();
            watchdogNames.Add("disabled");
            watchdogBits.Clear();
            watchdogBits.Add("0");
            watchdogValues.Clear();
            watchdogValues.Add(0);

            // irqs
            loadIRQs();

            // ports
            loadPorts();

            // usarts
            loadUSARTs();

            // timer
            loadTimer();

            // "inherits" may overwrite several values of those above
            string cpuName = cpuNodeString("inherit");
            // setCPUxml replaces cpuNode with the parent node and reloads the lists, so the
            // parent's irqs, ports, usarts and timers replace the child's own. Everything read
            // below comes from the child's node again.
            if (cpuName.Length>0)
            {
                // The nested setCPUxml leaves cpuNode pointing at the parent element, so the
                // child's node is saved here and restored after the inheritname check, which
                // therefore reads the parent element. Unless that attribute is "true", BaseCPU
                // becomes the parent's name attribute; otherwise it keeps what the nested load
                // produced.
                XmlNode childNode = cpuNode;
                setCPUxml(cpuName, true);
                if (!cpuNodeBool("inheritname"))
                    BaseCPU = cpuNodeString("name");
                cpuNode = childNode;
            }

            // Read after the inherit block so the child's own attribute decides; a child without a
            // jtag attribute gets false even if its parent had true.
            hasJTAG = cpuNodeBool("jtag");

            XmlNodeList nodeList = cpuNode.SelectNodes("sleepmodes/sleep");
            foreach (XmlNode node in nodeList)
            {
                sleepmodeNames.Add(node.Attributes["name"].InnerText);
                sleepmodeBits.Add(node.Attributes["bits"].InnerText);
            }
            XmlNode wdNode = cpuNode.SelectSingleNode("watchdog");
            if (wdNode != null) {
              // The watchdog element is optional, but when present it needs a speed attribute and
              // each prescaler needs value and bits. A prescaler value of 16 becomes the display
              // name "16*1024 cycles" and 16 in watchdogValues.
              wd_osc = Convert.ToInt32(wdNode.Attributes["speed"].InnerText);
              nodeList = cpuNode.SelectNodes("watchdog/prescaler");
              foreach (XmlNode node in nodeList)
              {
                  string val = node.Attributes["value"].InnerText;
                  watchdogNames.Add(val + "*1024 cycles");
                  watchdogBits.Add(node.Attributes["bits"].InnerText);
                  watchdogValues.Add(Convert.ToInt32(val));
              }
            }

            // maxspeed must be present and numeric, since an empty string makes Convert.ToInt32
            // throw; the speed is then reset to the maximum on every load.
            MaxSpeed = cpuNodeInt("maxspeed");
            CurrentSpeed = MaxSpeed;
            voltage = cpuNodeString("voltage");
            ramStart = cpuNodeString("ram", "start");
            ramEnd = cpuNodeString("ram", "end");
            // Sizes count both ends inclusively from the hex bounds: start 60 and end 45F give
            // 0x45F - 0x60 + 1 = 1024 bytes. Each of ram, rom and eeprom must be present with both
            // bounds for the parse to succeed.
            ramSize = Convert.ToInt32(ramEnd, 16) - Convert.ToInt32(ramStart, 16) + 1;
            romStart = cpuNodeString("rom", "start");
            romEnd = cpuNodeString("rom", "end");
            romSize = Convert.ToInt32(romEnd, 16) - Convert.ToInt32(romStart, 16) + 1;
            eepromStart = cpuNodeString("eeprom", "start");
            eepromEnd = cpuNodeString("eeprom", "end");
            eepromSize = Convert.ToInt32(eepromEnd, 16) - Convert.ToInt32(eepromStart, 16) + 1;
            ee_writeenable = cpuNodeString("eeprom", "writeenable");
            ee_masterwriteenable = cpuNodeString("eeprom", "masterwriteenable");
        }


		/// <summary>
		/// Rebuilds irqList from the irqs/irq children in document order; every attribute is
		/// optional, defaulting to 0 for num and an empty string for the text fields.
		/// </summary>
		void loadIRQs()
        {
            irqList.Clear();
            // irq
            XmlNodeList nodeList = cpuNode.SelectNodes("irqs/irq");
            foreach (XmlNode node in nodeList)
            {
                int num = 0;
                XmlAttribute attr = node.Attributes["num"];
                if (attr != null)
                    num = Convert.ToInt32(attr.InnerText);
                string name = "";
                attr = node.Attributes["name"];
                if (attr != null)
                    name = attr.InnerText;
                string desc = "";
                attr = node.Attributes["desc"];
                if (attr != null)
                    desc = attr.InnerText;
                string type = "";
                attr = node.Attributes["type"];
                if (attr != null)
                    type = attr.InnerText;
                string control = "";
                attr = node.Attributes["control"];
                if (attr != null)
                    control = attr.InnerText;
                string enable = "";
                attr = node.Attributes["enable"];
                if (attr != null)
                    enable = attr.InnerText;
                string enablebit = "";
                attr = node.Attributes["enablebit"];
                if (attr != null)
                    enablebit = attr.InnerText;
                string pcmsk = "";
                attr = node.Attributes["pcmsk"];
                int pcmskL = 0;
                int pcmskH = 0;
                if (attr != null)
                {   
                    // pcmsk is accepted only as exactly three comma-separated parts, a name then
                    // two integers: "X,0,7" gives pcmsk "X", pcmskL 0 and pcmskH 7. Any other
                    // count leaves the defaults "", 0 and 0; non-numeric second or third parts
                    // throw.
                    String[] arr = attr.InnerText.Split(',');
                    if (arr.Length == 3)
                    {
                        pcmsk = arr[0];
                        pcmskL = Convert.ToInt32(arr[1]);
                        pcmskH = Convert.ToInt32(arr[2]);
                    }
                }
                irqList.Add(new AVRIRQ(num, name, desc, type, control, enable, enablebit, pcmsk, pcmskL, pcmskH));
            }
        }

        /// <summary>
        /// Every port element needs name, min and max attributes; a missing one raises an exception
        /// that ends the load in setCPUxml's handler.
        /// </summary>
        void loadPorts()
        {
            portList.Clear();
            XmlNodeList nodeList = cpuNode.SelectNodes("ports/port");
            foreach (XmlNode node in nodeList)
            {
                string name = node.Attributes["name"].InnerText;
                int min = Convert.ToInt32(node.Attributes["min"].InnerText);
                int max = Convert.ToInt32(node.Attributes["max"].InnerText);
                portList.Add(new AVRPort(name, min, max));
            }
        }

        /// <summary>
        /// Builds one AVRTimer per timer/timer element and attaches its prescaler children in
        /// document order; num, control, counter and enable are optional.
        /// </summary>
        private void loadTimer()
        {
            timerList.Clear();
            XmlNodeList nodeList = cpuNode.SelectNodes("timer/timer");
            foreach (XmlNode node in nodeList)
            {
                int num = 0;
                XmlAttribute attr = node.Attributes["num"];
                if (attr != null)
                    num = Convert.ToInt32(attr.InnerText);
                string control = "";
                attr = node.Attributes["control"];
                if (attr != null)
                    control = attr.InnerText;
                string _counterH = "";
                string _counterL = "";
                string counter = "";
                attr = node.Attributes["counter"];
                if (attr != null)
                {
                    // A single counter name goes into counterL with counterH left empty, which
                    // makes is16bit false. With "H,L" the first part becomes counterH and the
                    // second counterL, and counter keeps the whole text. Parts beyond the second
                    // are ignored.
                    counter = _counterL = attr.InnerText;
                    String[] arr2 = attr.InnerText.Split(',');
                    if (arr2.Length > 1)
                    {
                        _counterL = arr2[1];
                        _counterH = arr2[0];
                    }
                }
                string enable = "";
                attr = node.Attributes["enable"];
                if (attr != null)
                    enable = attr.InnerText;

                AVRTimer timer = new AVRTimer(num, control, counter, _counterL, _counterH, enable);
                XmlNodeList nodeList2 = node.SelectNodes("prescaler");
                foreach (XmlNode node2 in nodeList2)
                {
                    // Each prescaler element must carry name, a numeric value and bits.
                    string pname = node2.Attributes["name"].InnerText;
                    int pvalue = Convert.ToInt32(node2.Attributes["value"].InnerText);
                    string pbits = node2.Attributes["bits"].InnerText;
                    timer.addPrescaler(pname, pvalue, pbits);
                }

                timerList.Add(timer);
            }
        }

        /// <summary>
        /// Only ubrr, u2x and ursel may be absent; every other listed attribute, including num,
        /// must be present, or the resulting exception ends the load in setCPUxml's handler.
        /// </summary>
        private void loadUSARTs()
        {
            usartList.Clear();
            XmlNodeList nodeList = cpuNode.SelectNodes("usarts/usart");
            foreach (XmlNode node in nodeList)
            {
                int num = Convert.ToInt32(node.Attributes["num"].InnerText);
                string ubrr = "";
                string ubrrL = "";
                string ubrrH = "";
                XmlAttribute attr = node.Attributes["ubrr"];
                if (attr != null)
                {
                    ubrr = attr.InnerText;
                    // When given, ubrr must contain a comma and is read high part first: "H,L"
                    // gives ubrrH "H" and ubrrL "L", while ubrr keeps the full text.
                    String[] arr2 = attr.InnerText.Split(',');
                    ubrrL = arr2[1];
                    ubrrH = arr2[0];
                }
                string udr = node.Attributes["udr"].InnerText;
                string u2x = node.Attributes["u2x"] == null ? "" : node.Attributes["u2x"].InnerText;
                string udre = node.Attributes["udre"].InnerText;
                string ucsra = node.Attributes["ucsra"].InnerText;
                string ucsrb = node.Attributes["ucsrb"].InnerText;
                string ucsrc = node.Attributes["ucsrc"].InnerText;
                string ursel = node.Attributes["ursel"] == null ? "" : node.Attributes["ursel"].InnerText;

                string rxen = node.Attributes["rxen"].InnerText;
                string txen = node.Attributes["txen"].InnerText;
                string rxb8 = node.Attributes["rxb8"].InnerText;
                string txb8 = node.Attributes["txb8"].InnerText;
                string rxc = node.Attributes["rxc"].InnerText;
                string ucsz0 = node.Attributes["ucsz0"].InnerText;
                string ucsz1 = node.Attributes["ucsz1"].InnerText;
                string ucsz2 = node.Attributes["ucsz2"].InnerText;
                string upm0 = node.Attributes["upm0"].InnerText;
                string upm1 = node.Attributes["upm1"].InnerText;
                string usbs = node.Attributes["usbs"].InnerText;
                string rxcie = node.Attributes["rxcie"].InnerText;
                string txcie = node.Attributes["txcie"].InnerText;
                string fe = node.Attributes["fe"].InnerText;
                string dor = node.Attributes["dor"].InnerText;
                string pe = node.Attributes["pe"].InnerText;
                usartList.Add(new AVRUSART(num, ubrr, ubrrL, ubrrH, udr, u2x, udre, ucsra, ucsrb, ucsrc, ursel, rxen, txen, rxb8, txb8, rxc, ucsz0, ucsz1, ucsz2, upm0, upm1, usbs, rxcie, txcie, fe, dor, pe));
            }
        }

		/// <summary>
		/// Answers a CPU key with its current value as a string, or for "?" returns a help listing
		/// of all keys. Unknown keys are reported through the form's printError and yield an empty
		/// string.
		/// </summary>
		internal string GetString(string what)
		{
			if ( what == "?" )
			{
				string s = "";
				// Each help line gets its value by asking the form for the full "cpu:"-prefixed
				// key and wraps it in the form's RTF green markers; lines end with CRLF.
				s +=        "cpu:cpu [cpu name] = " + MainForm.rtfGreenStart + form.GetString("cpu:cpu") + MainForm.rtfGreenEnd + "\r\n";
                s +=     "cpu:basecpu = " + MainForm.rtfGreenStart + form.GetString("cpu:basecpu") + MainForm.rtfGreenEnd + "\r\n";
                s +=      "cpu:speed [speed in hz] = " + MainForm.rtfGreenStart + form.GetString("cpu:speed") + MainForm.rtfGreenEnd + "\r\n";
                s += "cpu:maxspeed [maximum speed in hz] = " + MainForm.rtfGreenStart + form.GetString("cpu:maxspeed") + MainForm.rtfGreenEnd + "\r\n";
				s +=         "cpu:mhz [speed in mhz] = " + MainForm.rtfGreenStart + form.GetString("cpu:mhz") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:voltage [voltage] = " + MainForm.rtfGreenStart + form.GetString("cpu:voltage") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:ramsize [size of ram in bytes] = " + MainForm.rtfGreenStart + form.GetString("cpu:ramsize") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:ramstart [start of ram in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:ramstart") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:ramend [end of ram in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:ramend") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:romsize [size of rom in bytes] = " + MainForm.rtfGreenStart + form.GetString("cpu:romsize") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:romstart [start of rom in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:romstart") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:romend [end of rom in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:romend") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:eepromsize [size of eeprom in bytes] = " + MainForm.rtfGreenStart + form.GetString("cpu:eepromsize") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:eepromstart [start of eeprom in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:eepromstart") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:eepromend [end of eeprom in hex] = " + MainForm.rtfGreenStart + form.GetString("cpu:eepromend") + MainForm.rtfGreenEnd + "\r\n";
				s +=     "cpu:watchdog:wdtcsr [name of the watchdog timer control register] = " + MainForm.rtfGreenStart + form.GetString("cpu:watchdog:wdtcsr") + MainForm.rtfGreenEnd + "\r\n";
                s +=     "cpu:mcusr[name of the MCU status register] = " + MainForm.rtfGreenStart + form.GetString("cpu:mcusr") + MainForm.rtfGreenEnd + "\r\n";
                s += "cpu:eeprom:writeenable [name of the EEPROM write enable bit] = " + MainForm.rtfGreenStart + form.GetString("cpu:eeprom:writeenable") + MainForm.rtfGreenEnd + "\r\n";
                s +=  "cpu:eeprom:masterwriteenable [name of the EEPROM master write enable bit] = " + MainForm.rtfGreenStart + form.GetString("cpu:eeprom:masterwriteenable") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:jtag [true=has jtag support] = " + MainForm.rtfGreenStart + form.GetString("cpu:jtag") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:spi [true=has spi support] = " + MainForm.rtfGreenStart + form.GetString("cpu:spi") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:sleep:index [the currently selected sleepmode (0=disabled)] = " + MainForm.rtfGreenStart + form.GetString("cpu:sleep:index") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:watchdog:index [the currently selected watchdog mode (0=disabled)] = " + MainForm.rtfGreenStart + form.GetString("cpu:watchdog:index") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:numUsarts [the number of available usarts] = " + MainForm.rtfGreenStart + form.GetString("cpu:numUsarts") + MainForm.rtfGreenEnd + "\r\n";
				s +=    "cpu:numTimer [the number of available timer] = " + MainForm.rtfGreenStart + form.GetString("cpu:numTimer") + MainForm.rtfGreenEnd + "\r\n";
				return s;
			}
			switch ( what )
			{
				case "cpu": return name;
				case "basecpu": return BaseCPU;
				// Numbers become text through string concatenation, which uses the current
				// culture; speed reports the clamped CurrentSpeed, not the raw field.
				case "speed": return ""+CurrentSpeed;
				case "maxspeed": return ""+MaxSpeed;
				// Example: 16000000 Hz gives "16", and 7372800 Hz gives "7.3728", with the decimal
				// separator following the current culture.
				case "mhz": return "" + (((double)CurrentSpeed) / 1000000);
                case "voltage": return ""+voltage;
				case "ramsize": return ""+ramSize;
				case "ramstart": return ""+ramStart;
				case "ramend": return ""+ramEnd;
				case "romsize": return ""+romSize;
				case "romstart": return ""+romStart;
				case "romend": return ""+romEnd;
				case "eepromsize": return ""+eepromSize;
				case "eepromstart": return ""+eepromStart;
				case "eepromend": return ""+eepromEnd;
				case "watchdog:wdtcsr": return wdtcsr;
				case "mcusr": return mcusr;
                case "eeprom:writeenable": return ee_writeenable;
                case "eeprom:masterwriteenable": return ee_masterwriteenable;
				case "jtag": return (hasJTAG?"true":"false");
				case "spi": return (hasSPI?"true":"false");
				case "sleep:index": return ""+selectedSleepMode;
				case "watchdog:index": return ""+selectedWatchdogTimer;
				case "numUsarts": return ""+usartList.Count;
				case "numTimer": return ""+timerList.Count;
			}
            string e = "unknown cpu value '" + what + "'";
            form.printError(e);
			return "";
		}

    }

    #endregion
}
