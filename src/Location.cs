namespace Game
{
    /// <summary>
    /// Values of GameState.location: the map the ship is on, from the whole cosmos down to one
    /// body's surface.
    /// </summary>
    static class Location
    {
        public const byte Cosmos = 0;
        public const byte System = 1;
        public const byte Body = 2;
    }
}
