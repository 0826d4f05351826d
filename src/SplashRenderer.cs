/*
 * Draws one frame of the credits splash at the horizontal position in
 * ProgramState.creditsSplashPosition. Nothing is drawn unless that position lies strictly inside
 * the screen width, the logo shows only while it is at or left of midScreenX, and the two credit
 * lines sit in a box centred on it.
 */
namespace Game
{
    class SplashRenderer
    {
        public void Draw()
        {

            if (ProgramState.creditsSplashPosition > 0 && ProgramState.creditsSplashPosition < ProgramState.screenWidth)
            {
                if (ProgramState.creditsSplashPosition < ProgramState.midScreenX + 1)
                {
                    DrawRdLogo();
                }
                if (ProgramState.creditsSplashPosition - 7 <= ProgramState.screenWidth)
                {
                    Graphics2D.DrawRoundedBox(9, ProgramState.creditsSplashPosition - 7, ProgramState.midScreenY - 2, ProgramState.creditsSplashPosition + 7, ProgramState.midScreenY + 2);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("credits1"), ProgramState.creditsSplashPosition, ProgramState.midScreenY - 1);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("credits2"), ProgramState.creditsSplashPosition, ProgramState.midScreenY);
                }
            }
        }

        private void DrawRdLogo()
        {
            // RD_LOGO is indexed [row, column]; its 14x7 cells fill columns midScreenX-7 to
            // midScreenX+6 and rows midScreenY-13 to midScreenY-7.
            for (short x = 0; x < 14; x++)
            {
                for (short y = 0; y < 7; y++)
                {
                    if (Constant.RD_LOGO[y, x])
                    {
                        Graphics2D.DrawCharacter('█', ProgramState.midScreenX + x - 7, ProgramState.midScreenY - 10 + y - 3);
                    }
                }
            }
        }
    }
}
