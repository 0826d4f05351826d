namespace Game
{
    /// <summary>
    /// Values of Entity.type, the kind of body in a system. Types 1 to 4 carry a tile map (named
    /// here by map size: midget 64 by 32, dwarf two sides of 64 by 32, small town 128 by 64, big
    /// town two sides of 128 by 64); the ground a tytopop's gas turns grass, trees, roads and
    /// conduits into is rock on dwarfs (Ship) and soil on big towns (CargoBay).
    /// </summary>
    static class EntityType
    {
        public const byte MIDGET = 1;
        public const byte DWARF = 2;
        public const byte BIGTOWN = 3;
        public const byte SMALLTOWN = 4;

        public const byte Ship = DWARF;
        public const byte CargoBay = BIGTOWN;
        public const byte Planet = BIGTOWN;
    }
}
