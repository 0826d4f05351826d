/*
 * Draws the captain's log panel: sixteen stored log lines, with the row being edited replaced by
 * the live typed text and followed by a blinking cursor.
 */
namespace Game
{
    class CaptainsLogRenderer
    {
        public void Draw()
        {
            if (ProgramState.showUi == true)
            {
                Graphics2D.DrawRoundedBox(8, 1, 10, 51, 30);
                Graphics2D.DrawText(ProgramState.language.GetText("captainsLog"), 2, 11);
                Graphics2D.DrawBox(0, 2, 13, 49, 29);
                for (int i = 0; i < 16; i++)
                {
                    // The edited row shows ProgramState.typedString instead of its stored entry,
                    // so typing appears in place.
                    if (i == GameState.captainsLogLine)
                    {
                        Graphics2D.DrawText(ProgramState.typedString, 2, 13 + i);
                    }
                    else
                    {
                        Graphics2D.DrawText(GameState.captainsLog[i], 2, 13 + i);
                    }
                }
                if (ProgramState.flash == true)
                {                    
                    // The cursor sits one column past the typed text on the edited row and blinks
                    // with the shared flash toggle.
                    Graphics2D.DrawCharacter(15, '▌', 2 + ProgramState.typedString.Length, 13 + GameState.captainsLogLine);
                }
            }
        }
    }
}
