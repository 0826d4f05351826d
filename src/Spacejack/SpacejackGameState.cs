namespace Game.Spacejack
{
    /// <summary>
    /// Shared mutable state for the card game, read by the processor, the renderer and
    /// MiniGameUtil. Players are numbered 0 bottom (the player), 1 left, 2 top, 3 right; 4 is
    /// nobody.
    /// </summary>
    class SpacejackGameState
    {
        /// <summary>
        /// 0 waits for the deal, 1 deals, 2 is the player's turn, 3 places the player's bet, 4 has
        /// the others drawing, 5 the others betting, 6 shows who won.
        /// </summary>
        public static byte mode;

        /// <summary>
        /// How many cards of the opening deal have gone out, two to each player in turn.
        /// </summary>
        public static byte dealCounter;
        public static int pot;

        public static bool playerBottomFold;
        public static bool playerLeftFold;
        public static bool playerTopFold;
        public static bool playerRightFold;

        /// <summary>
        /// -1 until the player has bet this round.
        /// </summary>
        public static int playerBottomBet;
        public static int playerLeftBet;
        public static int playerTopBet;
        public static int playerRightBet;

        public static int lastHighestBet;

        /// <summary>
        /// How many cards are on the table; cards[lastCard] is the next one dealt.
        /// </summary>
        public static byte lastCard;

        /// <summary>
        /// How many cards each hand holds.
        /// </summary>
        public static byte playerBottomLastCard;
        public static byte playerLeftLastCard;
        public static byte playerTopLastCard;
        public static byte playerRightLastCard;

        /// <summary>
        /// Marks the faces already dealt, so the deck holds each card once.
        /// </summary>
        public static bool[] cardsInPlay;
        public static Card[] cards;
        public static Card[] playerBottomHand;
        public static Card[] playerLeftHand;
        public static Card[] playerTopHand;
        public static Card[] playerRightHand;

        /// <summary>
        /// The patron who bets next while the others bet, 1 to 3.
        /// </summary>
        public static byte playerBetting;
        public static byte playerWon;

        public static byte leftFrame;
        public static byte topFrame;
        public static byte rightFrame;
    }
}
