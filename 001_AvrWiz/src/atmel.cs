/*
 * Builds one XML catalogue of microcontroller parts from a folder of part-description XML files.
 * readPartdescriptionfiles wraps the output of readPartdescriptionfile for each .xml file in a
 * cpus root element. Each part is parsed by walking its MODULE_LIST to collect interrupt vectors,
 * memory sizes, ports, USARTs, timers and register names, and the results are emitted as one cpu
 * element with a help block. The interrupt step sets per-USART and per-timer flags, which the
 * IO_MODULE step later hands to getUsarts and getTimer. getModules fills a shared static
 * dictionary whose sorted keys are written as comments after the root.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AvrWiz
{
 /// <summary>
 /// All members are static; the only state kept between calls is allModuleTypes.
 /// </summary>
 public class atmel
  {

   /// <summary>
   /// Module names seen in any part file's IO_MODULE list, key and value identical; it is added to
   /// and never cleared here, so names from earlier catalogue builds stay in it.
   /// </summary>
   private static SortedDictionary<string,string> allModuleTypes=new SortedDictionary<string,string>();

   /// <summary>
   /// Returns an empty string when the folder does not exist, otherwise the full document text with
   /// one cpu element per part file.
   /// </summary>
   public static string readPartdescriptionfiles(string pdfDir)
    {
    string xml="";
    try
     {
     if (System.IO.Directory.Exists(pdfDir))
      {
      // Namen aller .xml Dateien in diesem Ordner holen
      String[] pdfFiles=System.IO.Directory.GetFiles(pdfDir);
      // The header, stylesheet reference and root carry MainForm.wizVer so the output records
      // which wizard version produced it.
      xml="<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
      xml+="<!--!DOCTYPE spec SYSTEM \"AvrWiz.dtd\"-->\n";
      xml+="<?xml-stylesheet type=\"text/xsl\" href=\"AvrWiz.xsl\"?>\n";
      xml+="<cpus version=\""+MainForm.wizVer+"\">\n";
      foreach (String pdfFile in pdfFiles)
       {
       // The suffix test is case-sensitive, so a file ending in ".XML" is skipped; a part that
       // readPartdescriptionfile filters out adds an empty string.
       if (pdfFile.EndsWith(".xml")) {xml+=atmel.readPartdescriptionfile(pdfFile);}
       }
      xml+="</cpus>\n";
      // Keys come out in sorted order because the dictionary is sorted, and they are written after
      // the closing root as XML comments.
      foreach (string amt in allModuleTypes.Keys)
       {
       xml+="<!-- "+amt+" -->\n";
       }
      }
     }
    catch(Exception)
     {
     // A half-written catalogue is not returned; the caller shows the error.
     throw;
     }
    return xml;
    }

   /// <summary>
   /// Formats a number as lowercase hex padded to at least four digits, e.g. 255 gives "ff", then
   /// "00ff", then "0x00ff"; 0x12345 is already five digits and stays "0x12345".
   /// </summary>
   static string hex(int i)
    {
    string h=Convert.ToString(i,16);
    while (h.Length<4) {h="0"+h;}
    return "0x"+h;
    }
   /// <summary>
   /// A null node, "na" or "n/a" all give 0, i.e. "0x0000"; the text is lowercased first, so "$1F"
   /// becomes "$1f", is read as hex 31 and returns "0x001f".
   /// </summary>
   static string hex(System.Xml.XmlNode n)
    {
    int i=0;
    if (n!=null)
     {
     string s=n.InnerXml.ToLower();
     if (s!="na" && s!="n/a")
      {
      // A "$" or "0x" prefix means hex; anything else is read as decimal, so "8192" gives
      // "0x2000".
      if (s.StartsWith("$")) {i=Convert.ToInt32(s.Substring(1),16);}
      else if (s.StartsWith("0x")) {i=Convert.ToInt32(s.Substring(2),16);}
      else {i=Convert.ToInt32(s);}
      }
     }
    return hex(i);
    }

   /// <summary>
   /// Builds one cpu element from one part file; the locals hold defaults that the module cases
   /// overwrite, and they are used unchanged if parsing fails.
   /// </summary>
   private static string readPartdescriptionfile(String file)
    {
    // Reports progress on the splash screen before the file is opened.
    MainForm.splash("reading '"+file+"'");
    string xml="";
    string cpuName="";
    string maxSpeed="";
    string romend="0x0000";
    string ramstart="0x0000";
    string ramend="0x0000";
    string eeprom="0x0000";
    string voltage="5";
    string mcusr="?MCUCSR";
    string wdtcsr="?WDTCR";
    string eewe="?EEWE";
    string eemwe="?EEMWE";
    bool spi=false;
    bool twi=false;
    string reset="?rjmp";
    bool jtag=false;
    string irqXml="";
    string tmpHlp;
    string hlp="";
    string sleepmodes="";
    string watchdog="";
    string ports="";
    string usart="";
    string timer="";
    bool usart0=false;
    bool usart1=false;
    bool usart2=false;
    bool usart3=false;
    bool usart4=false;
    bool usart5=false;
    bool usart6=false;
    bool usart7=false;
    bool timer0=false;
    bool timer1=false;
    bool timer2=false;
    bool timer3=false;
    bool timer4=false;
    bool timer5=false;
    bool timer6=false;
    bool timer7=false;
    try 
     {
     // Any exception inside this block is caught below, shown in a message box, and the cpu
     // element is still built from whatever was gathered so far.
     using (System.IO.StreamReader sr = System.IO.File.OpenText(file))
      {
      string wholeXML=sr.ReadToEnd();
      System.Xml.XmlDocument doc=new System.Xml.XmlDocument();
      // With no resolver the loader does not fetch external references such as a DTD.
      doc.XmlResolver=null;
      doc.LoadXml(wholeXML);
      System.Xml.XmlNode cpu=doc.DocumentElement;
      // Runs before the main loop so the module names are recorded even for parts that the ADMIN
      // case later filters out.
      getModules(cpu);
      string modList=cpu.SelectSingleNode("MODULE_LIST").InnerXml;
      // The list text is wrapped in one delimiter character at each end, which the substring
      // strips; e.g. "[ADMIN:CORE]" becomes "ADMIN:CORE" and then splits on ':'.
      string[] modules=modList.Substring(1,modList.Length-2).Split(':');
      foreach(string m in modules)
       {
       System.Xml.XmlNode mXML=cpu.SelectSingleNode(m);
       // The module order in the file decides the order of work; INTERRUPT_VECTOR must come before
       // IO_MODULE, because the USART and timer flags are passed on by value when IO_MODULE is
       // handled.
       switch (m.ToUpper())
        {
        case "ADMIN":
         cpuName=mXML.SelectSingleNode("PART_NAME").InnerXml;
         // These part names return an empty string, so they contribute nothing to the catalogue.
         if (cpuName=="AT86RF401") {return "";}
         if (cpuName=="AT89S51") {return "";}
         if (cpuName=="AT89S52") {return "";}
         if (cpuName=="AT90S1200") {return "";}
         if (cpuName=="AT90S8515comp") {return "";}
         if (cpuName=="AT90S8535comp") {return "";}
         if (cpuName=="ATmega103comp") {return "";}
         if (cpuName=="ATmega161comp") {return "";}
         // The speed is turned into Hz by dropping "mhz" and appending six zeros, e.g. "16MHz"
         // gives "16" and then "16000000".
         maxSpeed=mXML.SelectSingleNode("SPEED").InnerXml.ToLower().Replace("mhz","")+"000000";
         string b=mXML.SelectSingleNode("BUILD").InnerXml;
         string r=mXML.SelectSingleNode("RELEASE_STATUS").InnerXml;
         string s=mXML.SelectSingleNode("SIGNATURE").InnerText.Replace("$","");
         break;
        case "CORE":
         string ver=mXML.SelectSingleNode("CORE_VERSION").InnerXml;
         break;
        case "INTERRUPT_VECTOR":
         int numVectors=Convert.ToInt32(mXML.SelectSingleNode("NMB_VECTORS").InnerXml);
         irqXml="\t\t<irqs>\n";
         int a1=Convert.ToInt32(mXML.SelectSingleNode("VECTOR1/PROGRAM_ADDRESS").InnerXml.Substring(1),16);
         int a2=Convert.ToInt32(mXML.SelectSingleNode("VECTOR2/PROGRAM_ADDRESS").InnerXml.Substring(1),16);
         // The spacing of the first two vectors picks the reset jump: e.g. $000 and $001 differ by
         // 1, giving "rjmp"; $000 and $002 differ by 2, giving "jmp".
         if ((a2-a1)==1) {reset="rjmp";} else {reset="jmp";}
         for (int v=1;v<=numVectors;v++)
          {
          System.Xml.XmlNode irql=mXML.SelectSingleNode("VECTOR"+v);
          if (irql!=null)
           {
           string pa=irql.SelectSingleNode("PROGRAM_ADDRESS").InnerXml;
           int p=0;
           // Addresses with a "$" prefix are hex; others are read as decimal.
           if (pa.StartsWith("$")) {p=Convert.ToInt32(pa.Substring(1),16);}
           else {p=Convert.ToInt32(pa);}
           string pan=irql.SelectSingleNode("SOURCE").InnerXml;
           // Turns the source text into an identifier, e.g. "TIMER1 COMPA" becomes "TIMER1_COMPA"
           // and "USART, RX" becomes "USART__RX" and then "USART_RX".
           pan=pan.Replace(" ","_").Replace(",","_").Replace("__","_");
           string irqtext=irql.SelectSingleNode("DEFINITION").InnerXml;
           // Each vector is expected to sit at index times the spacing, e.g. vector 3 at $004 with
           // spacing 2 gives 4/2 = 2 = 3-1; a mismatch is only reported, and the vector is still
           // emitted.
           if ((p/(a2-a1))!=(v-1))
            {
            MessageBox.Show("invalid irq vector",file);
            }
           string compatible=""+(v-1);
           string cs="";
           string csz="";
           // The first vector is written inside an XML comment, as "<!--irq ... /-->", so it stays
           // visible without becoming an irq element.
           if (v==1) {cs="!--";csz="--";}
           bool irqhlp=false;
           // The branches try specific prefixes; when a branch throws or finds no type, irqhlp
           // stays false and the generic entry further below is written instead.
           if (pan.StartsWith("INT"))
            {
            try
             {
             // "INT0" gives 0; a bare "INT" leaves an empty string, the conversion throws, and the
             // generic entry is used.
             int i=Convert.ToInt32(pan.Substring(3));
             irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" type=\"ext\" num=\""+i+"\" control=\"???\" enable=\"???\" /"+csz+">\n";
             hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
             irqhlp=true;
             }
            catch(Exception) {}
            }
           else if (pan.StartsWith("PCINT"))
            {
            try
             {
             int i=0;
             // A bare "PCINT" is treated as number 0.
             if (pan!="PCINT") {i=Convert.ToInt32(pan.Substring(5));}
             irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" type=\"extchg\" num=\""+i+"\" enable=\"???\" pcmsk=\"???\" /"+csz+">\n";
             hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
             irqhlp=true;
             }
            catch(Exception) {}
            }
           else if (pan.StartsWith("TIMER"))
            {
            try
             {
             int u=pan.IndexOf('_');
             // The number lies between the prefix and the first underscore, e.g. "TIMER1_COMPA"
             // gives u = 6 and Substring(5,1) = "1"; with no underscore, u is -1 and Substring
             // throws.
             System.Int32 i=Convert.ToInt32(pan.Substring(5,u-5));
             // Only numbers 0 to 7 set a flag; the flag is set even when no interrupt type is
             // found below, so getTimer still emits that timer.
             switch(i)
              {
              case 0x00: timer0=true; break;
              case 0x01: timer1=true; break;
              case 0x02: timer2=true; break;
              case 0x03: timer3=true; break;
              case 0x04: timer4=true; break;
              case 0x05: timer5=true; break;
              case 0x06: timer6=true; break;
              case 0x07: timer7=true; break;
              }
             string t="";
             // The lettered tests must come before "_COMP", because "_COMPB" also contains
             // "_COMP"; a plain "_COMP" counts as compare A.
             if (pan.Contains("_COMPA")) {t="timer_compare_a";}
             else if (pan.Contains("_CMPA")) {t="timer_compare_a";}
             else if (pan.Contains("_COMPB")) {t="timer_compare_b";}
             else if (pan.Contains("_CMPB")) {t="timer_compare_b";}
             else if (pan.Contains("_COMPC")) {t="timer_compare_c";}
             else if (pan.Contains("_CMPC")) {t="timer_compare_c";}
             else if (pan.Contains("_COMP")) {t="timer_compare_a";}
             else if (pan.Contains("_CAPT")) {t="timer_capture";}
             else if (pan.Contains("_IC")) {t="timer_capture";}
             else if (pan.Contains("_OVF")) {t="timer_overflow";}
             if (t.Length>0)
              {
              irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" type=\""+t+"\" num=\""+i+"\" /"+csz+">\n";
              hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
              irqhlp=true;
              }
             else
              {
              MessageBox.Show("invalid TIMER irq:\r\n"+pan,file);
              }
             }
            catch(Exception) {}
            }
           else if (pan.StartsWith("TIM"))
            {
            try
             {
             int u=pan.IndexOf('_');
             // Same parsing as the TIMER branch with a three-letter prefix, e.g. "TIM0_OVF" gives
             // Substring(3,1) = "0".
             System.Int32 i=Convert.ToInt32(pan.Substring(3,u-3));
             switch(i)
              {
              case 0x00: timer0=true; break;
              case 0x01: timer1=true; break;
              case 0x02: timer2=true; break;
              case 0x03: timer3=true; break;
              case 0x04: timer4=true; break;
              case 0x05: timer5=true; break;
              case 0x06: timer6=true; break;
              case 0x07: timer7=true; break;
              }
             string t="";
             if (pan.Contains("_COMPA")) {t="timer_compare_a";}
             else if (pan.Contains("_CMPA")) {t="timer_compare_a";}
             else if (pan.Contains("_COMPB")) {t="timer_compare_b";}
             else if (pan.Contains("_CMPB")) {t="timer_compare_b";}
             else if (pan.Contains("_COMPC")) {t="timer_compare_c";}
             else if (pan.Contains("_CMPC")) {t="timer_compare_c";}
             else if (pan.Contains("_COMP")) {t="timer_compare_a";}
             else if (pan.Contains("_CAPT")) {t="timer_capture";}
             else if (pan.Contains("_OVF")) {t="timer_overflow";}
             if (t.Length>0)
              {
              irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" type=\""+t+"\" num=\""+i+"\" /"+csz+">\n";
              hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
              irqhlp=true;
              }
             else
              {
              MessageBox.Show("invalid TIMER irq:\r\n"+pan,file);
              }
             }
            catch(Exception) {}
            }
           else if (pan.StartsWith("USART"))
            {
            // There is no local try here, so a conversion failure leaves this part's parsing
            // through the outer catch.
            int u=pan.IndexOf('_');
            System.Int32 i=0;
            // An underscore right after the prefix means an unnumbered USART, counted as 0:
            // "USART_RX" gives 0 and "USART1_RX" gives 1.
            if (u!=5) {i=Convert.ToInt32(pan.Substring(5,u-5));}
            switch(i)
             {
             case 0x00: usart0=true; break;
             case 0x01: usart1=true; break;
             case 0x02: usart2=true; break;
             case 0x03: usart3=true; break;
             case 0x04: usart4=true; break;
             case 0x05: usart5=true; break;
             case 0x06: usart6=true; break;
             case 0x07: usart7=true; break;
             }
            string t="";
            // "_RX" is tested first, then "_UDRE", then "_TX"; the first match sets the type.
            if (pan.Contains("_RX")) {t="usart_rx";}
            else if (pan.Contains("_UDRE")) {t="usart_de";}
            else if (pan.Contains("_TX")) {t="usart_tx";}
            if (t.Length>0)
             {
             irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" type=\""+t+"\" num=\""+i+"\" /"+csz+">\n";
             hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
             irqhlp=true;
             }
            else
             {
             MessageBox.Show("invalid USART irq:\r\n"+pan,file);
             }
            }
           // Vectors that no branch classified still get a plain irq element and a help item
           // without type or number.
           if (!irqhlp)
            {
            irqXml+="\t\t\t<"+cs+"irq vector=\""+compatible+"\" name=\""+pan+"\" desc=\""+irqtext+"\" /"+csz+">\n";
            hlp+="\t\t\t<item name=\"IRQ."+pan+"\">// *** "+pan+" *** "+irqtext+"</item>\n";
            }
           }
          }
         irqXml+="\t\t</irqs>\n";
         break;
        case "MEMORY":
         // hex() yields sizes and addresses as "0x" strings; the cpu element later parses them
         // back to compute end addresses.
         romend=hex(mXML.SelectSingleNode("PROG_FLASH"));
         ramend=hex(mXML.SelectSingleNode("INT_SRAM/SIZE"));
         ramstart=hex(mXML.SelectSingleNode("INT_SRAM/START_ADDR"));
         string exts=hex(mXML.SelectSingleNode("EXT_SRAM/SIZE"));
         string exta=hex(mXML.SelectSingleNode("EXT_SRAM/START_ADDR"));
         eeprom=hex(mXML.SelectSingleNode("EEPROM"));
         break;
        case "PACKAGE":
         break;
        case "FUSE":
         break;
        case "PROGRAMMING":
         break;
        case "LOCKBIT":
         break;
        case "IO_MODULE":
         // Each present JTAG, SPI or TWI node sets its flag, and its TEXT child, if any, becomes a
         // help item.
         System.Xml.XmlNode jtagNode=mXML.SelectSingleNode("JTAG");
         if (jtagNode!=null)
          {
          jtag=true;
          System.Xml.XmlNode t=jtagNode.SelectSingleNode("TEXT");
          if (t!=null) {hlp+="\t\t\t<item name=\"JTAG\">// *** JTAG *** "+t.InnerText+"</item>\n";}
          }
         System.Xml.XmlNode spiNode=mXML.SelectSingleNode("SPI");
         if (spiNode!=null)
          {
          spi=true;
          System.Xml.XmlNode t=spiNode.SelectSingleNode("TEXT");
          if (t!=null) {hlp+="\t\t\t<item name=\"SPI\">// *** SPI *** "+t.InnerText+"</item>\n";}
          }
         System.Xml.XmlNode twiNode=mXML.SelectSingleNode("TWI");
         if (twiNode!=null)
          {
          twi=true;
          System.Xml.XmlNode t=twiNode.SelectSingleNode("TEXT");
          if (t!=null) {hlp+="\t\t\t<item name=\"TWI\">// *** TWI *** "+t.InnerText+"</item>\n";}
          }
         // The flags passed here are the values the interrupt case has set by this point in the
         // loop.
         ports=getPorts(mXML,out tmpHlp); hlp+=tmpHlp;
         usart=getUsarts(mXML,out tmpHlp,usart0,usart1,usart2,usart3,usart4,usart5,usart6,usart7); hlp+=tmpHlp;
         timer=getTimer(mXML,out tmpHlp,timer0,timer1,timer2,timer3,timer4,timer5,timer6,timer7); hlp+=tmpHlp;
         break;
        case "ICE_SETTINGS":
         break;
        case "PROGVOLT":
         break;
        case "POWER":
         break;
        case "V2":
         break;
        default:
         // An unknown module name is shown in a message box and the loop goes on with the next
         // module.
         MessageBox.Show(m,file);
         break;
        }
       }
      // These calls run after the loop and search the whole document, because their XPath starts
      // with "//".
      getMCUSR(cpu,out tmpHlp,out mcusr); hlp+=tmpHlp;
      getWDTCSR(cpu,out tmpHlp,out wdtcsr); hlp+=tmpHlp;
      getEEWE(cpu,out tmpHlp,out eewe,out eemwe); hlp+=tmpHlp;
      sleepmodes=getSleepmodes(cpu);
      watchdog=getWatchdog(cpu);
      }
     }
    catch(Exception ex)
     {
     MessageBox.Show(ex.Message,file);
     }
    xml+="\t<cpu name=\""+cpuName+"\" maxspeed=\""+maxSpeed+"\" voltage=\""+voltage+"\" mcusr=\""+mcusr+"\" wdtcsr=\""+wdtcsr+"\" spi=\""+(spi?"true":"false")+"\" twi=\""+(twi?"true":"false")+"\" jtag=\""+(jtag?"true":"false")+"\" reset=\""+reset+"\">\n";
    // The ROM end is the size minus one, e.g. PROG_FLASH 8192 gives "0x2000", so the end is
    // 0x1fff.
    xml+="\t\t<rom start=\"0x0000\" end=\""+hex(Convert.ToInt32(romend.Substring(2),16)-1)+"\" />\n";
    // The RAM end is start plus size minus one, e.g. start $60 and size 1024 give 0x60 + 0x400 - 1
    // = "0x045f".
    xml+="\t\t<ram start=\""+ramstart+"\" end=\""+hex(Convert.ToInt32(ramstart.Substring(2),16)+Convert.ToInt32(ramend.Substring(2),16)-1)+"\" />\n";
    // The EEPROM end is the size minus one, e.g. 512 gives "0x01ff"; the write-enable names come
    // from getEEWE.
    xml+="\t\t<eeprom start=\"0x0000\" end=\""+hex(Convert.ToInt32(eeprom.Substring(2),16)-1)+"\" writeenable=\""+eewe+"\" masterwriteenable=\""+eemwe+"\" />\n";
    xml+=sleepmodes;
    xml+=watchdog;
    xml+=ports;
    xml+=usart;
    xml+=timer;
    xml+=irqXml;
    xml+="\t\t<help>\n";
    xml+=hlp;
    xml+="\t\t</help>\n";
    xml+="\t</cpu>\n";
    return xml;
    }

   /// <summary>
   /// Emits one port element for each letter from A to Z whose PORTx/PORTx node exists, with the
   /// lowest and highest BIT0 to BIT7 child found.
   /// </summary>
   private static string getPorts(System.Xml.XmlNode n, out string hlp)
    {
    hlp="";
    string xml="";
    xml+="\t\t<ports>\n";
    for (char p='A';p<='Z';p++)
     {
     System.Xml.XmlNode pxml=n.SelectSingleNode("PORT"+p+"/PORT"+p);
     if (pxml!=null)
      {
      // min and max start reversed, so a port with bits 0 to 5 gives min 0 and max 5, and a port
      // with no BIT child keeps min 7 and max 0.
      int min=7;
      int max=0;
      for (int b=0;b<=7;b++)
       {
       if (pxml.SelectSingleNode("BIT"+b)!=null)
        {
        if (b<min) {min=b;}
        if (b>max) {max=b;}
        }
       }
      xml+="\t\t\t<port name=\""+p+"\" min=\""+min+"\" max=\""+max+"\" />\n";
      hlp+="\t\t\t<item name=\"PORT."+p+"\">// *** PORT"+p+" *** ...</item>\n";
      }
     }
    xml+="\t\t</ports>\n";
    return xml;
    }

   /// <summary>
   /// Emits a usart element for each flag that is set, in order 0 to 7; the help output is always
   /// empty.
   /// </summary>
   private static string getUsarts(System.Xml.XmlNode n, out string hlp,
                                  bool usart0,bool usart1,bool usart2,bool usart3,
                                  bool usart4,bool usart5,bool usart6,bool usart7)
    {
    hlp="";
    string xml="";
    xml+="\t\t<usarts>\n";
    if (usart0) {xml+=atmel.getUSARTn(n,0);}
    if (usart1) {xml+=atmel.getUSARTn(n,1);}
    if (usart2) {xml+=atmel.getUSARTn(n,2);}
    if (usart3) {xml+=atmel.getUSARTn(n,3);}
    if (usart4) {xml+=atmel.getUSARTn(n,4);}
    if (usart5) {xml+=atmel.getUSARTn(n,5);}
    if (usart6) {xml+=atmel.getUSARTn(n,6);}
    if (usart7) {xml+=atmel.getUSARTn(n,7);}
    xml+="\t\t</usarts>\n";
    return xml;
    }

   /// <summary>
   /// Register names are chosen by which nodes exist anywhere in the document; the numbered UBRRnL
   /// form wins, then the unnumbered form (for USART 0 only), and otherwise every name gets a '?'
   /// prefix.
   /// </summary>
   private static string getUSARTn(System.Xml.XmlNode n, int num)
    {
    string ursel="";
    if (n.SelectSingleNode("//URSEL"+num+"_MASK")!=null) {ursel="URSEL"+num;}
    // When both mask nodes exist, the unnumbered URSEL overrides the numbered one because it is
    // checked second.
    if (n.SelectSingleNode("//URSEL_MASK")!=null) {ursel="URSEL";}
    if (n.SelectSingleNode("//UBRR"+num+"L")!=null)
     {
     return "\t\t\t<usart num=\""+num+"\" ubrr=\"UBRR"+num+"H,UBRR"+num+"L\" udr=\"UDR"+num+"\" u2x=\"U2X"+num+"\" udre=\"UDRE"+num+"\" ucsra=\"UCSR"+num+"A\" ucsrb=\"UCSR"+num+"B\" ucsrc=\"UCSR"+num+"C\" ursel=\""+ursel+"\" rxen=\"RXEN"+num+"\" txen=\"TXEN"+num+"\" rxb8=\"RXB8"+num+"\" txb8=\"TXB8"+num+"\" rxc=\"RXC"+num+"\" ucsz0=\"UCSZ"+num+"0\" ucsz1=\"UCSZ"+num+"1\" ucsz2=\"UCSZ"+num+"2\" upm0=\"UPM"+num+"0\" upm1=\"UPM"+num+"1\" usbs=\"USBS"+num+"\" rxcie=\"RXCIE"+num+"\" txcie=\"TXCIE"+num+"\" fe=\"FE"+num+"\" dor=\"DOR"+num+"\" pe=\"PE"+num+"\" />\n";
     }
    if (num==0 && n.SelectSingleNode("//UBRRL")!=null)
     {
     return "\t\t\t<usart num=\""+num+"\" ubrr=\"UBRRH,UBRRL\" udr=\"UDR\" u2x=\"U2X\" udre=\"UDRE\" ucsra=\"UCSRA\" ucsrb=\"UCSRB\" ucsrc=\"UCSRC\" ursel=\""+ursel+"\" rxen=\"RXEN\" txen=\"TXEN\" rxb8=\"RXB8\" txb8=\"TXB8\" rxc=\"RXC\" ucsz0=\"UCSZ0\" ucsz1=\"UCSZ1\" ucsz2=\"UCSZ2\" upm0=\"UPM0\" upm1=\"UPM1\" usbs=\"USBS\" rxcie=\"RXCIE\" txcie=\"TXCIE\" fe=\"FE\" dor=\"DOR\" pe=\"PE\" />\n";
     }
    return "\t\t\t<usart num=\""+num+"\" ubrr=\"?UBRR"+num+"H,UBRR"+num+"L\" udr=\"?UDR"+num+"\" u2x=\"?U2X"+num+"\" udre=\"?UDRE"+num+"\" ucsra=\"?UCSR"+num+"A\" ucsrb=\"?UCSR"+num+"B\" ucsrc=\"?UCSR"+num+"C\" ursel=\""+ursel+"\" rxen=\"?RXEN"+num+"\" txen=\"?TXEN"+num+"\" rxb8=\"?RXB8"+num+"\" txb8=\"?TXB8"+num+"\" rxc=\"?RXC"+num+"\" ucsz0=\"?UCSZ"+num+"0\" ucsz1=\"?UCSZ"+num+"1\" ucsz2=\"?UCSZ"+num+"2\" upm0=\"?UPM"+num+"0\" upm1=\"?UPM"+num+"1\" usbs=\"?USBS"+num+"\" rxcie=\"?RXCIE"+num+"\" txcie=\"?TXCIE"+num+"\" fe=\"?FE"+num+"\" dor=\"?DOR"+num+"\" pe=\"?PE"+num+"\" />\n";
    }

   /// <summary>
   /// Works like getUsarts: one timer element for each set flag from 0 to 7, and the help output is
   /// always empty.
   /// </summary>
   private static string getTimer(System.Xml.XmlNode n, out string hlp,
                                  bool timer0,bool timer1,bool timer2,bool timer3,
                                  bool timer4,bool timer5,bool timer6,bool timer7)
    {
    hlp="";
    string xml="";
    xml+="\t\t<timer>\n";
    if (timer0) {xml+=getTimern(n,0);}
    if (timer1) {xml+=getTimern(n,1);}
    if (timer2) {xml+=getTimern(n,2);}
    if (timer3) {xml+=getTimern(n,3);}
    if (timer4) {xml+=getTimern(n,4);}
    if (timer5) {xml+=getTimern(n,5);}
    if (timer6) {xml+=getTimern(n,6);}
    if (timer7) {xml+=getTimern(n,7);}
    xml+="\t\t</timer>\n";
    return xml;
    }

   private static string getTimern(System.Xml.XmlNode n, int num)
    {
    string control="?TCCR"+num;
    // The control register is looked up as TCCRn, then TCCRnB, then TCCRnA; the '?' default stays
    // only if none exists.
    if (n.SelectSingleNode("//TCCR"+num)!=null) {control="TCCR"+num;}
    else if (n.SelectSingleNode("//TCCR"+num+"B")!=null) {control="TCCR"+num+"B";}
    else if (n.SelectSingleNode("//TCCR"+num+"A")!=null) {control="TCCR"+num+"A";}
    string counter="?TCNT"+num;
    if (n.SelectSingleNode("//TCNT"+num)!=null) {counter="TCNT"+num;}
    else if (n.SelectSingleNode("//TCNT"+num+"H")!=null)
     {
     counter="TCNT"+num+"H,TCNT"+num+"L";
     }
    string enable="?TIMSK"+num;
    // A numbered TIMSKn is preferred over a shared TIMSK.
    if (n.SelectSingleNode("//TIMSK"+num)!=null) {enable="TIMSK"+num;}
    else if (n.SelectSingleNode("//TIMSK")!=null) {enable="TIMSK";}
    // Each timer gets a single prescaler entry named "disabled" with value 0.
    return "\t\t\t<timer num=\""+num+"\" control=\""+control+"\" counter=\""+counter+"\" enable=\""+enable+"\">\n\t\t\t\t<prescaler name=\"disabled\" value=\"0\" bits=\"\" />\n\t\t\t</timer>\n";
    }

   /// <summary>
   /// When no CPU/MCUCSR node exists the name becomes "MCUSR" whether or not that node is found, so
   /// the caller's "?MCUCSR" default is always replaced.
   /// </summary>
   private static void getMCUSR(System.Xml.XmlNode n,out string hlp,out string mcusr)
    {
    hlp="";
    System.Xml.XmlNode cpuMCUCSR=n.SelectSingleNode("//CPU/MCUCSR");
    if (cpuMCUCSR!=null)
     {
     mcusr="MCUCSR";
     System.Xml.XmlNode t=cpuMCUCSR.SelectSingleNode("TEXT");
     if (t!=null) {hlp+="\t\t\t<item name=\""+mcusr+"\">// *** "+mcusr+" *** "+t.InnerText+"</item>\n";}
     }
    else
     {
     mcusr="MCUSR";
     cpuMCUCSR=n.SelectSingleNode("//CPU/MCUSR");
     if (cpuMCUCSR!=null)
      {
      System.Xml.XmlNode t=cpuMCUCSR.SelectSingleNode("TEXT");
      if (t!=null) {hlp+="\t\t\t<item name=\""+mcusr+"\">// *** "+mcusr+" *** "+t.InnerText+"</item>\n";}
      }
     }
    }

   /// <summary>
   /// Same pattern as getMCUSR: WDTCSR if present, otherwise "WDTCR" whether or not that node
   /// exists.
   /// </summary>
   private static void getWDTCSR(System.Xml.XmlNode n,out string hlp,out string wdtcsr)
    {
    hlp="";
    System.Xml.XmlNode cpuWDTCSR=n.SelectSingleNode("//WATCHDOG/WDTCSR");
    if (cpuWDTCSR!=null)
     {
     wdtcsr="WDTCSR";
     System.Xml.XmlNode t=cpuWDTCSR.SelectSingleNode("TEXT");
     if (t!=null) {hlp+="\t\t\t<item name=\""+wdtcsr+"\">// *** "+wdtcsr+" *** "+t.InnerText+"</item>\n";}
     }
    else
     {
     wdtcsr="WDTCR";
     cpuWDTCSR=n.SelectSingleNode("//WATCHDOG/WDTCR");
     if (cpuWDTCSR!=null)
      {
      System.Xml.XmlNode t=cpuWDTCSR.SelectSingleNode("TEXT");
      if (t!=null) {hlp+="\t\t\t<item name=\""+wdtcsr+"\">// *** "+wdtcsr+" *** "+t.InnerText+"</item>\n";}
      }
     }
    }

   /// <summary>
   /// EEWE_MASK is checked before EEPE_MASK; if neither mask exists, both names become "?".
   /// </summary>
   private static void getEEWE(System.Xml.XmlNode n,out string hlp,out string eewe,out string eemwe)
    {
    hlp="";
    if (n.SelectSingleNode("//EEWE_MASK")!=null)
     {
     eewe="EEWE";
     eemwe="EEMWE";
     return;
     }
    if (n.SelectSingleNode("//EEPE_MASK")!=null)
     {
     eewe="EEPE";
     eemwe="EEMPE";
     return;
     }
    eewe="?";
    eemwe="?";
    }

   /// <summary>
   /// Emits an empty sleepmodes block that readPartdescriptionfile appends after the eeprom line.
   /// </summary>
   private static string getSleepmodes(System.Xml.XmlNode n)
    {
    string xml="";
    xml+="\t\t<sleepmodes>\n";
    xml+="\t\t</sleepmodes>\n";
    return xml;
    }

   /// <summary>
   /// Emits a watchdog block with speed "0" and no children.
   /// </summary>
   private static string getWatchdog(System.Xml.XmlNode n)
    {
    string xml="";
    xml+="\t\t<watchdog speed=\"0\">\n";
    xml+="\t\t</watchdog>\n";
    return xml;
    }

   /// <summary>
   /// Reads the IO module's own MODULE_LIST, strips the delimiter at each end as the main loop
   /// does, and skips names already stored.
   /// </summary>
   private static void getModules(System.Xml.XmlNode n)
    {
    string modList=n.SelectSingleNode("//IO_MODULE/MODULE_LIST").InnerXml;
    string[] modules=modList.Substring(1,modList.Length-2).Split(':');
    foreach(string m in modules) {if (!allModuleTypes.ContainsKey(m)) {allModuleTypes.Add(m,m);}}
    }

  }
}
