namespace Game
{
    /// <summary>
    /// The position of an air tile that changes over time, as system, entity and tile indices. A
    /// SystemIndex of -1 marks a free slot.
    /// </summary>
    struct ActiveTile
    {
        public int SystemIndex { get; }
        public int EntityIndex { get; }
        public int X { get; }
        public int Z { get; }

        public ActiveTile(int systemIndex, int entityIndex, int x, int z)
        {
            SystemIndex = systemIndex;
            EntityIndex = entityIndex;
            X           = x;
            Z           = z;
        }
    }
}
