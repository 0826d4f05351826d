namespace Game
{
    /// <summary>
    /// Crew species codes, as LanguageUtil.GetCrewName names them (1 catto, 2 beeboop, 3 vectron,
    /// 4 lintorian, 5 and 6 grog, 7 doggo). Stations recruit the three morphs.
    /// </summary>
    static class Species
    {
        public const byte CAT_MORPH = 1;
        public const byte RAT_MORPH = 3;
        public const byte DOG_MORPH = 7;
    }
}
