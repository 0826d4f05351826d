/*
 * Draws mini-game graphics as coloured characters through Graphics2D: a jagged round rock shape,
 * playing card faces and patterned card backs. Every method takes a centre or reference point in
 * character cells. Card methods shift it to the top-left corner before drawing the rounded
 * outline, then place symbols at offsets from that corner. Cards can be upright or sideways, using
 * CARD_WIDTH by CARD_HEIGHT from MiniGameConstant or 14 by 5.
 */
using System;

using static Game.MiniGameConstant;

namespace Game
{
    internal class MiniGameDrawUtil
    {
        /// <summary>
        /// Draws rays from (x, y) out to the radius and clips each cell to the given bounds, which
        /// include the top and left edges and exclude the bottom and right edges.
        /// </summary>
        public static void DrawRock(short frontColour, short backColour, int x, int y, int radius, char character, int angle, int topBound, int bottomBound, int leftBound, int rightBound)
        {
            var middleRadius = radius / 2;

            // Casts 18 rays, one every 20 degrees, each rotated by the caller's angle.
            for (var theta = 0; theta < 360; theta += 20)
            {
                var currentRadius = radius;

                // Rays at 0, 60, 120, 180, 240 and 300 degrees stop at half the radius, giving six
                // notches; with radius 6 those rays reach 3 cells and the other twelve reach 6.
                if (theta % 60 == 0)
                {
                    currentRadius = middleRadius;
                }

                // Starts at 1, so the centre cell is drawn once, after the loop.
                for (int i = 1; i <= currentRadius; i++)
                {
                    var shiftX = (int)(Math.Sin((angle + theta) * Constant.DEGREES_TO_RADIANS) * i);
                    // The vertical offset is halved, so the rock is half as tall as it is wide,
                    // matching character cells that are taller than they are wide.
                    var shiftY = (int)(-Math.Cos((angle + theta) * Constant.DEGREES_TO_RADIANS) * i * 0.5);

                    if (x + shiftX >= leftBound &&
                        x + shiftX < rightBound &&
                        y + shiftY >= topBound &&
                        y + shiftY < bottomBound)
                    {
                        Graphics2D.DrawCharacter(frontColour, backColour, character, x + shiftX, y + shiftY);
                    }
                }
            }

            if (x >= leftBound &&
                x < rightBound &&
                y >= topBound &&
                y < bottomBound)
            {
                Graphics2D.DrawCharacter(frontColour, backColour, character, x, y);
            }
        }

        /// <summary>
        /// Draws the rounded outline, then the rank character and suit symbol near the top-left and
        /// bottom-right corners in the suit's colour.
        /// </summary>
        public static void DrawPlayingCardFront(byte card, int x, int y, bool sideways)
        {
            var cardWidth = sideways ? 14 : CARD_WIDTH;
            var cardHeight = sideways ? 5 : CARD_HEIGHT;

            // Turns the centre point into the top-left corner; upright this shifts by 5 and 3
            // cells.
            x -= cardWidth / 2;
            y -= cardHeight / 2;

            Graphics2D.DrawRoundedBox(15, x, y, x + cardWidth, y + cardHeight);

            // Rank 1 to 13 from the card code; for example SPADES_QUEEN 50 gives 50 % 13 + 1 = 12,
            // which is drawn as 'Q'.
            var cardValue = (byte)((card % 13) + 1);
            char value;

            switch (cardValue)
            {
                case 1: value = 'A'; break;
                case 11: value = 'J'; break;
                case 12: value = 'Q'; break;
                case 13: value = 'K'; break;
                // Ranks 2 to 9 are one digit, so their first character is the whole value; rank 10
                // takes its own branch below.
                default: value = cardValue.ToString()[0]; break;
            }

            char symbol;
            short cardColour;

            // Suit comes from the block of 13 the card falls in; hearts and diamonds share colour
            // 4, and clubs and spades share colour 0.
            if (card < 13)
            {
                symbol = '\u2665';
                cardColour = 4;
            }
            else if (card < 26)
            {
                symbol = '\u2666';
                cardColour = 4;
            }
            else if (card < 39)
            {
                symbol = '\u2663';
                cardColour = 0;
            }
            else
            {
                symbol = '\u2660';
                cardColour = 0;
            }

            // Ten needs two characters, '1' and '0', so the symbols and the lower-right value
            // shift one cell further from the corner than for other ranks.
            if (cardValue == 10)
            {
                // Sideways, the symbol sits beside the rank on the same row, so it moves right to
                // clear the two-character "10".
                if (sideways)
                {
                    Graphics2D.DrawCharacter(cardColour, symbol, x + 3, y + 1);
                    Graphics2D.DrawCharacter(cardColour, symbol, x + cardWidth - 4, y + cardHeight - 2);
                } 
                else
                {
                    Graphics2D.DrawCharacter(cardColour, symbol, x + 1, y + 2);
                    Graphics2D.DrawCharacter(cardColour, symbol, x + cardWidth - 2, y + cardHeight - 3);
                }

                Graphics2D.DrawCharacter(cardColour, value, x + 1, y + 1);
                Graphics2D.DrawCharacter(cardColour, value, x + cardWidth - 3, y + cardHeight - 2);

                Graphics2D.DrawCharacter(cardColour, '0', x + 2, y + 1);
                Graphics2D.DrawCharacter(cardColour, '0', x + cardWidth - 2, y + cardHeight - 2);

                return;
            }
            else
            {
                if (sideways)
                {
                    Graphics2D.DrawCharacter(cardColour, symbol, x + 2, y + 1);
                    Graphics2D.DrawCharacter(cardColour, symbol, x + cardWidth - 3, y + cardHeight - 2);
                }
                else
                {
                    Graphics2D.DrawCharacter(cardColour, symbol, x + 1, y + 2);
                    Graphics2D.DrawCharacter(cardColour, symbol, x + cardWidth - 2, y + cardHeight - 3);
                }

                Graphics2D.DrawCharacter(cardColour, value, x + 1, y + 1);
                Graphics2D.DrawCharacter(cardColour, value, x + cardWidth - 2, y + cardHeight - 2);
            }
        }

        /// <summary>
        /// Draws the rounded outline and fills the inside with a checkerboard of shade characters
        /// in the given colour.
        /// </summary>
        public static void DrawPlayingCardBack(int x, int y, bool sideways, short colour)
        {
            var cardWidth = sideways ? 14 : CARD_WIDTH;
            var cardHeight = sideways ? 5 : CARD_HEIGHT;

            x -= cardWidth / 2;
            y -= cardHeight / 2;

            Graphics2D.DrawRoundedBox(15, x, y, x + cardWidth, y + cardHeight);

            // Both loops skip the outline's border cells.
            for (int i = x + 1; i < x + cardWidth - 1; i++)
            {
                for (int j = y + 1; j < y + cardHeight - 1; j++)
                {
                    // A cell is filled when its column and row are both even or both odd, using
                    // screen coordinates, so the pattern lines up across cards drawn at different
                    // positions.
                    if (j % 2 == 0)
                    {
                        if (i % 2 == 0)
                        {
                            Graphics2D.DrawCharacter(colour, '▓', i, j);
                        }
                    }
                    else if (i % 2 == 1)
                    {
                        Graphics2D.DrawCharacter(colour, '▓', i, j);
                    }
                }
            }
        }
    }
}
