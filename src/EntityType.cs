namespace Game
{
    /// <summary>
    /// Values of Entity.type for the bodies that carry a tile map: rocks 64 by 32, a moon two
    /// sides of 64 by 32, a gas giant 128 by 64 and a planet two sides of 128 by 64. The ground a
    /// tytopop's gas turns grass, trees, roads and conduits into is rock on moons and soil on
    /// planets.
    /// </summary>
    static class EntityType
    {
        public const byte Rocks = 1;
        public const byte Moon = 2;
        public const byte Planet = 3;
        public const byte GasGiant = 4;
    }
}
