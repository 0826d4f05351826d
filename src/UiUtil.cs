namespace Game
{
    /// <summary>
    /// Interface pieces shared by the ship's rooms.
    /// </summary>
    class UiUtil
    {
        /// <summary>
        /// Shows the incoming-transmission banner at the top of the screen while the current
        /// transmission is unseen; its text switches with flashTransmission so it blinks.
        /// </summary>
        public static void DrawTransmissions()
        {
            Transmission transmission = GameUtil.GetCurrentTransmission();

            if (transmission != null && !transmission.seen)
            {
                Graphics2D.DrawButton(ProgramState.language.GetText(GameState.flashTransmission ? "incomingTransmission" : "incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
            }
        }
    }
}
