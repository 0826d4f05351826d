namespace Game
{
    /// <summary>
    /// Action ids passed to ActionUtil.CanPerform by renderers to decide whether a hint is shown;
    /// each is the id its processor checks (Constant.ACTION_*).
    /// </summary>
    static class ControlId
    {
        public const byte DOWN = Constant.ACTION_TELEPOP;
        public const byte MOVE_CARGO = Constant.ACTION_JETTISON;
        public const byte REPAIR = Constant.ACTION_REPAIR;
        public const byte UPGRADE_PETROOP = Constant.ACTION_REPAIR;
        public const byte CONVERT_FUEL_TO_PETROOP = Constant.ACTION_CONTROLS;
    }
}
