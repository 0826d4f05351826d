namespace Game
{
    /// <summary>
    /// Crew position codes, as LanguageUtil.GetCrewName names them: ranks 1 commander, 3
    /// lieutenant, 4 crewman, 5 ensign; roles 6 passenger, 7 engineer, 8 doctor, 9 waster; 11
    /// pirate. Each recruitable position is the code of the name it is given.
    /// </summary>
    static class Position
    {
        public const byte COMMANDER = 1;
        public const byte PILOT = 3;
        public const byte GUNNER = 4;
        public const byte SOLDIER = 5;
        public const byte TRADER = 6;
        public const byte MECHANIC = 7;
        public const byte MEDIC = 8;
        public const byte PREACHER = 9;
        public const byte MARAUDER = 11;
    }
}
