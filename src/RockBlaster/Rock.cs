namespace Game.RockBlaster
{
    /// <summary>
    /// A drifting rock. Its position is fractional so slow speeds still move it; a rock with no
    /// health left is an empty slot.
    /// </summary>
    class Rock
    {
        public float x;
        public float y;
        public float vx;
        public float vy;
        public int   health;

        public Rock(int x, int y, float vx, float vy, int health)
        {
            Initialise(x, y, vx, vy, health);
        }

        /// <summary>
        /// Reuses this slot for a new rock.
        /// </summary>
        public void Initialise(int x, int y, float vx, float vy, int health)
        {
            this.x      = x;
            this.y      = y;
            this.vx     = vx;
            this.vy     = vy;
            this.health = health;
        }
    }
}
