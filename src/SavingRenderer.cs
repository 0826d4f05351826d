/*
 * Draws the saving screen: the title image, a rounded box at screen centre holding a "saving"
 * button with a loading spinner under it, and the credits and version labels on the bottom row,
 * all placed from ProgramState values each call.
 */
namespace Game
{
    class SavingRenderer
    {
        public void Draw()
        {
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, (int)ProgramState.menuTitlePosition);
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);
            // Starts the label at half its length left of midScreenX, then three more columns
            // left: a 6-letter label at midScreenX 40 starts at 34.
            Graphics2D.DrawButton(ProgramState.language.GetText("saving"), 0, ProgramState.midScreenX - ProgramState.language.GetText("saving").Length / 2 - 3, ProgramState.midScreenY, 2);
                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
            DrawCredits();
        }
        private void DrawCredits()
        {
            string creditsText = ProgramState.language.GetText("credits1") + " " + ProgramState.language.GetText("credits2");
            Graphics2D.DrawRoundedBox(0, 0, ProgramState.screenHeight - 1, "v0.96".Length - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - creditsText.Length, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawRightText(creditsText, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawText("v0.96", 0, ProgramState.screenHeight - 1);
        }
    }
}
