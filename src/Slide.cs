/*
 * Describes a slide: a wipe colour, three text lines with a text position, optional puppets that
 * carry images, and a display duration. Each constructor fills defaults and calls Initialise,
 * which also records each line's length. Overloads without text pass empty strings and position
 * 0,0. Overloads taking a bare image wrap it in a single SlidePuppet at 0,0 with no velocity.
 * Those without any image pass a null puppet array.
 */
namespace Game
{
    class Slide
    {
        public short displayFor;
        public short wipeColour;

        public int textX;
        public int textY;
        public int textLength;
        public int topLineLength;
        public int middleLineLength;
        public int bottomLineLength;

        public SlidePuppet[] slidePuppets;

        public string topLine;
        public string middleLine;
        public string bottomLine;

        /// <summary>
        /// Blank slide: wipe colour 0, empty text and no puppets, shown for displayFor.
        /// </summary>
        public Slide(short displayFor)
        {
            Initialise(0, "", "", "", 0, 0, null, displayFor);
        }

        public Slide(short wipeColour, short displayFor)
        {
            Initialise(wipeColour, "", "", "", 0, 0, null, displayFor);
        }

        public Slide(short wipeColour,
                     short[,] image,
                     short displayFor)
        {
            // The image becomes a stationary puppet at the origin.
            Initialise(wipeColour, "", "", "", 0, 0, new[] {new SlidePuppet(image, 0, 0, 0f, 0f)}, displayFor);
        }

        public Slide(short wipeColour,
                     string topLine, string middleLine, string bottomLine, int textX, int textY,
                     short displayFor)
        {
            Initialise(wipeColour, topLine, middleLine, bottomLine, textX, textY, null, displayFor);
        }

        public Slide(short wipeColour,
                     string topLine, string middleLine, string bottomLine, int textX, int textY,
                     short[,] image,
                     short displayFor)
        {
            Initialise(wipeColour, topLine, middleLine, bottomLine, textX, textY, new[] {new SlidePuppet(image, 0, 0, 0f, 0f)}, displayFor);
        }

        public Slide(short wipeColour,
                     string topLine, string middleLine, string bottomLine, int textX, int textY,
                     SlidePuppet slidePuppet,
                     short displayFor)
        {
            Initialise(wipeColour, topLine, middleLine, bottomLine, textX, textY, new[] {slidePuppet}, displayFor);
        }

        public Slide(short wipeColour,
                     string topLine, string middleLine, string bottomLine, int textX, int textY,
                     SlidePuppet[] slidePuppets,
                     short displayFor)
        {
            Initialise(wipeColour, topLine, middleLine, bottomLine, textX, textY, slidePuppets, displayFor);
        }

        /// <summary>
        /// Line lengths are read from the strings, so a null line throws NullReferenceException;
        /// the constructors without text pass empty strings, giving lengths of 0.
        /// </summary>
        public void Initialise(short wipeColour,
                               string topLine, string middleLine, string bottomLine, int textX, int textY,
                               SlidePuppet[] slidePuppets,
                               short displayFor)
        {
            this.wipeColour       = wipeColour;
            this.topLine          = topLine;
            this.middleLine       = middleLine;
            this.bottomLine       = bottomLine;
            // Lengths are captured once here, so reassigning a line field afterwards does not
            // update them; for example "HELLO" stores 5.
            this.topLineLength    = topLine.Length;
            this.middleLineLength = middleLine.Length;
            this.bottomLineLength = bottomLine.Length;
            this.textX            = textX;
            this.textY            = textY;
            // Null when the slide was built without an image or puppet.
            this.slidePuppets     = slidePuppets;
            this.displayFor       = displayFor;
        }
    }
}
