namespace Game.RockBlaster
{
    /// <summary>
    /// A shot moving one cell per step in the ship's direction (0 up, 1 right, 2 down, 3 left)
    /// until its ticks run out.
    /// </summary>
    class Bullet
    {
        public byte dir;
        public int  x;
        public int  y;
        public int  ticks;

        public Bullet(byte dir, int x, int y)
        {
            Initialise(dir, x, y);
        }

        /// <summary>
        /// Reuses this slot for a new shot. Sideways shots live longer, as the play area is about
        /// twice as wide as it is tall.
        /// </summary>
        public void Initialise(byte dir, int x, int y)
        {
            this.dir = dir;
            this.x   = x;
            this.y   = y;

            ticks = dir == 1 || dir == 3
                ? RockBlasterConstant.ROCK_BLASTER_BULLET_HORIZONTAL_TICKS
                : RockBlasterConstant.ROCK_BLASTER_BULLET_VERTICAL_TICKS;
        }
    }
}
