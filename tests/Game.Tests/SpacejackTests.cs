/*
 * Plays Spacejack one tick at a time through new SpacejackProcessor instances that share the
 * static SpacejackGameState and GameState.chits. Each test then checks bets, pots, folds, the
 * winner and the drawing of the side figures. Deal and PlayOut repeat Step until mode leaves 1 or
 * reaches 6. ExpectedWinner works out the winner on its own from the hands and folds, to compare
 * with playerWon. The constructor sets 1000 chits and resets the game, and Dispose puts back the
 * saved chits and resets again.
 */
using System;
using Game.Spacejack;
using Xunit;
using static Game.Spacejack.SpacejackGameState;

namespace Game.Tests
{
    /// <summary>
    /// Rounds of the bar's card game played through SpacejackProcessor on the real state. A fresh
    /// processor has not dealt yet, so each step deals at once instead of waiting DEAL_TICK.
    /// </summary>
    public class SpacejackTests : IDisposable
    {
        private readonly Input input = new Input();
        private readonly int chits = GameState.chits;

        public SpacejackTests()
        {
            GameState.chits = 1000;
            MiniGameUtil.ResetSpacejack();
        }

        public void Dispose()
        {
            GameState.chits = chits;
            MiniGameUtil.ResetSpacejack();
        }

        private void Step(ConsoleKey key = ConsoleKey.NoName)
        {
            if (key != ConsoleKey.NoName)
            {
                input.Press(new ConsoleKeyInfo('\0', key, false, false, false));
            }
            input.Reset();
            // A new processor is built on every step, so the only thing carried from one tick to
            // the next is the static game state.
            new SpacejackProcessor(input, new Beeper()).Process();
        }

        private void Deal()
        {
            Step(ConsoleKey.D);
            while (mode == 1)
            {
                Step();
            }
        }

        private void PlayOut()
        {
            while (mode != 6)
            {
                Step();
            }
        }

        /// <summary>
        /// The player still in the round whose hand MiniGameUtil totals nearest 21 without going
        /// over, the first one round from the bottom on a tie; 4 when every hand is out.
        /// </summary>
        private static byte ExpectedWinner()
        {
            int bestScore = -1;
            byte winner = 4;
            for (byte player = 0; player < 4; player++)
            {
                // Keeps only the ace-counted totals of 21 or less. An empty result means the hand
                // is bust, and it scores -1, which can never beat the starting -1.
                int[] totals = Array.FindAll(MiniGameUtil.GetTotalsWithAces(SpacejackProcessor.GetHand(player)), total => total <= 21);
                int score = totals.Length == 0 ? -1 : MiniGameUtil.GetClosestTotal(totals, 21);
                // The strict greater-than keeps the lower-numbered player on a tie. For example,
                // if players 0 and 2 both hold 20, player 0 sets bestScore to 20 and player 2's 20
                // does not replace it.
                if (!SpacejackProcessor.HasFolded(player) && score > bestScore)
                {
                    bestScore = score;
                    winner = player;
                }
            }
            return winner;
        }

        private static int PlayersIn()
        {
            int count = 0;
            for (byte player = 0; player < 4; player++)
            {
                count += SpacejackProcessor.HasFolded(player) ? 0 : 1;
            }
            return count;
        }

        [Fact]
        public void ABetGoesIntoThePotAndTheBestHandTakesIt()
        {
            bool playerWinSeen = false, patronWinSeen = false;
            // Stops once both a player win and a patron win have been seen, so both payout
            // branches of the final chit assert are checked. If 300 rounds never show both, the
            // test fails.
            for (int round = 0; round < 300 && !(playerWinSeen && patronWinSeen); round++)
            {
                int before = GameState.chits;
                Deal();
                Assert.Equal(2, playerBottomLastCard);

                Step(ConsoleKey.B);
                Step(ConsoleKey.UpArrow);
                Step(ConsoleKey.P);
                Assert.Equal((before - 2, 2), (GameState.chits, pot));

                PlayOut();
                byte winner = ExpectedWinner();
                Assert.Equal(winner, SpacejackGameState.playerWon);
                // Each player still in has put 2 into the pot. For example, with one patron
                // folded, three players in make a pot of 6.
                Assert.Equal(2 * PlayersIn(), pot);
                // The player gets the whole pot back only on a win. From 1000 with a pot of 8, a
                // win leaves 1000 - 2 + 8 = 1006 and a loss leaves 998.
                Assert.Equal(before - 2 + (winner == 0 ? pot : 0), GameState.chits);
                playerWinSeen |= winner == 0;
                patronWinSeen |= winner != 0;

                Step(ConsoleKey.P);
                Assert.Equal((0, 0), (mode, pot));
            }
            Assert.True(playerWinSeen && patronWinSeen);
        }

        [Fact]
        public void AFoldLeavesTheRoundToThePatrons()
        {
            Deal();
            Step(ConsoleKey.F);
            PlayOut();

            Assert.NotEqual(0, SpacejackGameState.playerWon);
            Assert.Equal(ExpectedWinner(), SpacejackGameState.playerWon);
            // The player folded before betting, so the chits stay at 1000, and the pot equals the
            // number of players still in: three patrons in give a pot of 3.
            Assert.Equal((1000, PlayersIn()), (GameState.chits, pot));
        }

        [Fact]
        public void ThePatronsBesideTheTableAreDrawnWhole()
        {
            (short, short, short, short) screen = (ProgramState.screenWidth, ProgramState.screenHeight, ProgramState.midScreenX, ProgramState.midScreenY);
            (ProgramState.screenWidth, ProgramState.screenHeight, ProgramState.midScreenX, ProgramState.midScreenY) = ((short)120, (short)60, (short)60, (short)30);
            try
            {
                Graphics2D.ClearScreenBuffer();
                ImageDrawUtil.DrawCharacterFrame(0, 10, 10);
                int face = DrawnCells(0, 119);
                // Set to 0, the same value given first to DrawCharacterFrame above, so the
                // renderer's figures can match the reference count.
                leftFrame = rightFrame = 0;

                Graphics2D.ClearScreenBuffer();
                new SpacejackRenderer().Draw();

                // The table spans 50 columns either side of the middle.
                Assert.Equal((face, face), (DrawnCells(0, 9), DrawnCells(111, 119)));
            }
            finally
            {
                (ProgramState.screenWidth, ProgramState.screenHeight, ProgramState.midScreenX, ProgramState.midScreenY) = screen;
                Graphics2D.screenBuffer = null;
            }
        }

        private static int DrawnCells(int fromX, int toX)
        {
            int count = 0;
            for (int x = fromX; x <= toX; x++)
            {
                for (int y = 0; y < 60; y++)
                {
                    // Counts the non-space characters over all 60 rows of the inclusive column
                    // range. For example, columns 0 to 9 cover 600 cells.
                    count += Graphics2D.screenBuffer[x, y].Character != ' ' ? 1 : 0;
                }
            }
            return count;
        }
    }
}
