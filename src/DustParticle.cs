/*
 * Stores one dust particle's float position, velocity, tick count and colour, all set through
 * Initialise.
 */
namespace Game {
	class DustParticle {
		public short colour;
		public int ticks;
		public float x;
		public float y;
		public float vx;
		public float vy;

		public DustParticle(int x, int y, float vx, float vy, int ticks, short colour) {
			Initialise(x, y, vx, vy, ticks, colour);
		}

		/// <summary>
		/// The constructor calls this too; the integer start coordinates become floats.
		/// </summary>
		public void Initialise(int x, int y, float vx, float vy, int ticks, short colour) {
			this.x = x;
			this.y = y;
			this.vx = vx;
			this.vy = vy;
			this.ticks = ticks;
			this.colour = colour;
		}
	}
}
