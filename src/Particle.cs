/*
 * Stores a particle's direction, integer position, tick count and colour, with lowColour derived
 * in Initialise.
 */
namespace Game {
	class Particle {
		public byte dir;
		public short colour;
		public short lowColour;
		public int x;
		public int y;
		public int ticks;

		public Particle(byte dir, int x, int y, int ticks, short colour) {
			Initialise(dir, x, y, ticks, colour);
		}

		public void Initialise(byte dir, int x, int y, int ticks, short colour) {
			this.dir = dir;
			this.x = x;
			this.y = y;
			this.ticks = ticks;
			this.colour = colour;

			// Colours above 7 lose 8, so 12 gives 4; others stay unchanged.
			if (this.colour > 7) {
				lowColour = (short)(this.colour - 8);
			} else {
				lowColour = this.colour;
			}
		}
	}
}
