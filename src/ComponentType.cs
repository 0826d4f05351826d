namespace Game
{
    /// <summary>
    /// Indexes into GameState.shipComponents, in the order engineering lists them for repair; a
    /// true entry means the component is damaged.
    /// </summary>
    static class ComponentType
    {
        public const byte COSMOS_DRIVE = 0;
        public const byte SYSTEM_DRIVE = 1;
        public const byte COMMUNICATIONS = 2;
        public const byte TELEPOPPER = 3;
    }
}
