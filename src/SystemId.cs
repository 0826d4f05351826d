namespace Game
{
    /// <summary>
    /// Indexes into GameState.systems with a fixed meaning. The home system is generated first.
    /// </summary>
    static class SystemId
    {
        public const int POOKA = 0;
    }
}
