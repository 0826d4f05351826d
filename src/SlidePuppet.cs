/*
 * Image placed on a slide with a float position, a velocity and a vibrate flag. The public
 * constructors default velocity to zero and vibrate to false when those are omitted, and all of
 * them go through the private Initialise.
 */
namespace Game
{
    class SlidePuppet
    {
        public bool vibrate;
        public short[,] image;

        public float x;
        public float y;
        public float vx;
        public float vy;

        public SlidePuppet(short[,] image, int x, int y)
        {
            Initialise(image, x, y, 0f, 0f, false);
        }

        public SlidePuppet(short[,] image, int x, int y, float vx, float vy)
        {
            Initialise(image, x, y, vx, vy, false);
        }

        public SlidePuppet(short[,] image, int x, int y, float vx, float vy, bool vibrate)
        {
            Initialise(image, x, y, vx, vy, vibrate);
        }

        private void Initialise(short[,] image, int x, int y, float vx, float vy, bool vibrate)
        {
            this.image   = image;
            // The integer start position becomes float so velocity can move the puppet by
            // fractional amounts.
            this.x       = x;
            this.y       = y;
            this.vx      = vx;
            this.vy      = vy;
            this.vibrate = vibrate;
        }
    }
}
