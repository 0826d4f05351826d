/*
 * Draws each frame from the shared static state without changing any of it, so the screen follows
 * whatever mode and card list SpacejackProcessor last left. Card positions are the current x and y
 * that MoveCards steps towards each destination, so a dealt card appears to slide out from the
 * deck. Prompts are chosen by mode alone, and the result text by playerWon once the round ends.
 */
using static Game.Spacejack.SpacejackGameState;

namespace Game.Spacejack
{
    /// <summary>
    /// Draws the card table: the patrons, every card on the table at its current place, then the
    /// pot, the chits and the keys for the current step of the round.
    /// </summary>
    class SpacejackRenderer
    {
        public void Draw()
        {
            int x = ProgramState.midScreenX;
            int y = ProgramState.midScreenY;

            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x - 50, y - 19, x + 50, y + 19);
            ImageDrawUtil.DrawCharacterFrame(leftFrame, x - 58, y - 4);
            ImageDrawUtil.DrawCharacterFrame(topFrame, x - 3, y - 28);
            ImageDrawUtil.DrawCharacterFrame(rightFrame, x + 52, y - 4);

            // The deck stays in the middle of the table until the round is over.
            if (mode < 6)
            {
                MiniGameDrawUtil.DrawPlayingCardBack(x, y, false, 4);
            }

            // Cards are drawn in deal order up to lastCard, so a later card covers any earlier one
            // it overlaps.
            for (int i = 0; i < lastCard; i++)
            {
                Card card = cards[i];

                // Finish sets shown on every dealt card, so once mode reaches 6 the patrons' hands
                // are drawn face up too.
                if (card.shown)
                {
                    MiniGameDrawUtil.DrawPlayingCardFront(card.face, card.x, card.y, card.sideways);
                }
                else
                {
                    MiniGameDrawUtil.DrawPlayingCardBack(card.x, card.y, card.sideways, 4);
                }
            }

            Graphics2D.DrawText(ProgramState.language.GetText("spacejack"), x - 50, y - 21);
            Graphics2D.DrawRightText(ProgramState.language.GetText("chits") + ": " + Constant.CHIT_DISPLAY + GameState.chits, x + 50, y - 21);
            Graphics2D.DrawCentreText(Constant.CHIT_DISPLAY + pot, x, y + 5);
            // The leave prompt appears in every mode because leaving is handled by the station,
            // not by the mode switch.
            Graphics2D.DrawText(ProgramState.language.GetText("leave"), x - 50, y + 21, 'l');

            // Mode 1 has no case, so no key prompt appears during the opening deal.
            switch (mode)
            {
                case 0:
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("deal"), x, y + 21, 'd');
                    break;
                case 2:
                    // This matches the processor's five-card limit; at five cards only bet and
                    // fold are offered.
                    if (playerBottomLastCard < 5)
                    {
                        Graphics2D.DrawText(ProgramState.language.GetText("drawCard"), x - 30, y + 21, 'd');
                    }
                    Graphics2D.DrawText(ProgramState.language.GetText("bet"), x + 5, y + 21, 'b');
                    Graphics2D.DrawText(ProgramState.language.GetText("fold"), x + 15, y + 21, 'f');
                    break;
                case 3:
                    // The processor raises playerBottomBet to lastHighestBet every frame in mode
                    // 3, so the figure shown never drops below the highest bet.
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("betChits", playerBottomBet), x, y + 7);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("placeBet"), x, y + 21, 'p');
                    break;
                case 4:
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("otherPlayersDrawing"), x, y + 21);
                    break;
                case 5:
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("otherPlayersBetting"), x, y + 21);
                    break;
                case 6:
                    // playerWon stays 4 when every hand has folded or gone over 21, because a
                    // score of -1 never beats the starting best of -1; that case falls to the
                    // default.
                    switch (playerWon)
                    {
                        case 0:
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("youWin"), x, y - 7);
                            // Finish has already added this pot to the chits, so the chit count at
                            // the top includes it.
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("winnings", pot), x, y + 7);
                            break;
                        case 1:
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("leftWin", ProgramState.language.GetText(GameState.doggos ? "doggo" : "catto")), x, y - 7);
                            break;
                        case 2:
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("topWin"), x, y - 7);
                            break;
                        case 3:
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("rightWin"), x, y - 7);
                            break;
                        default:
                            Graphics2D.DrawCentreText(ProgramState.language.GetText("noWin"), x, y - 7);
                            break;
                    }
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("playAgain"), x, y + 21, 'p');
                    break;
            }
        }
    }
}
