namespace Game
{
    /// <summary>
    /// Values of System.type, keyed like the language's centre names. Binary, Brown and
    /// BlackDwarf are the three types without starlight (the beeboop home's black dwarf binary,
    /// the lintorian home's brown dwarf, and the black dwarf); Standard is a yellow main sequence
    /// star.
    /// </summary>
    static class SystemType
    {
        public const byte BlackDwarf = Constant.SYSTEM_DARK;
        public const byte Brown = Constant.SYSTEM_LINTORIAN;
        public const byte Binary = Constant.SYSTEM_BEEBOOP;
        public const byte Standard = 12;
    }
}
