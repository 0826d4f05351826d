namespace Game
{
    /// <summary>
    /// Values of Entity.subType; a planet's subtype picks its colouring (see Constant.STAR_*).
    /// </summary>
    static class EntitySubtype
    {
        public const byte None = 0;
    }
}
