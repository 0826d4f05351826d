using System;
using System.Linq;
using System.Text;

namespace Game
{
    /// <summary>
    /// The screen buffer and everything that draws into it. Cells are indexed [x, y] like
    /// Graphics3D's buffer. Colours are the codes 0 to 15 of the language colour table; 16 is
    /// transparent, so a transparent foreground keeps the character and foreground already in the
    /// cell and a transparent background keeps its background. Draws that fall off the screen are
    /// clipped cell by cell. Render sends the buffer to the terminal once per frame.
    /// </summary>
    static class Graphics2D
    {
        public const short Transparent = 16;

        /// <summary>
        /// The marker texts use for a line break; a plain newline is not one.
        /// </summary>
        private const string LineBreak = "<br/>";

        /// <summary>
        /// Passed as the hint key when a text has no key to highlight.
        /// </summary>
        private const char NoHint = '\0';

        /// <summary>
        /// Quarter blocks indexed by the quarters they fill: 1 top left, 2 top right, 4 bottom
        /// left, 8 bottom right.
        /// </summary>
        private const string Quarters = " ▘▝▀▖▌▞▛▗▚▐▜▄▙▟█";

        /// <summary>
        /// ANSI colour numbers for codes 0 to 7; codes 8 to 15 are the bright versions of the same.
        /// The table's order (black, blue, green, turquoise, red, purple, gold, grey) differs from
        /// ANSI's (black, red, green, yellow, blue, magenta, cyan, white).
        /// </summary>
        private static readonly int[] ansiColours = { 0, 4, 2, 6, 1, 5, 3, 7 };

        private static readonly ColouredChar blank = new ColouredChar { Character = ' ', FrontColour = Transparent, BackColour = Transparent };

        public static ColouredChar[,] screenBuffer;

        /// <summary>
        /// What the terminal shows, as of the last Render, so that only changed cells are sent.
        /// Null forces the next Render to send every cell.
        /// </summary>
        private static ColouredChar[,] lastFrame;

        /// <summary>
        /// Empties every cell. The buffer is made, or made again, here whenever the screen size
        /// differs from it, which also makes the next Render send the whole screen.
        /// </summary>
        public static void ClearScreenBuffer()
        {
            if (screenBuffer == null || screenBuffer.GetLength(0) != ProgramState.screenWidth || screenBuffer.GetLength(1) != ProgramState.screenHeight)
            {
                screenBuffer = new ColouredChar[ProgramState.screenWidth, ProgramState.screenHeight];
                lastFrame = null;
            }

            for (int x = 0; x < ProgramState.screenWidth; x++)
            {
                for (int y = 0; y < ProgramState.screenHeight; y++)
                {
                    screenBuffer[x, y] = blank;
                }
            }
        }

        private static bool OnScreen(int x, int y)
        {
            return x >= 0 && y >= 0 && x < screenBuffer.GetLength(0) && y < screenBuffer.GetLength(1);
        }

        /// <summary>
        /// White on whatever background is already there.
        /// </summary>
        public static void DrawCharacter(char character, int x, int y)
        {
            DrawCharacter(15, Transparent, character, x, y);
        }

        public static void DrawCharacter(short frontColour, char character, int x, int y)
        {
            DrawCharacter(frontColour, Transparent, character, x, y);
        }

        public static void DrawCharacter(short frontColour, short backColour, char character, int x, int y)
        {
            if (!OnScreen(x, y))
            {
                return;
            }

            if (frontColour != Transparent)
            {
                screenBuffer[x, y].Character = character;
                screenBuffer[x, y].FrontColour = frontColour;
            }

            if (backColour != Transparent)
            {
                screenBuffer[x, y].BackColour = backColour;
            }
        }

        /// <summary>
        /// Writes the colours as given, with no test for transparency; the 3D renderer has already
        /// replaced its empty pixels. The background is left as it is.
        /// </summary>
        public static void DrawCharacterRaw(short frontColour, char character, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screenBuffer[x, y].Character = character;
                screenBuffer[x, y].FrontColour = frontColour;
            }
        }

        public static void DrawCharacterRaw(short frontColour, short backColour, char character, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screenBuffer[x, y] = new ColouredChar { Character = character, FrontColour = frontColour, BackColour = backColour };
            }
        }

        /// <summary>
        /// Changes only the background, so the character in the cell stays readable.
        /// </summary>
        public static void SetBackgroundRaw(short colour, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screenBuffer[x, y].BackColour = colour;
            }
        }

        /// <summary>
        /// A reflection: the character in dark grey over what is below.
        /// </summary>
        public static void DrawShadowCharacter(char character, int x, int y)
        {
            DrawCharacter(8, character, x, y);
        }

        /// <summary>
        /// White text over whatever background is already there. The hint key, if given, is the
        /// key that triggers the text's action; its first appearance in the text, in either case,
        /// is highlighted.
        /// </summary>
        public static void DrawText(string text, int x, int y, char hintKey = NoHint)
        {
            DrawColouredText(text, 15, x, y);
            HighlightHintKey(text, hintKey, x, y, null);
        }

        public static void DrawCentreText(string text, int x, int y, char hintKey = NoHint)
        {
            DrawText(text, x - text.Length / 2, y, hintKey);
        }

        /// <summary>
        /// The last character lands on x.
        /// </summary>
        public static void DrawRightText(string text, int x, int y, char hintKey = NoHint)
        {
            DrawText(text, x - text.Length + 1, y, hintKey);
        }

        /// <summary>
        /// Each line after a line break starts on the next row at the same x.
        /// </summary>
        public static void DrawColouredText(string text, short colour, int x, int y)
        {
            string[] lines = text.Split(LineBreak);
            for (int row = 0; row < lines.Length; row++)
            {
                for (int i = 0; i < lines[row].Length; i++)
                {
                    DrawCharacter(colour, lines[row][i], x + i, y + row);
                }
            }
        }

        public static void DrawColouredRightText(string text, short colour, int x, int y)
        {
            DrawColouredText(text, colour, x - text.Length + 1, y);
        }

        public static void DrawMultilineText(string text, int x, int y)
        {
            DrawText(text, x, y);
        }

        /// <summary>
        /// The highlightCharacterMode setting chooses whether the key's character ("front") or
        /// its background ("back") takes the highlight colour. Without a colour given, the action
        /// interface colour is used, or the neutral one where the background already is the action
        /// colour, so the key never disappears into its button.
        /// </summary>
        private static void HighlightHintKey(string text, char hintKey, int x, int y, short? colour)
        {
            int index = hintKey == NoHint ? -1 : text.ToLowerInvariant().IndexOf(char.ToLowerInvariant(hintKey));
            if (index < 0 || !OnScreen(x + index, y))
            {
                return;
            }

            ref ColouredChar cell = ref screenBuffer[x + index, y];
            short highlight = colour ?? (cell.BackColour == ProgramState.actionInterfaceColour ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour);
            if (ProgramState.highlightCharacterMode)
            {
                cell.FrontColour = highlight;
            }
            else
            {
                cell.BackColour = highlight;
            }
        }

        /// <summary>
        /// The headline ticker: the text scrolls leftwards through the columns x to endX - 1 as
        /// marqueeIndex counts up, entering from the right after a blank stretch as wide as the
        /// ticker.
        /// </summary>
        public static void DrawMarquee(string text, int x, int y, int endX)
        {
            int width = endX - x;
            string tape = new string(' ', width) + text;
            int start = ProgramState.marqueeIndex % tape.Length;
            for (int i = 0; i < width; i++)
            {
                DrawCharacter(15, tape[(start + i) % tape.Length], x + i, y);
            }
        }

        /// <summary>
        /// A solid rectangle from (x1, y1) to (x2, y2) inclusive that wipes out the characters
        /// under it.
        /// </summary>
        public static void DrawBox(short colour, int x1, int y1, int x2, int y2)
        {
            for (int x = Math.Max(x1, 0); x <= Math.Min(x2, screenBuffer.GetLength(0) - 1); x++)
            {
                for (int y = Math.Max(y1, 0); y <= Math.Min(y2, screenBuffer.GetLength(1) - 1); y++)
                {
                    DrawCharacter(15, colour, ' ', x, y);
                }
            }
        }

        /// <summary>
        /// Like DrawBox, but each corner cell loses its outer quarter, drawn as a quarter-block
        /// character over what is below. A box one row high gets half-block ends, which makes the
        /// pill shape of the buttons.
        /// </summary>
        public static void DrawRoundedBox(short colour, int x1, int y1, int x2, int y2)
        {
            for (int x = Math.Max(x1, 0); x <= Math.Min(x2, screenBuffer.GetLength(0) - 1); x++)
            {
                for (int y = Math.Max(y1, 0); y <= Math.Min(y2, screenBuffer.GetLength(1) - 1); y++)
                {
                    int missing = 0;
                    if (y == y1)
                    {
                        missing |= (x == x1 ? 1 : 0) | (x == x2 ? 2 : 0);
                    }
                    if (y == y2)
                    {
                        missing |= (x == x1 ? 4 : 0) | (x == x2 ? 8 : 0);
                    }

                    if (missing == 0)
                    {
                        DrawCharacter(15, colour, ' ', x, y);
                    }
                    else if (missing != 15)
                    {
                        DrawCharacter(colour, Quarters[15 & ~missing], x, y);
                    }
                }
            }
        }

        /// <summary>
        /// A one-row button with white text. The padding is the number of blank columns between
        /// the text and each rounded end, so the text starts at x + padding + 1.
        /// </summary>
        public static void DrawButton(string text, short colour, int x, int y, int padding = 0, char hintKey = NoHint)
        {
            DrawRoundedBox(colour, x, y, x + text.Length + padding * 2 + 1, y);
            DrawText(text, x + padding + 1, y, hintKey);
        }

        /// <summary>
        /// A button holding every line of the text, as wide as its longest line, with a blank row
        /// above and below; a one-line text takes three rows.
        /// </summary>
        public static void DrawMultilineButton(string text, short colour, int x, int y, int padding)
        {
            string[] lines = text.Split(LineBreak);
            DrawRoundedBox(colour, x, y, x + lines.Max(line => line.Length) + padding * 2 + 1, y + lines.Length + 1);
            DrawText(text, x + padding + 1, y + 1);
        }

        /// <summary>
        /// A main menu button, 30 columns by 3 rows, with the text centred and its key in the given
        /// highlight colour. A disabled button is drawn dark grey with no highlight.
        /// </summary>
        public static void DrawMenuButton(short colour, short highlightColour, string text, char hintKey, int x, int y, bool enabled = true)
        {
            DrawRoundedBox(enabled ? colour : (short)8, x, y, x + 29, y + 2);
            int textX = x + 15 - text.Length / 2;
            DrawText(text, textX, y + 1);
            if (enabled)
            {
                HighlightHintKey(text, hintKey, textX, y + 1, highlightColour);
            }
        }

        /// <summary>
        /// A menu window that opens from its centre: its size follows GameState.windowScale from 0
        /// to 1. The title is written on the row below the top edge once the window is nearly
        /// open, as the window contents are.
        /// </summary>
        public static void DrawWindow(string title, short colour, int x1, int y1, int x2, int y2)
        {
            float scale = Math.Min(GameState.windowScale, 1f);
            int centreX = (x1 + x2) / 2;
            int centreY = (y1 + y2) / 2;
            DrawRoundedBox(colour, centreX - (int)((centreX - x1) * scale), centreY - (int)((centreY - y1) * scale),
                centreX + (int)((x2 - centreX) * scale), centreY + (int)((y2 - centreY) * scale));
            if (scale > 0.9f)
            {
                DrawCentreText(title, centreX, y1 + 1);
            }
        }

        /// <summary>
        /// One saved cosmos in the menu list: a box five rows high, from x to the same distance
        /// from the right edge, with the name and version on its second row and the save date and
        /// the species played on its fourth. The highlighted cosmos is in the neutral colour.
        /// </summary>
        public static void DrawCosmosInfo(string name, string version, string date, bool doggos, int x, int y, bool highlighted)
        {
            int x2 = ProgramState.screenWidth - 1 - x;
            DrawRoundedBox(highlighted ? ProgramState.neutralInterfaceColour : (short)0, x, y, x2, y + 4);
            DrawText(name, x + 2, y + 1);
            DrawRightText(version, x2 - 2, y + 1);
            DrawText(date, x + 2, y + 3);
            DrawRightText(ProgramState.language.GetText(doggos ? "doggos" : "cattos"), x2 - 2, y + 3);
        }

        /// <summary>
        /// A straight line over what is below, in the line character closest to its slope (rows
        /// count double, as a cell is about twice as tall as it is wide).
        /// </summary>
        public static void DrawLine(short colour, int x1, int y1, int x2, int y2)
        {
            int width = Math.Abs(x2 - x1);
            int height = Math.Abs(y2 - y1) * 2;
            char character = height * 2 < width ? '─' : width * 2 < height ? '│' : DiagonalCharacter(x1, y1, x2, y2);
            DrawStraightLine(colour, character, x1, y1, x2, y2);
        }

        /// <summary>
        /// A line with one bend, for the routes between systems. Bend 0 runs across first and then
        /// up or down; bend 1 runs up or down first and then across. A route split at its midpoint
        /// into a bend 0 half and a bend 1 half crosses over at the middle column.
        /// </summary>
        public static void DrawLine(short colour, int x1, int y1, int x2, int y2, int bend)
        {
            int cornerX = bend == 0 ? x2 : x1;
            int cornerY = bend == 0 ? y1 : y2;
            DrawLine(colour, x1, y1, cornerX, cornerY);
            DrawLine(colour, cornerX, cornerY, x2, y2);

            // Exactly one leg runs across and one up or down, so these sums give the directions
            // the corner joins.
            int across = Math.Sign(x1 + x2 - cornerX * 2);
            int upDown = Math.Sign(y1 + y2 - cornerY * 2);
            if (across != 0 && upDown != 0)
            {
                DrawCharacter(colour, "╯╮╰╭"[(across > 0 ? 2 : 0) + (upDown > 0 ? 1 : 0)], cornerX, cornerY);
            }
        }

        public static void DrawThickLine(short colour, int x1, int y1, int x2, int y2)
        {
            DrawStraightLine(colour, '█', x1, y1, x2, y2);
        }

        public static void DrawDiagonalLine(short colour, int x1, int y1, int x2, int y2)
        {
            DrawStraightLine(colour, DiagonalCharacter(x1, y1, x2, y2), x1, y1, x2, y2);
        }

        private static char DiagonalCharacter(int x1, int y1, int x2, int y2)
        {
            return (x2 - x1 > 0) == (y2 - y1 > 0) ? '╲' : '╱';
        }

        /// <summary>
        /// Steps one cell at a time along the longer axis, both ends included.
        /// </summary>
        private static void DrawStraightLine(short colour, char character, int x1, int y1, int x2, int y2)
        {
            int steps = Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            for (int i = 0; i <= steps; i++)
            {
                int x = steps == 0 ? x1 : x1 + (int)Math.Round((double)(x2 - x1) * i / steps);
                int y = steps == 0 ? y1 : y1 + (int)Math.Round((double)(y2 - y1) * i / steps);
                DrawCharacter(colour, character, x, y);
            }
        }

        /// <summary>
        /// The ship for directions 0 up, 1 right, 2 down, 3 left. The direction is shared with the
        /// system view's twelve steps, so one kept from there is taken modulo 4.
        /// </summary>
        public static char GetArrow4(int direction)
        {
            return "▲►▼◄"[direction % 4];
        }

        /// <summary>
        /// The ship for twelve directions of 30 degrees, clockwise from 0 up. A heading rounded
        /// to the nearest step can reach 12, and the orbiting heading, turned 180 degrees, goes
        /// below 0 and wraps in the byte it is kept in, so the step is read signed, modulo 12.
        /// </summary>
        public static char GetArrow12(int direction)
        {
            return "▲◥◥►◢◢▼◣◣◄◤◤"[((sbyte)direction % 12 + 12) % 12];
        }

        /// <summary>
        /// An arrow for an angle in degrees from 0 up, counting anticlockwise (90 is left), as
        /// ProgramUtil.ATanFull gives it, rounded to the nearest of eight directions.
        /// </summary>
        public static char GetArrowDirection(int angle)
        {
            return "↑↖←↙↓↘→↗"[(angle + 22) / 45 % 8];
        }

        /// <summary>
        /// Covers the whole database page again; the station processor then uncovers it a cell at
        /// a time, which fades the new page in.
        /// </summary>
        public static void RefreshDatabaseFade()
        {
            for (int x = 0; x < GameState.databaseFadeImage.GetLength(0); x++)
            {
                for (int y = 0; y < GameState.databaseFadeImage.GetLength(1); y++)
                {
                    GameState.databaseFadeImage[x, y] = true;
                }
            }
        }

        /// <summary>
        /// Writes the buffer to the terminal with ANSI escape codes in one write. Cells with no
        /// background take the wipe colour, so tinted space shows behind everything. With
        /// refreshLinuxTerminalOnDraw on every cell is sent each frame, which repairs anything
        /// else that wrote to the terminal; otherwise only the cells that changed since the last
        /// frame are.
        /// </summary>
        public static void Render()
        {
            int width = screenBuffer.GetLength(0);
            int height = screenBuffer.GetLength(1);
            bool everyCell = ProgramState.refreshLinuxTerminalOnDraw || lastFrame == null;
            lastFrame ??= new ColouredChar[width, height];

            // The cursor is hidden, as it would otherwise flicker wherever the last cell was sent.
            StringBuilder output = new StringBuilder("\u001b[?25l");
            int frontColour = -1;
            int backColour = -1;
            for (int y = 0; y < height; y++)
            {
                // The cursor is moved only when the cell to send does not follow the last one sent.
                bool cursorInPlace = false;
                for (int x = 0; x < width; x++)
                {
                    ColouredChar cell = screenBuffer[x, y];
                    if (cell.FrontColour == Transparent)
                    {
                        cell.FrontColour = 15;
                    }
                    if (cell.BackColour == Transparent)
                    {
                        cell.BackColour = ProgramState.wipeColour;
                    }

                    ColouredChar last = lastFrame[x, y];
                    if (!everyCell && cell.Character == last.Character && cell.FrontColour == last.FrontColour && cell.BackColour == last.BackColour)
                    {
                        cursorInPlace = false;
                        continue;
                    }

                    if (!cursorInPlace)
                    {
                        output.Append("\u001b[").Append(y + 1).Append(';').Append(x + 1).Append('H');
                        cursorInPlace = true;
                    }
                    if (cell.FrontColour != frontColour)
                    {
                        frontColour = cell.FrontColour;
                        output.Append("\u001b[").Append((frontColour < 8 ? 30 : 90) + ansiColours[frontColour & 7]).Append('m');
                    }
                    if (cell.BackColour != backColour)
                    {
                        backColour = cell.BackColour;
                        output.Append("\u001b[").Append((backColour < 8 ? 40 : 100) + ansiColours[backColour & 7]).Append('m');
                    }
                    output.Append(cell.Character);
                    lastFrame[x, y] = cell;
                }
            }

            Console.Out.Write(output.ToString());
            Console.Out.Flush();
        }
    }
}
