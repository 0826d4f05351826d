namespace Game
{
    /// <summary>
    /// Colour codes by brightness, and a code's bright and inverted forms. Codes 8 to 15 are the
    /// bright versions of codes 0 to 7, so inverting a code takes it from 15.
    /// </summary>
    static class Colour
    {
        public const short brightWhite = 15;
        public const short brightGrey = 7;
        public const short grey = 8;

        public static short Brighten(short colour)
        {
            return (short)(colour | 8);
        }

        public static short Invert(short colour)
        {
            return (short)(15 - colour);
        }
    }
}
