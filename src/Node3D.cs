/*
 * Map vertex with a world position and tile coordinates set at construction; horizontalScale,
 * distance and angleToNode are not set by the constructor and stay zero until assigned.
 */
namespace Game
{
    class Node3D
    {
        public double x;
        public double y;
        public double z;
        public double horizontalScale;
        public double distance;
        public double angleToNode;
        public int    tileX;
        public int    tileZ;

        public Node3D(double x, double y, double z, int tileX, int tileZ)
        {
            this.x     = x;
            this.y     = y;
            this.z     = z;
            this.tileX = tileX;
            this.tileZ = tileZ;
        }
    }
}
