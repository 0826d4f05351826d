/*
 * Draws the maze mini-game screen for whichever state MazeBaseGameState.state holds: a menu, the
 * 3D view with a HUD, a win screen with the point tally, or a lose screen. Texts are looked up by
 * key in ProgramState.language and placed relative to the screen centre. After the state's own
 * content, every state gets the arcade scene, the title and the leave prompt.
 */
using System;

namespace Game.MazeBase
{
    internal class MazeBaseRenderer
    {
        public void Draw()
        {
            switch (MazeBaseGameState.state)
            {
                case MazeBaseConstant.STATE_MENU:
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("newGame"), ProgramState.midScreenX, ProgramState.midScreenY, 'n');
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb0"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb1"), ProgramState.midScreenX, ProgramState.midScreenY + 3);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb2"), ProgramState.midScreenX, ProgramState.midScreenY + 4);
                    break;
                case MazeBaseConstant.STATE_GAME:

                    // The 3D pass is skipped while GameState.recalculating3dGeometry is set; the
                    // HUD is drawn either way.
                    if (!GameState.recalculating3dGeometry)
                    {
                        Graphics3D.Render3D(MazeBaseGameState.geometry, true);
                    }

                    DrawUi();
                    break;
                case MazeBaseConstant.STATE_WIN:

                    DateTime today = DateTime.Today;

                    // A month-and-day check swaps the normal one-line win text for a seven-line
                    // alternative on one day of the year.
                    if (today.Month == 4 && today.Day == 1)
                    {
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb0"), ProgramState.midScreenX, ProgramState.midScreenY - 6);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb1"), ProgramState.midScreenX, ProgramState.midScreenY - 4);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb2"), ProgramState.midScreenX, ProgramState.midScreenY - 3);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb3"), ProgramState.midScreenX, ProgramState.midScreenY - 1);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb4"), ProgramState.midScreenX, ProgramState.midScreenY);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb5"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb6"), ProgramState.midScreenX, ProgramState.midScreenY + 3);
                    }
                    else
                    {
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinBlurb"), ProgramState.midScreenX, ProgramState.midScreenY);
                    }

                    // The total is the sum of POINTS_PER_LEVEL over all levels and is shown as
                    // collected/total; the two extra lines appear only when the points equal that
                    // total exactly.
                    int totalPoints = 0;

                    foreach (int points in MazeBaseConstant.POINTS_PER_LEVEL)
                    {
                        totalPoints = totalPoints + points;
                    }

                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseAliensSaved", new object[] { MazeBaseGameState.points.ToString() + "/" + totalPoints.ToString() }), ProgramState.midScreenX, ProgramState.midScreenY + 8);

                    if (totalPoints == MazeBaseGameState.points)
                    {
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinCookie0"), ProgramState.midScreenX, ProgramState.midScreenY + 10);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseWinCookie1"), ProgramState.midScreenX, ProgramState.midScreenY + 11);
                    }

                    Graphics2D.DrawCentreText(ProgramState.language.GetText("back"), ProgramState.midScreenX, ProgramState.midScreenY + 14, 'b');
                    break;
                case MazeBaseConstant.STATE_LOSE:
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseLoseBlurb0"), ProgramState.midScreenX, ProgramState.midScreenY);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("mazeBaseLoseBlurb1"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("back"), ProgramState.midScreenX, ProgramState.midScreenY + 14, 'b');
                    break;
            }

            // Drawn for every state, after the state-specific content above.
            ImageDrawUtil.DrawScene(Resource.arcadeScene);
            Graphics2D.DrawText(ProgramState.language.GetText("mazeBase"), ProgramState.midScreenX - 40, ProgramState.midScreenY - 22);
            Graphics2D.DrawText(ProgramState.language.GetText("leave"), ProgramState.midScreenX - 40, ProgramState.midScreenY + 21, 'l');
        }

        /// <summary>
        /// Draws the HUD strip from midY+16 to midY+20 and, while vignetteTicks is above zero, a
        /// frame of four boxes in vignetteColour along the top, bottom, left and right edges of the
        /// 80-column view.
        /// </summary>
        private void DrawUi()
        {
            if (MazeBaseGameState.vignetteTicks > 0)
            {
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20, ProgramState.midScreenX + 40, ProgramState.midScreenY - 16);
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY + 12, ProgramState.midScreenX + 40, ProgramState.midScreenY + 16);
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20, ProgramState.midScreenX - 36, ProgramState.midScreenY + 20);
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX + 36, ProgramState.midScreenY - 20, ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);
            }

            Graphics2D.DrawRoundedBox(Colour.grey, ProgramState.midScreenX - 40, ProgramState.midScreenY + 16, ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 4, ProgramState.midScreenY + 16, ProgramState.midScreenX + 4, ProgramState.midScreenY + 20);
            ImageDrawUtil.DrawCharacterFrame(MazeBaseGameState.playerFrame, ProgramState.midScreenX - 3, ProgramState.midScreenY + 16);
            Graphics2D.DrawCharacter(4, Colour.brightWhite, '+', ProgramState.midScreenX - 39, ProgramState.midScreenY + 17);

            // Ten health cells start at midX−37; cell i is filled when i < health, so health 3
            // fills cells 0 to 2 and anything above 10 still shows ten.
            for (int i = 0; i < 10; i++)
            {
                if (i < MazeBaseGameState.health)
                {
                    Graphics2D.DrawCharacter(4, 4, '█', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                }
                else
                {
                    Graphics2D.DrawCharacter(0, 0, '█', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                }
            }

            // One glyph per held key on the row below, starting at the same column as the health
            // bar.
            for (int i = 0; i < MazeBaseGameState.keys; i++)
            {
                Graphics2D.DrawCharacter(6, 4, '¥', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 18);
            }

            // The level is shown one-based against a fixed total of 5.
            Graphics2D.DrawRightText(ProgramState.language.GetText("level") + (MazeBaseGameState.level + 1).ToString() + "/5", ProgramState.midScreenX + 38, ProgramState.midScreenY + 17);

            if (MazeBaseGameState.points > 0)
            {
                // Up to 30 point glyphs run leftward from midX+34, so 3 points draw at +34, +33
                // and +32; the exact count follows as right-aligned text ending at midX+38.
                for (int i = 0; i < MazeBaseGameState.points && i < 30; i++)
                {
                    Graphics2D.DrawCharacter(10, 'δ', ProgramState.midScreenX + 34 - i, ProgramState.midScreenY + 18);
                }

                Graphics2D.DrawRightText("x" + MazeBaseGameState.points.ToString(), ProgramState.midScreenX + 38, ProgramState.midScreenY + 18);
            }

            // The sword box grows with swordPosition, its top at midY+16 − swordPosition: a value
            // of 4 draws the outer box from midY+12 to midY+16 and the inner one from midY+14.
            if (MazeBaseGameState.swordPosition > 0)
            {
                Graphics2D.DrawRoundedBox(GameState.engineColour, ProgramState.midScreenX + 10, ProgramState.midScreenY + 16 - MazeBaseGameState.swordPosition, ProgramState.midScreenX + 20, ProgramState.midScreenY + 16);
                Graphics2D.DrawRoundedBox(Colour.brightWhite, ProgramState.midScreenX + 12, ProgramState.midScreenY + 18 - MazeBaseGameState.swordPosition, ProgramState.midScreenX + 18, ProgramState.midScreenY + 16);
            }
        }
    }
}
