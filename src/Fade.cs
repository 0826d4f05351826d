/*
 * Describes a screen fade: a direction flag and a display duration, both set once by the
 * constructor.
 */
namespace Game
{
    class Fade
    {
        public bool  fadeDirection;
        public short displayFor;

        public Fade(bool fadeDirection, short displayFor)
        {
            this.fadeDirection = fadeDirection;
            this.displayFor    = displayFor;
        }
    }
}
