/*
 * Draws only a UI layer for the overview screen, with no scene of its own. It shows a right-hand
 * menu of six screens and, when the current transmission exists and is unseen, a top banner whose
 * text switches between two keys as flashTransmission toggles.
 */
namespace Game
{
    class OverviewRenderer
    {
        public void Draw()
        {
            if (ProgramState.showUi)
                DrawUi();
        }

        private void DrawUi()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("bridge"), ProgramState.screenWidth- 15, ProgramState.screenHeight - 5, 'b');
            Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            Graphics2D.DrawText(ProgramState.language.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');

            // GetCurrentTransmission may return null, and then no banner is drawn. The banner is
            // placed at y -1 and uses the r hotkey, the same key as the transmissions entry.
            Transmission transmission = GameUtil.GetCurrentTransmission();
            if (transmission != null && !transmission.seen)
                Graphics2D.DrawButton(ProgramState.language.GetText(GameState.flashTransmission ? "incomingTransmission" : "incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
        }
    }
}
