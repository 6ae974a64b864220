/*
 * Holds a port's name and its lowest and highest bit numbers, as read from configuration.
 */
namespace AvrWiz 
{
    public class AVRPort
    {
        public string name;
        public int minBit;
        public int maxBit;

        public AVRPort(string name, int minBit, int maxBit)
        {
            this.name = name;
            this.minBit = minBit;
            this.maxBit = maxBit;
        }
    }
}
