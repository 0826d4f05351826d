/*
 * Mutable particle with a float position and velocity, a tick count and a type. The constructor
 * delegates to Initialise, which is public so an existing particle can be reset in place.
 */
namespace Game
{
    class GravityParticle
    {
        public short type;
        public int   ticks;

        public float x;
        public float y;
        public float vx;
        public float vy;

        public GravityParticle(int x, int y, float vx, float vy, int ticks, short type)
        {
            Initialise(x, y, vx, vy, ticks, type);
        }

        public void Initialise(int x, int y, float vx, float vy, int ticks, short type)
        {
            // Integer start coordinates are widened to float so velocity can move the particle by
            // fractional amounts.
            this.x     = x;
            this.y     = y;
            this.vx    = vx;
            this.vy    = vy;
            this.ticks = ticks;
            this.type  = type;
        }
    }
}
