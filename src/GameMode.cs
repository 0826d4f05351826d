namespace Game
{
    /// <summary>
    /// Values of ProgramState.mode, which picks the processor and renderer that run each tick.
    /// Saving passes through Load before going back to Menu or Game.
    /// </summary>
    static class GameMode
    {
        public const byte Splash = 0;
        public const byte Load = 1;
        public const byte Intro = 2;
        public const byte Close = 3;
        public const byte Menu = 4;
        public const byte Game = 5;
        public const byte Cutscene = 6;
    }
}
