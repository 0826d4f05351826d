using System;
using static Game.MiniGameConstant;
using static Game.Spacejack.SpacejackGameState;

namespace Game.Spacejack
{
    /// <summary>
    /// Per-frame logic for the card game. Every player plays for 21 and no higher: the player
    /// draws, bets or folds, then the patrons draw and bet by their own totals, and the best hand
    /// not over 21 takes the pot. Leaving is handled by the station.
    /// </summary>
    class SpacejackProcessor
    {
        private static readonly Random random = new Random();
        private Input input;
        private Beeper beeper;
        private long lastDealTime = 0;
        private long lastHorizontalMoveTime = 0;
        private long lastVerticalMoveTime = 0;

        public SpacejackProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
        }

        public void Process()
        {
            long now = ProgramUtil.GetMillis();
            MoveCards(now);

            switch (mode)
            {
                case 0:
                    if (input.dKey)
                    {
                        beeper.BeepMessage();
                        mode = 1;
                    }
                    break;
                case 1:
                    // The opening deal gives two cards to each player in turn, one every DEAL_TICK.
                    if (now >= lastDealTime + DEAL_TICK)
                    {
                        Deal((byte)(dealCounter % 4));
                        dealCounter++;
                        lastDealTime = now;

                        if (dealCounter == 8)
                        {
                            mode = 2;
                        }
                    }
                    break;
                case 2:
                    if (input.dKey && playerBottomLastCard < 5)
                    {
                        beeper.BeepMessage();
                        Deal(0);
                    }
                    else if (input.bKey)
                    {
                        beeper.BeepMessage();
                        playerBottomBet = lastHighestBet;
                        mode = 3;
                    }
                    else if (input.fKey)
                    {
                        beeper.BeepMessage();
                        playerBottomFold = true;
                        mode = 4;
                    }
                    break;
                case 3:
                    // Up and down change the bet by one chit, left and right by ten; it never
                    // drops under the highest bet so far.
                    if (input.upKey) playerBottomBet++;
                    if (input.downKey) playerBottomBet--;
                    if (input.rightKey) playerBottomBet += 10;
                    if (input.leftKey) playerBottomBet -= 10;
                    playerBottomBet = Math.Max(playerBottomBet, lastHighestBet);

                    if (input.pKey)
                    {
                        if (playerBottomBet > GameState.chits)
                        {
                            beeper.BeepError();
                        }
                        else
                        {
                            beeper.BeepMessage();
                            GameState.chits -= playerBottomBet;
                            pot += playerBottomBet;
                            lastHighestBet = playerBottomBet;
                            mode = 4;
                        }
                    }
                    break;
                case 4:
                    // Patrons draw one card at a time until none wants another.
                    if (now >= lastDealTime + DEAL_TICK)
                    {
                        lastDealTime = now;
                        if (!DealToPatron())
                        {
                            playerBetting = 1;
                            mode = 5;
                        }
                    }
                    break;
                case 5:
                    // Each patron in turn matches the highest bet or folds.
                    if (now >= lastDealTime + DEAL_TICK)
                    {
                        lastDealTime = now;
                        PatronBet(playerBetting);
                        playerBetting++;

                        if (playerBetting > 3)
                        {
                            Finish();
                        }
                    }
                    break;
                case 6:
                    if (input.pKey)
                    {
                        beeper.BeepMessage();
                        MiniGameUtil.ResetSpacejack();
                    }
                    break;
            }
        }

        /// <summary>
        /// The best total of a hand not over 21, counting each ace high or low as suits it; -1 for
        /// a hand that is over 21 however its aces count.
        /// </summary>
        public static int GetScore(Card[] hand)
        {
            int[] totals = MiniGameUtil.GetTotalsWithAces(hand);

            if (MiniGameUtil.GetLowestTotal(totals) > 21)
            {
                return -1;
            }

            return MiniGameUtil.GetClosestTotal(Array.FindAll(totals, total => total <= 21), 21);
        }

        public static Card[] GetHand(byte player)
        {
            switch (player)
            {
                case 0: return playerBottomHand;
                case 1: return playerLeftHand;
                case 2: return playerTopHand;
                default: return playerRightHand;
            }
        }

        public static bool HasFolded(byte player)
        {
            switch (player)
            {
                case 0: return playerBottomFold;
                case 1: return playerLeftFold;
                case 2: return playerTopFold;
                default: return playerRightFold;
            }
        }

        /// <summary>
        /// Gives the player a card from the deck, face up for the player only. It starts on the
        /// deck in the middle of the table and slides to its place in the hand.
        /// </summary>
        private static void Deal(byte player)
        {
            byte face;
            do
            {
                face = (byte)random.Next(CARDS_IN_DECK);
            } while (cardsInPlay[face]);
            cardsInPlay[face] = true;

            byte index = player == 0 ? playerBottomLastCard++ : player == 1 ? playerLeftLastCard++ : player == 2 ? playerTopLastCard++ : playerRightLastCard++;
            int x = ProgramState.midScreenX;
            int y = ProgramState.midScreenY;

            // Top and bottom hands run left to right, the side hands top to bottom and sideways.
            switch (player)
            {
                case 0: x += index * 12 - 24; y += 13; break;
                case 1: x -= 40; y += index * 6 - 12; break;
                case 2: x += index * 12 - 24; y -= 13; break;
                case 3: x += 40; y += index * 6 - 12; break;
            }

            Card card = new Card(face, player == 0, ProgramState.midScreenX, ProgramState.midScreenY, x, y, player % 2 == 1);
            cards[lastCard++] = card;
            GetHand(player)[index] = card;
        }

        /// <summary>
        /// The first patron still in the round whose best total is under 17 draws. Returns false
        /// when none wants a card.
        /// </summary>
        private static bool DealToPatron()
        {
            for (byte player = 1; player < 4; player++)
            {
                Card[] hand = GetHand(player);
                int score = GetScore(hand);

                if (!HasFolded(player) && score > -1 && score < 17 && hand[4] == null)
                {
                    Deal(player);
                    MiniGameUtil.Fidget(player);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A patron over 21 folds; any other matches the highest bet into the pot.
        /// </summary>
        private static void PatronBet(byte player)
        {
            bool fold = GetScore(GetHand(player)) < 0;

            switch (player)
            {
                case 1: playerLeftFold = fold; playerLeftBet = fold ? -1 : lastHighestBet; break;
                case 2: playerTopFold = fold; playerTopBet = fold ? -1 : lastHighestBet; break;
                case 3: playerRightFold = fold; playerRightBet = fold ? -1 : lastHighestBet; break;
            }

            if (!fold)
            {
                pot += lastHighestBet;
            }
            MiniGameUtil.Fidget(player);
        }

        /// <summary>
        /// Shows every card and gives the pot to the best hand still in; on a tie the player
        /// nearest the bottom, going clockwise, wins. The pot goes to the player's chits only when
        /// the player wins.
        /// </summary>
        private static void Finish()
        {
            int bestScore = -1;
            playerWon = 4;

            for (byte player = 0; player < 4; player++)
            {
                int score = GetScore(GetHand(player));

                if (!HasFolded(player) && score > bestScore)
                {
                    bestScore = score;
                    playerWon = player;
                }
            }

            for (int i = 0; i < lastCard; i++)
            {
                cards[i].shown = true;
            }

            if (playerWon == 0)
            {
                GameState.chits += pot;
            }
            mode = 6;
        }

        /// <summary>
        /// Cards slide one cell towards their place every CARD_HORIZONTAL_MOVE_TICK across and
        /// every CARD_VERTICAL_MOVE_TICK up or down, as cells are taller than they are wide.
        /// </summary>
        private void MoveCards(long now)
        {
            bool moveHorizontal = now >= lastHorizontalMoveTime + CARD_HORIZONTAL_MOVE_TICK;
            bool moveVertical = now >= lastVerticalMoveTime + CARD_VERTICAL_MOVE_TICK;

            for (int i = 0; i < lastCard; i++)
            {
                Card card = cards[i];

                if (moveHorizontal)
                {
                    card.x += Math.Sign(card.destinationX - card.x);
                }
                if (moveVertical)
                {
                    card.y += Math.Sign(card.destinationY - card.y);
                }
            }

            if (moveHorizontal)
            {
                lastHorizontalMoveTime = now;
            }
            if (moveVertical)
            {
                lastVerticalMoveTime = now;
            }
        }
    }
}
