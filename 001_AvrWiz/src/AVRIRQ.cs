/*
 * Holds one interrupt's description as read from the CPU configuration; the constructor copies its
 * arguments unchanged into public fields.
 */
namespace AvrWiz 
{
    public class AVRIRQ
    {
        public int num;
        public string name;
        public string desc;
        public string type;
        public string control;
        public string enable;
        public string enablebit;
        /// <summary>
        /// pcmsk, pcmskL and pcmskH come only from a three-part comma list; otherwise they stay "",
        /// 0 and 0.
        /// </summary>
        public string pcmsk;
        public int pcmskL;
        public int pcmskH;

        public AVRIRQ(int num, string name, string desc, string type, string control, string enable, string enablebit, string pcmsk, int pcmskL, int pcmskH)
        {
            this.name = name;
            this.desc = desc;
            this.type = type;
            this.num = num;
            this.control = control;
            this.enable = enable;
            this.enablebit = enablebit;
            this.pcmsk = pcmsk;
            this.pcmskL = pcmskL;
            this.pcmskH = pcmskH;
        }
    }
}
