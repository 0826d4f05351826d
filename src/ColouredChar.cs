/*
 * Holds one character cell: its glyph plus a front and a back colour value.
 */
namespace Game
{
    public struct ColouredChar
    {
        public char Character;
        public short FrontColour;
        public short BackColour;
    }
}
