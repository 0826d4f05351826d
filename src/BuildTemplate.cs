namespace Game
{
    /// <summary>
    /// A tile that can be built or a part that can be repaired, with the resources it costs as
    /// rows of tile and amount.
    /// </summary>
    class BuildTemplate
    {
        public byte    tile;
        public byte[,] resources;

        public BuildTemplate(byte tile, byte[,] resources)
        {
            this.tile      = tile;
            this.resources = resources;
        }
    }
}
