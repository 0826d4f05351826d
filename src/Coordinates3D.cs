/*
 * Immutable pair of doubles named X and Z, a position on the horizontal plane with no Y component;
 * operators add, multiply per component, or scale by an int or a double, each returning a new
 * value.
 */
namespace Game
{
    public readonly struct Coordinates3D
    {
        public Coordinates3D(double x, double z)
        {
            X = x;
            Z = z;
        }

        public double X { get; }

        public double Z { get; }


        public static Coordinates3D operator +(Coordinates3D a, Coordinates3D b)
        {
            return new Coordinates3D(a.X + b.X, a.Z + b.Z);
        }

        /// <summary>
        /// Component-wise product, so (1.5,2)*(2,3) gives (3,6).
        /// </summary>
        public static Coordinates3D operator *(Coordinates3D a, Coordinates3D b)
        {
            return new Coordinates3D(a.X * b.X, a.Z * b.Z);
        }

        public static Coordinates3D operator *(Coordinates3D a, int b)
        {
            return new Coordinates3D(a.X * b, a.Z * b);
        }

        public static Coordinates3D operator *(Coordinates3D a, double b)
        {
            return new Coordinates3D(a.X * b, a.Z * b);
        }

        /// <summary>
        /// Prints only X and Z, for example 3D(1.5, 2).
        /// </summary>
        public override string ToString()
        {
            return "3D(" + X + ", " + Z + ")";
        }
    }
}
