/*
 * Describes one face of a 3D map by node indexes and a texture index; a wall uses two nodes, while
 * a single-node face marks nodeIndexB with -1.
 */
namespace Game
{
    class Face3D
    {
        public int nodeIndexA;
        public int nodeIndexB;
        public int textureIndex;

        /**
             * Single-node face.
             */
        public Face3D(int nodeIndex, int textureIndex)
        {
            nodeIndexA = nodeIndex;
            // -1 separates single-node faces from walls, which store a real second index.
            nodeIndexB = -1;

            this.textureIndex = textureIndex;
        }

        /**
             * Full wall face.
             */
        public Face3D(int nodeIndexA, int nodeIndexB, int textureIndex)
        {
            this.nodeIndexA = nodeIndexA;
            this.nodeIndexB = nodeIndexB;

            this.textureIndex = textureIndex;
        }
    }
}
