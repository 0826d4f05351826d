/*
 * Holds one playing card's code, whether it is face up or sideways, and its current and target
 * screen positions.
 */
namespace Game.Spacejack
{
    class Card
    {
        // Attributes
        public bool shown;
        public bool sideways;
        /// <summary>
        /// Card code 0 to 51 as defined in MiniGameConstant.
        /// </summary>
        public byte face;
        public int x;
        public int y;
        /// <summary>
        /// Target position the card moves toward from x and y.
        /// </summary>
        public int destinationX;
        public int destinationY;

        // Constructor
        public Card(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            Initialise(face, shown, x, y, destinationX, destinationY, sideways);
        }

        /// <summary>
        /// Overwrites every field, so an existing card object can be reused for a new deal.
        /// </summary>
        public void Initialise(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            this.face = face;
            this.shown = shown;
            this.x = x;
            this.y = y;
            this.destinationX = destinationX;
            this.destinationY = destinationY;
            this.sideways = sideways;
        }
    }
}
