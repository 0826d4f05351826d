namespace Game
{
    /// <summary>
    /// Crew position codes, as LanguageUtil.GetCrewName names them: ranks 1 commander, 3
    /// lieutenant, 4 crewman, 5 ensign; roles 6 passenger, 7 engineer, 8 doctor, 9 waster; 11
    /// pirate.
    /// </summary>
    static class Position
    {
        public const byte COMMANDER = 1;
        public const byte LIEUTENANT = 3;
        public const byte CREWMAN = 4;
        public const byte ENSIGN = 5;
        public const byte PASSENGER = 6;
        public const byte ENGINEER = 7;
        public const byte DOCTOR = 8;
        public const byte WASTER = 9;
        public const byte PIRATE = 11;
    }
}
