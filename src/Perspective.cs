namespace Game
{
    /// <summary>
    /// Values of GameState.perspective: the room the player looks from. Overview shows the map of
    /// the current location; the station is entered by docking on a body, the bridge by zooming
    /// into a vessel or creature in a system.
    /// </summary>
    static class Perspective
    {
        public const byte Overview = 0;
        public const byte Engineering = 1;
        public const byte CargoBay = 2;
        public const byte Readyroom = 3;
        public const byte Bridge = 4;
        public const byte Station = 5;
        public const byte Quarters = 6;
    }
}
