/*
 * Describes one timer from the CPU configuration: its register names and an ordered list of
 * prescaler options, each pairing a divider value with the bits that select it.
 */
using System.Collections.Generic;

namespace AvrWiz 
{
    public class AVRTimer
    {
        public int num;
        public string control;
        public string counter;
        public string counterL;
        public string counterH;
        public string enable;

        public List<Prescaler> prescalerList = new List<Prescaler>();

        public AVRTimer(int num, string control, string counter, string counterL, string counterH, string enable)
        {
            this.num = num;
            this.control = control;
            this.counter = counter;
            this.counterL = counterL;
            this.counterH = counterH;
            this.enable = enable;
        }

        /// <summary>
        /// True when a high counter register name was configured, which loadTimer sets only from a
        /// counter attribute with at least two parts.
        /// </summary>
        public bool is16bit
        {
            get { return counterH.Length > 0; }
        }

        public void addPrescaler(string pname, int pvalue, string pbits)
        {
            prescalerList.Add(new Prescaler(pname, pvalue, pbits));
        }

        /// <summary>
        /// Returns the bits of the first prescaler whose value equals p, or an empty string when
        /// none matches.
        /// </summary>
        public string getPrescalerBits(int p)
        {
            for (int i=0; i<prescalerList.Count; i++)
                if ( prescalerList[i].value == p)
                    return prescalerList[i].bits;
            return "";
        }

        public class Prescaler
        {
            public string name;
            public int value;
            public string bits;

            public Prescaler(string name, int value, string bits)
            {
                this.name = name;
                this.value = value;
                this.bits = bits;
            }
        }

    }
}
