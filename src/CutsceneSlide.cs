/*
 * Holds one cutscene frame: a mode byte, three text lines, up to three images and how long it
 * shows. Every constructor funnels into Initialise. Those taking images then set the matching
 * hasImage flags from whether each image is non-null. The text-only constructor leaves all three
 * flags false.
 */
namespace Game
{
    class CutsceneSlide
    {
        /// <summary>
        /// Only constructors set these flags, so a later Initialise call that swaps images leaves
        /// them unchanged and they can then disagree with the image fields.
        /// </summary>
        public bool   hasImage1;
        public bool   hasImage2;
        public bool   hasImage3;
        public byte   mode;
        public short  displayFor;
        public short[,] image1;
        public short[,] image2;
        public short[,] image3;
        public string topLine;
        public string middleLine;
        public string bottomLine;

        public CutsceneSlide(byte mode,
                             string topLine, string middleLine, string bottomLine,
                             short displayFor)
        {
            // Text-only slide: all images are null, so the hasImage flags keep their default
            // false.
            Initialise(mode, topLine, middleLine, bottomLine, null, null, null, displayFor);
        }

        public CutsceneSlide(byte mode,
                             string topLine, string middleLine, string bottomLine,
                             short[,] image1,
                             short displayFor)
        {
            Initialise(mode, topLine, middleLine, bottomLine, image1, null, null, displayFor);

            // A null image passed here still gives hasImage1 false, so the flag reflects the value
            // given rather than which overload was used.
            hasImage1 = image1 != null;
        }

        public CutsceneSlide(byte mode,
                             string topLine, string middleLine, string bottomLine,
                             short[,] image1, short[,] image2,
                             short displayFor)
        {
            Initialise(mode, topLine, middleLine, bottomLine, image1, image2, null, displayFor);

            hasImage1 = image1 != null;
            hasImage2 = image2 != null;
        }

        public CutsceneSlide(byte mode,
                             string topLine, string middleLine, string bottomLine,
                             short[,] image1, short[,] image2, short[,] image3,
                             short displayFor)
        {
            Initialise(mode, topLine, middleLine, bottomLine, image1, image2, image3, displayFor);

            hasImage1 = image1 != null;
            hasImage2 = image2 != null;
            hasImage3 = image3 != null;
        }

        /// <summary>
        /// Public, so an existing slide can be reused; it assigns every field except the three
        /// hasImage flags.
        /// </summary>
        public void Initialise(byte mode,
                               string topLine, string middleLine, string bottomLine,
                               short[,] image1, short[,] image2, short[,] image3,
                               short displayFor)
        {
            this.mode       = mode;
            this.topLine    = topLine;
            this.middleLine = middleLine;
            this.bottomLine = bottomLine;
            this.image1     = image1;
            this.image2     = image2;
            this.image3     = image3;
            this.displayFor = displayFor;
        }
    }
}
