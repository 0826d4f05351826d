/*
 * Draws the transmissions panel for the entry at GameState.viewingTransmission, or an empty-state
 * box when there is none. The panel's boxes extend down by the entry's lineCount. The sender
 * portrait switches between two static frames when its frame is already static, the communications
 * component flag is set, or a static timer has not yet expired. The text is scrambled when that
 * flag is set or the current system has interference and no radiation compensator addon is fitted.
 * A position counter and a scroll hint are drawn below.
 */
using System;

namespace Game
{    
    class TransmissionsRenderer
    {
        /// <summary>
        /// Kept per instance, and the scramble is rebuilt on every Draw call, so scrambled text
        /// changes from frame to frame.
        /// </summary>
        private readonly Random random;

        public TransmissionsRenderer()
        {
            this.random = new Random();
        }

        public void Draw()
        {
            if (ProgramState.showUi == true)
            {
                Transmission transmission = null;
                // A null list, or an index at or past Count, leaves transmission null and shows
                // the empty state.
                if (GameState.transmissions != null && GameState.viewingTransmission < GameState.transmissions.Count)
                {
                    transmission = GameState.transmissions[GameState.viewingTransmission];
                }

                int lineCount = 0;
                if (transmission == null)
                {
                    Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 1, 10, 67, 19);
                    Graphics2D.DrawText(ProgramState.language.GetText("transmissions"), 2, 11, 'r');
                    Graphics2D.DrawRoundedBox(0, 2, 13, 10, 17);
                    Graphics2D.DrawRoundedBox(0, 11, 13, 65, 16);
                    Graphics2D.DrawText(ProgramState.language.GetText("noTransmissions"), 12, 14);
                }
                else
                {
                    lineCount = transmission.lineCount;
                    // The bottom coordinate of the outer and text boxes grows by lineCount, e.g.
                    // 19 becomes 22 for 3 lines.
                    Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 1, 10, 67, 19 + lineCount);
                    Graphics2D.DrawText(ProgramState.language.GetText("transmissions"), 2, 11, 'r');
                    Graphics2D.DrawRoundedBox(0, 2, 13, 10, 17);
                    Graphics2D.DrawRoundedBox(0, 11, 13, 65, 16 + lineCount);
               
                    // Resolve static                    
                    if (transmission.frame == 24 || transmission.frame == 25 || GameState.shipComponents[ComponentType.COMMUNICATIONS] == true || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis())
                    {
                        // Frames 24 and 25 are the two static frames, and the flash toggle chooses
                        // between them, so the static alternates at the flash rate.
                        ImageDrawUtil.DrawCharacterFrame(ProgramState.flash == true ? (byte)24 : (byte)25, 3, 13);
                    }
                    else
                    {
                        ImageDrawUtil.DrawCharacterFrame(transmission.frame, 3, 13);
                    }                    
                    
                    if (GameState.shipComponents[ComponentType.COMMUNICATIONS] || (GameUtil.SystemHasInterference(GameState.systems[GameState.inSystem]) && AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.RadiationCompensator) == false))
                    {
                        // interference
                        string transmissionWithStatic = "";
                        // The text is split on the break marker so the markers are never
                        // scrambled; each line gets the marker back afterwards, including one
                        // after the last line.
                        string[] lines = transmission.text.Split("<br/>");
                        foreach (string line in lines)
                        {
                            for (int i = 0; i < line.Length; i++)
                            {
                                // For each character, values 0, 1 and 2 each have a 1 in 10 chance
                                // and replace it with a random uppercase letter, lowercase letter
                                // or digit; the other 7 in 10 keep it.
                                switch (this.random.Next(10))
                                {
                                    case 0:
                                        {
                                            // 65 is 'A' and 97 is 'a' in ASCII, and 48 is '0'.
                                            transmissionWithStatic = transmissionWithStatic + (char)(65 + this.random.Next(26));
                                            break;
                                        }
                                    case 1:
                                        {
                                            transmissionWithStatic = transmissionWithStatic + (char)(97 + this.random.Next(26));
                                            break;
                                        }
                                    case 2:
                                        {
                                            transmissionWithStatic = transmissionWithStatic + (char)(48 + this.random.Next(10));
                                            break;
                                        }
                                    default:
                                        {
                                            transmissionWithStatic = transmissionWithStatic + line[i];
                                            break;
                                        }
                                }
                            }
                            transmissionWithStatic = transmissionWithStatic + "<br/>";
                        }
                        Graphics2D.DrawMultilineText(transmissionWithStatic, 12, 14);
                    }
                    else
                    {
                        // clear
                        Graphics2D.DrawMultilineText(transmission.text, 12, 14);
                    }
                }

                if (GameState.transmissions != null && GameState.transmissions.Count > 0)
                {
                    // The counter is one-based, so index 0 of 5 reads as transmission 1 of 5. It
                    // sits one row below the text box and moves down with lineCount.
                    Graphics2D.DrawText(ProgramState.language.GetText("transmission", GameState.viewingTransmission + 1, GameState.transmissions.Count), 11, 17 + lineCount);
                    // The scroll hint appears only when there is more than one transmission to
                    // move between.
                    if (GameState.transmissions.Count > 1)
                    {
                        Graphics2D.DrawRightText(ProgramState.language.GetText("scrollTransmissions"), 65, 17 + lineCount);
                    }
                }
            }
        }
    }
}
