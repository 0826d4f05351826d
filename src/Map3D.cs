/*
 * Fixed-capacity store of nodes and faces for a 3D map, with flags for drawing the ceiling and
 * floor. The arrays are sized once from maxNodes and maxFaces. AddNode and AddFace fill them in
 * order, and lastNode and lastFace count the slots used.
 */
namespace Game
{
    class Map3D
    {
        public bool drawCeiling;
        public bool drawFloor;
        public int  maxNodes;
        public int  maxFaces;
        public int  lastNode;
        public int  lastFace;

        public Node3D[] nodes;
        public Face3D[] faces;

        public Map3D(int maxNodes, int maxFaces, bool drawCeiling, bool drawFloor)
        {
            this.maxNodes    = maxNodes;
            this.maxFaces    = maxFaces;
            this.drawCeiling = drawCeiling;
            this.drawFloor   = drawFloor;

            nodes = new Node3D[this.maxNodes];
            faces = new Face3D[this.maxFaces];
        }

        public void AddNode(double x, double z)
        {
            // The two-coordinate overloads place the node at y = 0; this one also uses tile 0,0.
            AddNode(x, 0, z, 0, 0);
        }

        public void AddNode(double x, double z, int tileX, int tileZ)
        {
            AddNode(x, 0, z, tileX, tileZ);
        }

        public void AddNode(double x, double y, double z, int tileX, int tileZ)
        {
            // There is no capacity check, so adding when lastNode equals maxNodes throws
            // IndexOutOfRangeException from the array.
            nodes[lastNode] = new Node3D(x, y, z, tileX, tileZ);
            lastNode++;
        }

        public void AddFace(int nodeA, int nodeB, int textureId)
        {
            faces[lastFace] = new Face3D(nodeA, nodeB, textureId);
            lastFace++;
        }

        /// <summary>
        /// Single-node face; Face3D stores -1 as its second node index.
        /// </summary>
        public void AddFace(int node, int textureId)
        {
            faces[lastFace] = new Face3D(node, textureId);
            lastFace++;
        }
    }
}
