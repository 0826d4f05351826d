/*
 * Checks the Graphics2D screen buffer, its terminal output and the Input key queue on a 10-by-5
 * screen set up in the constructor. Drawing that reaches past the edges must be clipped, and a
 * line-break tag must move text down a row. Render must write only changed cells unless
 * refreshLinuxTerminalOnDraw is on. The input tests check that a press takes effect only at the
 * next Reset, and that typing mode sends letters to typedCharacter. Dispose restores the saved
 * screen size and flags and drops the buffer.
 */
using System;
using System.IO;
using System.Linq;
using Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The screen buffer, the terminal output and the key input. Each test works on a small
    /// screen of its own and puts the shared state back afterwards.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        private readonly short screenWidth = ProgramState.screenWidth;
        private readonly short screenHeight = ProgramState.screenHeight;
        private readonly bool refresh = ProgramState.refreshLinuxTerminalOnDraw;
        private readonly bool typing = ProgramState.typing;

        public ScreenTests()
        {
            ProgramState.screenWidth = 10;
            ProgramState.screenHeight = 5;
            // The buffer is rebuilt at 10 by 5, giving columns 0 to 9 and rows 0 to 4.
            Graphics2D.ClearScreenBuffer();
        }

        public void Dispose()
        {
            ProgramState.screenWidth = screenWidth;
            ProgramState.screenHeight = screenHeight;
            ProgramState.refreshLinuxTerminalOnDraw = refresh;
            ProgramState.typing = typing;
            Graphics2D.screenBuffer = null;
        }

        private static char At(int x, int y)
        {
            // The buffer is indexed column first, then row.
            return Graphics2D.screenBuffer[x, y].Character;
        }

        [Fact]
        public void DrawsOffTheEdgeAreClippedNotWrapped()
        {
            Graphics2D.DrawRoundedBox(1, -5, -5, 20, 2);
            Graphics2D.DrawLine(4, -3, 3, 30, 3);
            Graphics2D.DrawText("abcdef", 7, 0);
            Graphics2D.DrawText("xyz", -1, 4);

            // Text starting at column 7 keeps only "abc" in columns 7 to 9; the rest is dropped
            // rather than wrapped, so row 1 stays blank.
            Assert.Equal("abc", new string(new[] { At(7, 0), At(8, 0), At(9, 0) }));
            Assert.Equal(' ', At(0, 1));
            // Text starting at column -1 loses its "x" and draws "y" at column 0.
            Assert.Equal('y', At(0, 4));
            Assert.Equal(1, Graphics2D.screenBuffer[0, 0].BackColour);
            Assert.Equal('─', At(9, 3));
        }

        [Fact]
        public void TextAfterALineBreakStartsOnTheNextRow()
        {
            Graphics2D.DrawText("ab<br/>cd", 2, 1);

            // After the tag, text restarts at column 2 on the row below.
            Assert.Equal('c', At(2, 2));
            Assert.Equal('d', At(3, 2));
            // The tag itself is not drawn, so column 4 of row 1 stays blank.
            Assert.Equal(' ', At(4, 1));
        }

        [Fact]
        public void RenderSendsOnlyChangedCellsUnlessRefreshIsOn()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            byte wipeColour = ProgramState.wipeColour;
            try
            {
                ProgramState.wipeColour = 0;
                ProgramState.refreshLinuxTerminalOnDraw = false;
                // A first Render brings the output level with the buffer, so the next one only has
                // the 'Q' to send.
                Graphics2D.Render();
                Graphics2D.DrawCharacter('Q', 3, 2);
                output.GetStringBuilder().Clear();
                Graphics2D.Render();
                string changed = output.ToString();

                ProgramState.refreshLinuxTerminalOnDraw = true;
                output.GetStringBuilder().Clear();
                // With refresh on, every cell is written again, not just the changed ones.
                Graphics2D.Render();
                string everything = output.ToString();

                // Bright white on black, at row 3, column 4 (counted from 1).
                Assert.Equal("\u001b[?25l\u001b[3;4H\u001b[97m\u001b[40mQ", changed);
                // The screen has 50 cells; one holds 'Q', so the other 49 are written as spaces.
                Assert.Equal(49, everything.Count(character => character == ' '));
            }
            finally
            {
                Console.SetOut(console);
                ProgramState.wipeColour = wipeColour;
            }
        }

        [Fact]
        public void AKeyIsSeenForTheTickAfterItIsPressed()
        {
            Input input = new Input();

            input.Press(new ConsoleKeyInfo('a', ConsoleKey.A, false, false, false));
            Assert.False(input.aKey);
            // The key becomes visible only at this Reset, and the next Reset clears it again.
            input.Reset();
            Assert.True(input.aKey);
            Assert.True(input.GetAnyKey());
            input.Reset();

            Assert.False(input.aKey);
            Assert.False(input.GetAnyKey());
        }

        [Fact]
        public void TypedLettersAreNotCommands()
        {
            Input input = new Input();
            ProgramState.typing = true;

            input.Press(new ConsoleKeyInfo('q', ConsoleKey.Q, false, false, false));
            input.Press(new ConsoleKeyInfo('`', ConsoleKey.Oem3, false, false, false));
            // Only the first of the two presses surfaces at this Reset; 'q' becomes typedCharacter
            // and sets no command key.
            input.Reset();
            Assert.Equal('q', input.typedCharacter);
            Assert.False(input.qKey);
            input.Reset();

            // The grave key, pressed in the same tick, surfaces at the following Reset and still
            // counts as a key while typing, with no character typed.
            Assert.True(input.gravKey);
            Assert.Equal('\0', input.typedCharacter);
        }
    }
}
