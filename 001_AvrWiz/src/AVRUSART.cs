/*
 * Holds the register and bit names for one USART as strings copied unchanged from the CPU
 * configuration; the constructor only assigns its arguments to the matching fields.
 */
namespace AvrWiz 
{
    public class AVRUSART
    {
        public int num;
        /// <summary>
        /// ubrr is the full configured text, and ubrrH and ubrrL are its comma-separated first and
        /// second parts; all three are empty when the configuration gives no ubrr.
        /// </summary>
        public string ubrr;
        public string ubrrL;
        public string ubrrH;
        public string udr;
        /// <summary>
        /// u2x and ursel hold empty strings when the configuration omits them.
        /// </summary>
        public string u2x;
        public string udre;
        public string ucsra, ucsrb, ucsrc, ursel;
        public string rxen, txen, rxb8, txb8, rxc, ucsz0, ucsz1, ucsz2, upm0, upm1, usbs, rxcie, txcie, fe, dor, pe;

        public AVRUSART(int num, string ubrr, string ubrrL, string ubrrH, string udr, string u2x, string udre, string ucsra, string ucsrb, string ucsrc, string ursel, string rxen, string txen, string rxb8, string txb8, string rxc, string ucsz0, string ucsz1, string ucsz2, string upm0, string upm1, string usbs, string rxcie, string txcie, string fe, string dor, string pe)
        {
            this.num = num;
            this.ubrr = ubrr;
            this.ubrrL = ubrrL;
            this.ubrrH = ubrrH;
            this.udr = udr;
            this.u2x = u2x;
            this.udre = udre;
            this.ucsra = ucsra;
            this.ucsrb = ucsrb;
            this.ucsrc = ucsrc;
            this.ursel = ursel;
            this.rxen = rxen;
            this.txen = txen;
            this.rxb8 = rxb8;
            this.txb8 = txb8;
            this.rxc = rxc;
            this.ucsz0 = ucsz0;
            this.ucsz1 = ucsz1;
            this.ucsz2 = ucsz2;
            this.upm0 = upm0;
            this.upm1 = upm1;
            this.usbs = usbs;
            this.rxcie = rxcie;
            this.txcie = txcie;
            this.fe = fe;
            this.dor = dor;
            this.pe = pe;
        }
    }
}
