namespace Game
{
    /// <summary>
    /// Values of Entity.type, the kind of body in a system. Types 1 to 4 carry a tile map (named
    /// here by map size: midget 64 by 32, dwarf 128 by 32 a side, small town 128 by 64, big town
    /// 256 by 64 a side); the ground refilled under removed air is rock on dwarfs (Ship) and soil
    /// on big towns (CargoBay).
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
