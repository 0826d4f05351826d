namespace Game
{
    /// <summary>
    /// A figure in a 3D room. It stands on a tile and walks between tiles through real
    /// coordinates, eight real units to a tile, which start on its tile.
    /// </summary>
    class Entity3D
    {
        public byte  type;
        public short tileX;
        public short tileZ;
        public int   realX;
        public int   realZ;

        /// <summary>
        /// Index of the billboard node drawn for this figure, set when the room geometry is built.
        /// </summary>
        public int   node;

        public Entity3D(short tileX, short tileZ, byte type)
        {
            this.tileX = tileX;
            this.tileZ = tileZ;
            this.type  = type;

            realX = tileX * 8;
            realZ = tileZ * 8;
        }
    }
}
