/*
 * Integer-positioned particle with a direction, tick count and colour. Initialise, also usable to
 * reset an instance, derives lowColour from colour.
 */
namespace Game
{
    class ShipParticle
    {
        public byte  dir;
        public short colour;
        public short lowColour;

        public int x;
        public int y;
        public int ticks;

        public ShipParticle(byte dir, int x, int y, int ticks, short colour)
        {
            Initialise(dir, x, y, ticks, colour);
        }

        public void Initialise(byte dir, int x, int y, int ticks, short colour)
        {
            this.dir    = dir;
            this.x      = x;
            this.y      = y;
            this.ticks  = ticks;
            this.colour = colour;

            // Colours above 7 are folded down by 8, so 12 becomes 4 and 5 stays 5; a value of 16
            // or more stays above 7 after folding.
            if (this.colour > 7)
                lowColour = (short) (this.colour - 8);
            else
                lowColour = this.colour;
        }
    }
}
