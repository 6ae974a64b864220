/*
 * Lets the user set one AVR timer either by a wanted time or by its prescaler and start counter,
 * and keeps the two views in step. Edits to the time or unit run onChanged in time mode, which
 * picks a prescaler and counter. Edits to the prescaler or counter run it in register mode, which
 * rewrites the time text from the counted ticks. Each pass reloads the timer's register and
 * interrupt names from the CPU XML, recomputes the error and raises OnChanged. GetString answers
 * named queries for all these values, and num must be set first so the timer's prescaler list is
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvrWiz
{
    public class TimerControl : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Owner that supplies the current CPU (timer list, speed, XML config, base CPU name) and
        /// error output.
        /// </summary>
        private MainForm form;
        private ComboBox cmb_unit;
        private Label lbl_time;
        private ComboBox cmb_prescaler;
        private Label lbl_prescaler;
        private Label lbl_counter;
        private GroupBox grp_frame;
        private TextBox tbx_time;
        private TextBox tbx_counter;
        private Label lbl_bits;

        /// <summary>
        /// form is stored before InitializeComponent because the text and selection assignments
        /// below already fire the change handlers, which read form.cpu; with m_num still 99 those
        /// passes find no timer, and onChanged swallows any exception.
        /// </summary>
        public TimerControl(MainForm form)
        {
            this.form = form;
            InitializeComponent();
            tbx_time.Text = "0";
            tbx_counter.Text = "0";
            lbl_bits.Text = "0";
            // Index 0 is the designer's "disabled" item; prescalerValues is still empty, so
            // PrescalerValue reads 0 here.
            cmb_prescaler.SelectedIndex = 0;
            cmb_unit.SelectedItem = "ticks";
        }

        /// <summary>
        /// Answers a query "name" or "name:property". A leading "?" returns a help listing instead:
        /// one line per name with its current value in green RTF, using the text after ':' as the
        /// instance prefix (default "timer???") and covering every loaded cpu_ name.
        /// </summary>
        public string GetString(String what)
        {
            if (what.StartsWith("?"))
            {
                int p = what.IndexOf(':');
                String instance = "timer???";
                if (p > 0)
                {
                    instance = what.Substring(p + 1);
                }
                String result = "";
                foreach (String name in cpuNames.Keys)
                {
                    // Values are fetched back through form.GetString with the instance prefix, so
                    // each line shows what the owner resolves for that qualified name.
                    result += instance + ":" + name + " = " + MainForm.rtfGreenStart + form.GetString(instance + ":" + name) + MainForm.rtfGreenEnd + "\r\n";
                }
                result += instance + ":cpu_counterh = " + MainForm.rtfGreenStart + form.GetString(instance + ":cpu_counterh") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":cpu_counterl = " + MainForm.rtfGreenStart + form.GetString(instance + ":cpu_counterl") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":num [timer number] = " + MainForm.rtfGreenStart + form.GetString(instance + ":num") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":bits [timer size: 8 or 16] = " + MainForm.rtfGreenStart + form.GetString(instance + ":bits") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":ticks [currently configured ticks: the wanted value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":ticks") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":us [currently configured us: the wanted value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":us") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":ms [currently configured ms: the wanted value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":ms") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":sec [currently configured sec: the wanted value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":sec") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":time [currently configured time: the wanted value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":time") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":realticks [currently configured ticks: the calculated value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":realticks") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":realus [currently configured us: the calculated value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":realus") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":realms [currently configured ms: the calculated value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":realms") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":realsec [currently configured secs: the calculated value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":realsec") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":realtime [currently configured time: the calculated value] = " + MainForm.rtfGreenStart + form.GetString(instance + ":realtime") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":err [the error in % between ticks and realticks] = " + MainForm.rtfGreenStart + form.GetString(instance + ":err") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":unit [the configured unit] = " + MainForm.rtfGreenStart + form.GetString(instance + ":unit") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":prescaler [the configured prescaler] = " + MainForm.rtfGreenStart + form.GetString(instance + ":prescaler") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":counter [the configured counter] = " + MainForm.rtfGreenStart + form.GetString(instance + ":counter") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":min [the min possible time with this prescaler] = " + MainForm.rtfGreenStart + form.GetString(instance + ":min") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":max [the max possible time with this prescaler] = " + MainForm.rtfGreenStart + form.GetString(instance + ":max") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":irq_ovf [the name of the overflow irq vector] = " + MainForm.rtfGreenStart + form.GetString(instance + ":irq_ovf") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":irq_capt [the name of the capture irq vector] = " + MainForm.rtfGreenStart + form.GetString(instance + ":irq_capt") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":irq_compa [the name of the compare a irq vector] = " + MainForm.rtfGreenStart + form.GetString(instance + ":irq_compa") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":irq_compb [the name of the compare b irq vector] = " + MainForm.rtfGreenStart + form.GetString(instance + ":irq_compb") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":irq_compc [the name of the compare c irq vector] = " + MainForm.rtfGreenStart + form.GetString(instance + ":irq_compc") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":v_control [the value for the control register] = " + MainForm.rtfGreenStart + form.GetString(instance + ":v_control") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":v_enable [the value for the enable register] = " + MainForm.rtfGreenStart + form.GetString(instance + ":v_enable") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":v_counter [the value for the counter register] = " + MainForm.rtfGreenStart + form.GetString(instance + ":v_counter") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":v_counterh [the value for the counterh register] = " + MainForm.rtfGreenStart + form.GetString(instance + ":v_counterh") + MainForm.rtfGreenEnd + "\r\n";
                result += instance + ":v_counterl [the value for the counterl register] = " + MainForm.rtfGreenStart + form.GetString(instance + ":v_counterl") + MainForm.rtfGreenEnd + "\r\n";
                return result;
            }

            // Splits at the first colon; only ticks, time and v_enable receive the property.
            // Example: "time:ticks=16000" gives name "time" and property "ticks=16000".
            String property = "";
            {
                int p = what.IndexOf(':');
                if (p >= 0)
                {
                    property = what.Substring(p + 1);
                    what = what.Substring(0, p);
                }

                // Loaded CPU attribute names are checked before the fixed names, so a timer
                // attribute named counterh would shadow the cpu_counterh case below.
                if (cpuNames.ContainsKey(what))
                {
                    return cpuNames[what];
                }
                switch (what)
                {
                    case "num":
                        return "" + m_num;
                    case "bits":
                        return lbl_bits.Text;
                    case "ticks":
                        return "" + ticks(property);
                    case "realticks":
                        return "" + realTicks();
                    case "err":
                        // Cut to six characters and shown in red when not exactly zero;
                        // 4.16666666666667 becomes "4.1666".
                        String r = "" + m_err;
                        if (r.Length > 6) { r = r.Substring(0, 6); }
                        if (m_err != 0) {
                            return MainForm.rtfRedStart + r + MainForm.rtfRedEnd;
                        } else {
                            return r;
                        }
                    case "us":
                        return "" + us();
                    case "ms":
                        return "" + ms();
                    case "sec":
                        return "" + sec();
                    case "realus":
                        return "" + realUs();
                    case "realms":
                        return "" + realMs();
                    case "realsec":
                        return "" + realSec();
                    case "unit":
                        return "" + cmb_unit.SelectedItem;
                    case "prescaler":
                        return "" + PrescalerValue;
                    case "counter":
                        return tbx_counter.Text;
                    case "min":
                        return "" + min();
                    case "max":
                        return "" + max();
                    case "cpu_counterh":
                        return "" + counterhreg();
                    case "cpu_counterl":
                        return "" + counterlreg();
                    case "irq_ovf":
                        return m_iovf;
                    case "irq_capt":
                        return m_icapt;
                    case "irq_compa":
                        return m_icompa;
                    case "irq_compb":
                        return m_icompb;
                    case "irq_compc":
                        return m_icompc;
                    case "time":
                        // time uses the wanted seconds unless the property overrides them;
                        // realtime always formats the counted seconds.
                        return time(sec(), property);
                    case "realtime":
                        return time(realSec());
                    case "v_control":
                        return v_control();
                    case "v_enable":
                        return v_enable(property);
                    case "v_counter":
                        return "" + v_counter();
                    case "v_counterh":
                        // High and low byte of the counter text: 1000 gives 3 and 232.
                        return "" + (v_counter() >> 8);
                    case "v_counterl":
                        return "" + (v_counter() & 0xFF);
                    default:
                        String errInfo = "unknown timer value '" + what + "'";
                        form.printError(errInfo);
                        return "";
                }
            }
        }

        /// <summary>
        /// Returns the bits string of the current timer's prescaler entry whose value equals
        /// PrescalerValue, or "0" when the CPU has no timers, no entry matches, or that entry's
        /// bits are empty.
        /// </summary>
        private String v_control()
        {
            if (form.cpu.timerList.Count < 1)
            {
                return "0";
            }
            AVRTimer t = form.cpu.timerList[m_num];
            for (int z = 0; z < t.prescalerList.Count; z++)
            {
                if (t.prescalerList[z].value == PrescalerValue)
                {
                    String returnValue = t.prescalerList[z].bits;
                    if (returnValue.Length == 0)
                    {
                        returnValue = "0";
                    }
                    return returnValue;
                }
            }
            return "0";
        }

        /// <summary>
        /// Builds the overflow-interrupt enable expression from the timer number alone, e.g.
        /// "(1&lt;&lt;TOIE1)" for timer 1; "0" when the CPU has no timers.
        /// </summary>
        private String v_enable(String property)
        {
            if (form.cpu.timerList.Count < 1)
            {
                return "0";
            }
            AVRTimer t = form.cpu.timerList[m_num];
            return "(1<<TOIE" + m_num + ")";
        }

        /// <summary>
        /// Unlike CounterValue, this parses with no fallback, so non-numeric counter text throws.
        /// </summary>
        private long v_counter()
        {
            return Convert.ToInt64(tbx_counter.Text);
        }

        /// <summary>
        /// Only "counter" and "prescaler" are handled; other items are ignored. Both go through
        /// property setters whose control changes fire onRegisterChanged.
        /// </summary>
        public void setValue(String item, Object value)
        {
            switch (item)
            {
                case "counter":
                    CounterValue = Convert.ToInt32(value);
                    return;
                case "prescaler":
                    PrescalerValue = Convert.ToInt32(value);
                    return;
            }
        }

        /// <summary>
        /// 99 until num is set; it serves both as the index into timerList and as the num attribute
        /// in the XML lookups.
        /// </summary>
        private int m_num = 99;
        public int num
        {
            get
            {
                return m_num;
            }
            // Rebuilds prescalerValues and the combo items in the same order, so combo index i
            // maps to prescalerValues[i]; an out-of-range number only changes the caption.
            set
            {
                m_num = value;
                grp_frame.Text = "Timer " + m_num;
                if (m_num >= 0 && m_num < form.cpu.timerList.Count)
                {
                    AVRTimer t = form.cpu.timerList[m_num];
                    lbl_bits.Text = t.is16bit ? "16" : "8";
                    prescalerValues.Clear();
                    cmb_prescaler.Items.Clear();
                    for (int z = 0; z < t.prescalerList.Count; z++)
                    {
                        prescalerValues.Add(t.prescalerList[z].value);
                        cmb_prescaler.Items.Add(t.prescalerList[z].name);
                    }
                    // Recomputes in time mode so the prescaler and counter are refitted to the
                    // entered time using the new timer's prescalers.
                    onChanged(null, null, true);
                    MainForm.check_0_X(tbx_counter, t.is16bit ? 65535 : 255);
                }
            }
        }
        /// <summary>
        /// Any label text other than "16" counts as 8 bits.
        /// </summary>
        public int NumBits
        {
            get
            {
                try
                {
                    return lbl_bits.Text == "16" ? 16 : 8;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Non-numeric counter text reads as 0; writing updates the text box and so fires
        /// onRegisterChanged.
        /// </summary>
        public long CounterValue
        {
            get
            {
                try
                {
                    return Convert.ToInt64(tbx_counter.Text);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            set
            {
                tbx_counter.Text = "" + value;
            }
        }
        /// <summary>
        /// An index outside prescalerValues, such as the initial "disabled" item before num is set,
        /// reads as 0. The setter selects the first entry with that value and falls back to index 0
        /// when none matches.
        /// </summary>
        public int PrescalerValue
        {
            get
            {
                if (cmb_prescaler.SelectedIndex < 0)
                {
                    return 0;
                }
                if (cmb_prescaler.SelectedIndex >= prescalerValues.Count)
                {
                    return 0;
                }
                return prescalerValues[cmb_prescaler.SelectedIndex];
            }
            set
            {
                for (int z = 0; z < prescalerValues.Count; z++)
                {
                    if (prescalerValues[z] == value)
                    {
                        cmb_prescaler.SelectedIndex = z;
                        return;
                    }
                }
                cmb_prescaler.SelectedIndex = 0;
            }
        }
        private List<int> prescalerValues = new List<int>();

        private long ticks() {
            return ticks(null);
        }
        /// <summary>
        /// Wanted tick count. A non-empty property is taken directly as ticks; otherwise the time
        /// box is scaled by CurrentSpeed for its unit, so 1 ms at 16000000 Hz gives 16000. Any
        /// parse failure gives 0.
        /// </summary>
        private long ticks(String property)
        {
            try {
                long s = form.cpu.CurrentSpeed;
                double c = 0;
                String unit = "ticks";
                if (property != null && property.Length > 0) {
                    c = Convert.ToDouble(property);
                } else {
                    c = Convert.ToDouble(tbx_time.Text);
                    unit = Convert.ToString(cmb_unit.SelectedItem);
                }
                switch (unit) {
                    case "us":
                        c *= (double)s / 1000000;
                        break;
                    case "ms":
                        c *= (double)s / 1000;
                        break;
                    case "sec":
                        c *= (double)s;
                        break;
                }
                // Convert.ToInt64 rounds to the nearest whole tick, halves to even.
                return Convert.ToInt64(c);
            }
            catch (Exception) {
            }
            return 0;
        }
        /// <summary>
        /// Ticks counted from the start value to overflow: (maxCounter + 1 - counter) * prescaler.
        /// Example: 8-bit, counter 6, prescaler 64 gives 250 * 64 = 16000.
        /// </summary>
        private long realTicks()
        {
            long returnValue = 0;
            int maxCounter = NumBits == 16 ? 65535 : 255;
            int prescaler = PrescalerValue;
            long counter = CounterValue;
            returnValue = maxCounter - (counter - 1);
            returnValue *= prescaler;
            return returnValue;
        }
        /// <summary>
        /// Wanted ticks in microseconds; ms and sec divide down from it, so all three share the
        /// same tick rounding. 16000 ticks at 16 MHz is 1000 us.
        /// </summary>
        private double us()
        {
            return (double)ticks() * 1000000 / form.cpu.CurrentSpeed;
        }
        private double ms()
        {
            return us() / 1000;
        }
        private double sec()
        {
            return ms() / 1000;
        }
        /// <summary>
        /// Same conversion applied to the counted ticks.
        /// </summary>
        private double realUs()
        {
            return (double)realTicks() * 1000000 / form.cpu.CurrentSpeed;
        }
        private double realMs()
        {
            return realUs() / 1000;
        }
        private double realSec()
        {
            return realMs() / 1000;
        }
        /// <summary>
        /// Shortest period for this prescaler: starting at maxCounter leaves one count, so
        /// prescaler ticks; 64 at 16 MHz is about 4 us.
        /// </summary>
        private String min()
        {
            long returnValue = 0;
            int maxCounter = NumBits == 16 ? 65535 : 255;
            int prescaler = PrescalerValue;
            int counter = maxCounter;
            returnValue = maxCounter - (counter - 1);
            returnValue *= prescaler;
            return time((double)returnValue/form.cpu.CurrentSpeed);
        }
        /// <summary>
        /// Longest period: start 0 gives maxCounter + 1 counts; 8-bit with prescaler 64 at 16 MHz
        /// is 16384 ticks, about 1.024 ms.
        /// </summary>
        private String max()
        {
            long returnValue = 0;
            int maxCounter = NumBits == 16 ? 65535 : 255;
            int prescaler = PrescalerValue;
            int counter = 0;
            returnValue = maxCounter - (counter - 1);
            returnValue *= prescaler;
            return time((double)returnValue /form.cpu.CurrentSpeed);
        }
        /// <summary>
        /// cpu_counter holds one or two register names separated by a comma, e.g. "TCNT1H,TCNT1L".
        /// With two, the first is the high register; with one there is no high register.
        /// </summary>
        private String counterhreg()
        {
            String[] spl = GetString("cpu_counter").Split(',');
            if (spl.Length > 1)
            {
                return spl[0];
            }
            return "";
        }
        /// <summary>
        /// With one name that name is the low register, with two the second; other counts give an
        /// empty string.
        /// </summary>
        private String counterlreg()
        {
            String[] spl = GetString("cpu_counter").Split(',');
            if (spl.Length == 1)
            {
                return spl[0];
            }
            if (spl.Length == 2)
            {
                return spl[1];
            }
            return "";
        }

        private String time(double s)
        {
            return time(s, null);
        }
        /// <summary>
        /// A property "ticks=N" replaces s with N ticks in seconds, and any other non-empty
        /// property is read as seconds. The result is shown in sec when at least 1, else in ms when
        /// at least 1 ms, else in us; "ticks=16000" at 16 MHz gives "1 ms".
        /// </summary>
        private String time(double s, String property)
        {
            if (property != null && property.Length > 0)
            {
                if (property.StartsWith("ticks="))
                {
                    s = Convert.ToDouble(property.Substring(6));
                    s = s * 1000000 / form.cpu.CurrentSpeed;
                    s = s / 1000 / 1000;
                }
                else
                {
                    s = Convert.ToDouble(property);
                }
            }
            if (s >= 1) {
                return "" + s + " sec";
            } else
            {
                s *= 1000;
                if (s >= 1)
                {
                    return "" + s + " ms";
                } else
                {
                    s *= 1000;
                    return "" + s + " us";
                }
            }
        }

        public event EventHandler OnChanged;
        /// <summary>
        /// Guards onChanged against re-entry, since it writes controls whose change events call it
        /// again.
        /// </summary>
        private bool inChange = false;
        /// <summary>
        /// Percentage by which counted ticks fall short of wanted ticks; 100 until a pass
        /// completes.
        /// </summary>
        private double m_err = 100;
        /// <summary>
        /// Interrupt vector names for this timer, reloaded by loadCPU; empty when the CPU XML has
        /// none.
        /// </summary>
        private String m_iovf = "";
        private String m_icapt = "";
        private String m_icompa = "";
        private String m_icompb = "";
        private String m_icompc = "";

        /// <summary>
        /// Central recompute, with timeChanged choosing the direction. Any exception ends the pass
        /// quietly, keeping whatever control values were already written.
        /// </summary>
        public void onChanged(object sender, EventArgs e, bool timeChanged) {
            if (inChange) {
                return;
            }
            inChange = true;
            try
            {
                int maxCounter = NumBits == 16 ? 65535 : 255;
                MainForm.check_0_X(tbx_counter, maxCounter);
                // Reloaded on every pass so the names follow the CPU currently selected in the
                // owner.
                loadCPU(form.cpu.BaseCPU);
                long s = form.cpu.CurrentSpeed;
                long wanted = ticks();
                long real = realTicks();
                if (timeChanged)
                {
                    int p = 0;
                    // Picks the first prescaler, in list order, whose full range (maxCounter + 1)
                    // * prescaler exceeds the wanted ticks. With none, or with no wanted ticks,
                    // index 0 stays selected and the counter becomes 0. Example: 8-bit, 16000
                    // ticks and values 1, 8, 64 picks 64, since 256 * 8 = 2048 is too short.
                    cmb_prescaler.SelectedIndex = 0;
                    if (wanted > 0)
                    {
                        for (int i = 0; i < cmb_prescaler.Items.Count; i++)
                        {
                            if (wanted < (maxCounter + 1) * prescalerValues[i])
                            {
                                p = prescalerValues[i];
                                cmb_prescaler.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    if (p > 0)
                    {
                        // Walks start values i from maxCounter - 1 down to -1, where (maxCounter +
                        // 1 - i) * p is the count for start i, and writes i + 1 for the first i
                        // whose count exceeds wanted. Example: 8-bit, p 64, 16000 wanted first
                        // exceeds at i = 5, so the counter becomes 6, counting exactly 16000. i =
                        // -1 writes 0, the full range, which the prescaler choice makes exceed
                        // wanted.
                        int offset = 1;
                        for (int i = maxCounter - offset; i >= 0 -offset; i--)
                        {
                            double overflowTime = maxCounter - (i - 1);
                            // With a speed below 1 the test never succeeds and the counter is left
                            // as it was.
                            if (s < 1)
                            {
                                overflowTime = 0;
                            }
                            else
                            {
                                overflowTime = overflowTime / s;
                            }
                            if (overflowTime * p * s > wanted)
                            {
                                tbx_counter.Text = "" + (i + offset);
                                break;
                            }
                        }
                    }
                    else
                    {
                        tbx_counter.Text = "0";
                    }
                }
                else
                {
                    // Register mode shows the counted ticks in the selected unit, or 0 when the
                    // prescaler reads 0.
                    int prescaler = PrescalerValue;
                    if (prescaler < 1)
                    {
                        tbx_time.Text = "0";
                    }
                    else
                    {
                        switch ("" + cmb_unit.SelectedItem) {
                            case "ticks":
                                tbx_time.Text = "" + real;
                                break;
                            case "us":
                                tbx_time.Text = "" + realUs();
                                break;
                            case "ms":
                                tbx_time.Text = "" + realMs();
                                break;
                            case "sec":
                                tbx_time.Text = "" + realSec();
                               break;
                        }
                    }
                }
                // Recomputed after the edits above. In register mode the time box was just written
                // from real, so wanted differs only by rounding when read back. Example: 16000
                // wanted and 15360 counted gives 4.
                m_err = 100;
                wanted = ticks();
                real = realTicks();
                if (wanted == real)
                {
                    m_err = 0;
                }
                else
                {
                    m_err = 100 - ((double)real / (double)wanted) * 100;
                }
                // Raised only after all values and the error have been updated.
                if (OnChanged != null)
                {
                    OnChanged(sender, e);
                }
            } catch (Exception)
            {
            }
            // Reached even after a swallowed exception, so the guard never stays set.
            inChange = false;
        }
        /// <summary>
        /// Wired to the time box and unit list.
        /// </summary>
        private void onTimeChanged(object sender, EventArgs e) {
            onChanged(sender, e, true);
        }
        /// <summary>
        /// Wired to the prescaler list and counter box.
        /// </summary>
        private void onRegisterChanged(object sender, EventArgs e)
        {
            onChanged(sender, e, false);
        }

        /// <summary>
        /// This timer's XML attributes keyed "cpu_" plus the attribute name, e.g. cpu_counter;
        /// GetString checks them before its fixed names.
        /// </summary>
        Dictionary<String, String> cpuNames = new Dictionary<string, string>();
        /// <summary>
        /// Finds the CPU element by name and this timer's element by m_num; without a timer element
        /// the names and interrupt vectors stay empty.
        /// </summary>
        private void loadCPU(String cpuName)
        {
            cpuNames.Clear();
            m_iovf = "";
            m_icapt = "";
            m_icompa = "";
            m_icompb = "";
            m_icompc = "";
            System.Xml.XmlNode cpu = form.cpu.cpuConfig.SelectSingleNode("/cpus/cpu[@name='" + cpuName + "']");
            System.Xml.XmlNode timer = cpu.SelectSingleNode("timer/timer[@num='" + m_num + "']");
            if (timer != null)
            {
                foreach (System.Xml.XmlAttribute at in timer.Attributes)
                {
                    cpuNames["cpu_" + at.Name] = at.InnerText;
                }
                m_iovf = getAttr(cpu, "irqs/irq[@type='timer_overflow' and @num='" + m_num + "']/@name");
                m_icapt = getAttr(cpu, "irqs/irq[@type='timer_capture' and @num='" + m_num + "']/@name");
                m_icompa = getAttr(cpu, "irqs/irq[@type='timer_compare_a' and @num='" + m_num + "']/@name");
                m_icompb = getAttr(cpu, "irqs/irq[@type='timer_compare_b' and @num='" + m_num + "']/@name");
                m_icompc = getAttr(cpu, "irqs/irq[@type='timer_compare_c' and @num='" + m_num + "']/@name");
            }
        }
        /// <summary>
        /// Text of the first node matching the XPath, or empty when none matches.
        /// </summary>
        private String getAttr(System.Xml.XmlNode node, String select)
        {
            System.Xml.XmlNode t = node.SelectSingleNode(select);
            if (t != null)
            {
                return t.InnerText;
            }
            return "";
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out the controls. The time box and unit list fire onTimeChanged, and the prescaler
        /// list and counter box fire onRegisterChanged, on text changes and on leaving a box. The
        /// prescaler list starts with only "disabled", which the num setter replaces.
        /// </summary>
        private void InitializeComponent() {
            this.cmb_unit = new ComboBox();
            this.lbl_time = new Label();
            this.cmb_prescaler = new ComboBox();
            this.lbl_prescaler = new Label();
            this.lbl_counter = new Label();
            this.grp_frame = new GroupBox();
            this.lbl_bits = new Label();
            this.tbx_counter = new TextBox();
            this.tbx_time = new TextBox();
            this.grp_frame.SuspendLayout();
            this.SuspendLayout();
            //
            // cmb_unit
            //
            this.cmb_unit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_unit.FormattingEnabled = true;
            this.cmb_unit.Items.AddRange(new Object[] {
            "ticks",
            "us",
            "ms",
            "sec"});
            this.cmb_unit.Location = new System.Drawing.Point(93, 13);
            this.cmb_unit.MaxDropDownItems = 30;
            this.cmb_unit.Name = "cmb_unit";
            this.cmb_unit.Size = new System.Drawing.Size(50, 21);
            this.cmb_unit.TabIndex = 1;
            this.cmb_unit.SelectedIndexChanged += new System.EventHandler(this.onTimeChanged);
            this.cmb_unit.TextChanged += new System.EventHandler(this.onTimeChanged);
            //
            // lbl_time
            //
            this.lbl_time.AutoSize = true;
            this.lbl_time.Location = new System.Drawing.Point(6, 16);
            this.lbl_time.Name = "lbl_time";
            this.lbl_time.Size = new System.Drawing.Size(26, 13);
            this.lbl_time.TabIndex = 1;
            this.lbl_time.Text = "time";
            //
            // cmb_prescaler
            //
            this.cmb_prescaler.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_prescaler.FormattingEnabled = true;
            this.cmb_prescaler.Items.AddRange(new Object[] {
            "disabled"});
            this.cmb_prescaler.Location = new System.Drawing.Point(53, 40);
            this.cmb_prescaler.MaxDropDownItems = 30;
            this.cmb_prescaler.Name = "cmb_prescaler";
            this.cmb_prescaler.Size = new System.Drawing.Size(90, 21);
            this.cmb_prescaler.TabIndex = 2;
            this.cmb_prescaler.SelectedIndexChanged += new System.EventHandler(this.onRegisterChanged);
            //
            // lbl_prescaler
            //
            this.lbl_prescaler.AutoSize = true;
            this.lbl_prescaler.Location = new System.Drawing.Point(2, 43);
            this.lbl_prescaler.Name = "lbl_prescaler";
            this.lbl_prescaler.Size = new System.Drawing.Size(50, 13);
            this.lbl_prescaler.TabIndex = 1;
            this.lbl_prescaler.Text = "prescaler";
            //
            // lbl_counter
            //
            this.lbl_counter.AutoSize = true;
            this.lbl_counter.Location = new System.Drawing.Point(6, 70);
            this.lbl_counter.Name = "lbl_counter";
            this.lbl_counter.Size = new System.Drawing.Size(43, 13);
            this.lbl_counter.TabIndex = 1;
            this.lbl_counter.Text = "counter";
            //
            // grp_frame
            //
            this.grp_frame.Controls.Add(this.lbl_bits);
            this.grp_frame.Controls.Add(this.tbx_counter);
            this.grp_frame.Controls.Add(this.tbx_time);
            this.grp_frame.Controls.Add(this.cmb_unit);
            this.grp_frame.Controls.Add(this.cmb_prescaler);
            this.grp_frame.Controls.Add(this.lbl_time);
            this.grp_frame.Controls.Add(this.lbl_counter);
            this.grp_frame.Controls.Add(this.lbl_prescaler);
            this.grp_frame.Location = new System.Drawing.Point(3, 3);
            this.grp_frame.Name = "grp_frame";
            this.grp_frame.Size = new System.Drawing.Size(148, 96);
            this.grp_frame.TabIndex = 3;
            this.grp_frame.TabStop = false;
            this.grp_frame.Text = "Timer x";
            //
            // lbl_bits
            //
            this.lbl_bits.AutoSize = true;
            this.lbl_bits.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_bits.Location = new System.Drawing.Point(49, 71);
            this.lbl_bits.Name = "lbl_bits";
            this.lbl_bits.Size = new System.Drawing.Size(15, 12);
            this.lbl_bits.TabIndex = 8;
            this.lbl_bits.Text = "16";
            //
            // tbx_counter
            //
            this.tbx_counter.Location = new System.Drawing.Point(70, 67);
            this.tbx_counter.Name = "tbx_counter";
            this.tbx_counter.Size = new System.Drawing.Size(72, 20);
            this.tbx_counter.TabIndex = 3;
            this.tbx_counter.Leave += new System.EventHandler(this.onRegisterChanged);
            this.tbx_counter.TextChanged += new System.EventHandler(this.onRegisterChanged);
            //
            // tbx_time
            //
            this.tbx_time.Location = new System.Drawing.Point(34, 13);
            this.tbx_time.Name = "tbx_time";
            this.tbx_time.Size = new System.Drawing.Size(56, 20);
            this.tbx_time.TabIndex = 0;
            this.tbx_time.Leave += new System.EventHandler(this.onTimeChanged);
            this.tbx_time.TextChanged += new System.EventHandler(this.onTimeChanged);
            //
            // TimerControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grp_frame);
            this.Name = "TimerControl";
            this.Size = new System.Drawing.Size(154, 102);
            this.grp_frame.ResumeLayout(false);
            this.grp_frame.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
