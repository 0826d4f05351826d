/*
 * Immutable integer point with component-wise addition and multiplication, plus scaling by an int;
 * every operator returns a new value and leaves its operands untouched.
 */
namespace Game
{
    public readonly struct Coordinates2D
    {
        public Coordinates2D(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }

        public int Y { get; }


        public static Coordinates2D operator +(Coordinates2D a, Coordinates2D b)
        {
            return new Coordinates2D(a.X + b.X, a.Y + b.Y);
        }

        /// <summary>
        /// Multiplies component by component rather than forming a dot product, so (2,3)*(4,5)
        /// gives (8,15).
        /// </summary>
        public static Coordinates2D operator *(Coordinates2D a, Coordinates2D b)
        {
            return new Coordinates2D(a.X * b.X, a.Y * b.Y);
        }

        public static Coordinates2D operator *(Coordinates2D a, int b)
        {
            return new Coordinates2D(a.X * b, a.Y * b);
        }

        public override string ToString()
        {
            return "2D(" + X + ", " + Y + ")";
        }
    }
}
