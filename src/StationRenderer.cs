/*
 * Draws the station screens. Draw paints the current room and then, when the UI is shown, the
 * quit, log, transmission and walk controls and the transmissions. DrawRoom picks a room by
 * GameState.room and falls back to the main room for any other value. The three pirate-port
 * mini-game rooms skip the space background and hand off to renderers built once in the
 * constructor. The main and database rooms render the 3D station map; the other rooms draw a fixed
 * scene and then panels placed around midScreenX and midScreenY.
 */
using Game.Spacejack;

namespace Game {
    internal class StationRenderer {
        /// <summary>
        /// Set only through ShowOnScreenPrompt while the main room is drawn, and read at the end of
        /// that same pass.
        /// </summary>
        char onScreenPromptKey;
        string onScreenPrompt;
        /// <summary>
        /// The room is drawn first so the general controls land on top of it.
        /// </summary>
        public void Draw() {
            DrawRoom();

            if (ProgramState.showUi) {
                DrawGeneralUi();
            }
        }

        /// <summary>
        /// Built once and reused every frame, so any state these renderers hold carries over
        /// between frames.
        /// </summary>
        RockBlaster.RockBlasterRenderer rockBlasterRenderer;
        MazeBase.MazeBaseRenderer mazeBaseRenderer;
        SpacejackRenderer spacejackRenderer;

        public StationRenderer() {
            rockBlasterRenderer = new RockBlaster.RockBlasterRenderer();
            mazeBaseRenderer = new MazeBase.MazeBaseRenderer();
            spacejackRenderer = new SpacejackRenderer();
        }

        public void DrawRoom() {
            // The system and entity are looked up once here; isPiratePort then picks the pirate
            // map in Draw3D and the pirate pages in the database room.
            var system = GameUtil.GetCurrentSystem();
            var entity = GameUtil.GetCurrentEntity(system);
            var isPiratePort = GameUtil.IsEntityPiratePort(system, entity);

            // The mini-game rooms draw their own full screens, so only the other rooms get the
            // space background beneath them.
            if(GameState.room != Constant.PIRATE_PORT_SPACEJACK_ROOM && GameState.room != Constant.PIRATE_PORT_ROCK_BLASTER_ROOM && GameState.room != Constant.PIRATE_PORT_MAZE_BASE_ROOM) {
                SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
            }

            switch(GameState.room) {
                case Constant.STATION_MAIN_ROOM:
                // Sharing the main-room case with default means an unrecognised room value still
                // draws the main room.
                default:
                    DrawMainRoom(entity, isPiratePort);
                    break;

                case Constant.STATION_SCRAP_ROOM:
                    DrawScrapRoom();
                    break;

                case Constant.STATION_BAR_ROOM:
                    DrawBarRoom();
                    break;

                case Constant.STATION_PARTS_ROOM:
                    DrawPartsRoom();
                    break;

                case Constant.STATION_ADDONS_ROOM:
                    DrawAddonsRoom();
                    break;

                case Constant.STATION_DATABASE_ROOM:
                    DrawDatabaseRoom(isPiratePort);
                    break;

                #region Pirate Port Rooms
                case Constant.PIRATE_PORT_ENTRANCE:
                    DrawPirateRoom();
                    break;

                case Constant.PIRATE_PORT_ROCK_BLASTER_ROOM:
                    rockBlasterRenderer.Draw();
                    break;

                case Constant.PIRATE_PORT_MAZE_BASE_ROOM:
                    mazeBaseRenderer.Draw();
                    break;

                case Constant.PIRATE_PORT_SPACEJACK_ROOM:
                    spacejackRenderer.Draw();
                    break;

                case Constant.PIRATE_PORT_BANK:
                    DrawBankRoom();
                    break;

                #endregion

                case Constant.STATION_ADMINISTRATION_ROOM:
                    DrawAdministrationRoom(entity);
                    break;
            }
        }

        /// <summary>
        /// Renders the 3D station and then, with the UI shown, the station name at the top left and
        /// the chits at the top right.
        /// </summary>
        void DrawMainRoom(Entity entity, bool isPiratePort) {
            Draw3D(isPiratePort);

            if (ProgramState.showUi) {
                Graphics2D.DrawButton(entity.name, ProgramState.actionInterfaceColour, 0, 0, 2);

                string chitsString;
                // When a fine is owed, it follows the chits after " - ", so the player sees both
                // amounts.
                if (GameState.fine > 0) {
                    chitsString = ProgramState.language.GetText("chits") + ": " + Constant.CHIT_DISPLAY + GameState.chits.ToString() + " - " + Constant.CHIT_DISPLAY + GameState.fine.ToString();
                } else {
                    chitsString = ProgramState.language.GetText("chits") + ": " + Constant.CHIT_DISPLAY + GameState.chits.ToString();
                }

                // The x is screenWidth minus the text length minus 6, which right-aligns the
                // button; for example, width 100 and a 20-character string give x 74.
                Graphics2D.DrawButton(chitsString, ProgramState.actionInterfaceColour, ProgramState.screenWidth - chitsString.Length - 6, 0, 2);

                #region Decide Which On Screen Prompt To Display
                // Cleared every pass so a prompt from an earlier angle never lingers. The angle
                // bands below do not overlap, and an angle in a gap such as 100 shows no prompt.
                onScreenPrompt = null;

                if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30) {
                    // The same band offers the addons shop on stations with an even inEntity and
                    // the parts shop on odd ones; for example, inEntity 4 gives the addons shop.
                    if ((GameState.inEntity % 2) == 0) {
                        ShowOnScreenPrompt(ProgramState.language.GetText("addonsShop"), Constant.ADDONS_SHOP_KEY);
                    } else {
                        ShowOnScreenPrompt(ProgramState.language.GetText("partsShop"), Constant.PARTS_SHOP_KEY);
                    }
                }

                if (GameState.stationTorusAngle >= 145 && GameState.stationTorusAngle <= 170) {
                    ShowOnScreenPrompt(ProgramState.language.GetText("leave"), Constant.LEAVE_KEY);
                }

                if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260) {
                    ShowOnScreenPrompt(ProgramState.language.GetText("database"), Constant.DATABASE_KEY);
                }

                if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210) {
                    ShowOnScreenPrompt(ProgramState.language.GetText("scrapShop"), Constant.SCRAP_DEALER_KEY);
                }

                if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300) {
                    // The bar's name key is picked from six variants by inEntity % 6, for example
                    // inEntity 7 gives "bar1", as the bar's own title does.
                    ShowOnScreenPrompt(ProgramState.language.GetText("bar" + (GameState.inEntity % 6).ToString()), Constant.BAR_KEY);
                }

                if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345) {
                    ShowOnScreenPrompt(ProgramState.language.GetText("bank"), Constant.BANK_KEY);
                }
                #endregion

                // The prompt button carries the key stored with the text, so the label and the key
                // always come from the same ShowOnScreenPrompt call.
                if (onScreenPrompt != null) {
                    Graphics2D.DrawButton(onScreenPrompt, ProgramState.actionInterfaceColour, (short)ProgramState.halfMidScreenX, (short)ProgramState.midScreenY, 1, onScreenPromptKey);
                }
            }
        }

        void DrawScrapRoom() {
            ImageDrawUtil.DrawScene(Resource.scrapScene);

            if (ProgramState.showUi) {
                DrawShop(ProgramState.language.GetText("scrapShop"));
            }
        }

        /// <summary>
        /// inEntity % 3 picks the bar: 0 is the arcade with the rock blaster button, 1 is the
        /// arcade with the maze base button, and 2 is the plain bar. For example, inEntity 5 gives
        /// the plain bar. Both arcade buttons use the key 'a'.
        /// </summary>
        void DrawBarRoom() {
            if (GameState.inEntity % 3 == 0) {
                ImageDrawUtil.DrawScene(Resource.barcadeScene);
                if(ProgramState.showUi) {
                    Graphics2D.DrawButton(ProgramState.language.GetText("rockBlaster"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25,(short)(ProgramState.midScreenY - 13), 0, 'a');
                }
            } else if (GameState.inEntity % 3 == 1) {
                ImageDrawUtil.DrawScene(Resource.barcadeScene);
                if (ProgramState.showUi) {
                    Graphics2D.DrawButton(ProgramState.language.GetText("mazeBase"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25, (short)(ProgramState.midScreenY - 13), 0, 'a');
                }
            } else {
                ImageDrawUtil.DrawScene(Resource.barScene);
            }
            // The news anchor is drawn in every bar variant, over the scene and before the panels.
            ImageDrawUtil.DrawNewsAnchor(92, 3);

            if (ProgramState.showUi) {
                // With no conversation, the panel is the bar's shop. It is titled with the same
                // inEntity % 6 name as the main-room prompt, and the talk, spacejack and work
                // options sit beneath it.
                if(GameState.conversation == null) {
                    DrawShop(ProgramState.language.GetText("bar" + (GameState.inEntity % 6)));

                    Graphics2D.DrawText(ProgramState.language.GetText("talk"), (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY + 10), 't');
                    Graphics2D.DrawText(ProgramState.language.GetText("playSpacejack"), (int)ProgramState.midScreenX - 19, (short)(ProgramState.midScreenY + 10), 'p');
                    Graphics2D.DrawText(ProgramState.language.GetText("work"), (int)ProgramState.midScreenX, (short)(ProgramState.midScreenY + 10), 'o');
                } else {
                    // The dialogue box grows with conversation.lineCount. Its bottom is at 29 +
                    // lineCount, and the action row at 27 + lineCount stays inside it; a 3-line
                    // conversation gives a bottom of 32 and an action row of 30.
                    Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 10, 20, 76, (short)(29 + GameState.conversation.lineCount));

                    // A jobIndex of 0 or more selects a WORK_OPTIONS row, and that row's BarType
                    // picks the delegate's title; a bar type matching no case leaves the title
                    // out.
                    if (GameState.jobIndex > -1) {
                        switch (Constant.WORK_OPTIONS[GameState.jobIndex, (byte)Constant.WorkOptionsProperties.BarType]) {
                            case (byte)Constant.WorkBarType.Science:
                                Graphics2D.DrawText(ProgramState.language.GetText("scienceDelegate"), 11, 21);
                                break;
                            case (byte)Constant.WorkBarType.Tourism:
                                Graphics2D.DrawText(ProgramState.language.GetText("tourismDelegate"), 11, 21);
                                break;
                            case (byte)Constant.WorkBarType.Production:
                                Graphics2D.DrawText(ProgramState.language.GetText("productionDelegate"), 11, 21);
                                break;
                        }
                    } else {
                        Graphics2D.DrawText(ProgramState.language.GetText("randomPatron"), 11, 21);
                    }

                    // The small box from column 11 to 19 frames the portrait drawn at 12,23; the
                    // wider box from column 20 holds the conversation text starting at 21,24.
                    Graphics2D.DrawRoundedBox(0, 11, 23, 19, 27);
                    Graphics2D.DrawRoundedBox(0, 20, 23, 74, (short)(26 + GameState.conversation.lineCount));

                    ImageDrawUtil.DrawCharacterFrame(GameState.conversation.frame, 12, 23);

                    Graphics2D.DrawMultilineText(GameState.conversation.text, 21, 24);

                    // Recruit appears only when the patron can be recruited, and hand in only
                    // while a job is active.
                    if (GameState.conversationCanBeRecruited) {
                        Graphics2D.DrawText(ProgramState.language.GetText("recruit"), 11, (short)(27 + GameState.conversation.lineCount), 'e');
                    }
                    Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), 73, (short)(27 + GameState.conversation.lineCount), 'l');

                    if (GameState.jobIndex > -1) {
                        Graphics2D.DrawText(ProgramState.language.GetText("handIn"), 11, (short)(27 + GameState.conversation.lineCount), 'h');
                    }
                }
            }

            // The marquee is outside the showUi check, so the headline still scrolls when the UI
            // is hidden.
            Graphics2D.DrawMarquee(GameState.headline, (short)(ProgramState.screenWidth - 33), 7, ProgramState.screenWidth - 18);
        }

        void DrawPartsRoom() {
            ImageDrawUtil.DrawScene(Resource.partsScene);

            if (ProgramState.showUi) {
                DrawShop(ProgramState.language.GetText("partsShop"));
            }
        }

        /// <summary>
        /// Lists every ADDONS_MENU row from midScreenY downwards. The arrow sits at midScreenY +
        /// menuChoice, so menuChoice is the row index itself; for example, choice 2 points at the
        /// third addon.
        /// </summary>
        void DrawAddonsRoom() {
            ImageDrawUtil.DrawScene(Resource.addonsScene);

            if (ProgramState.showUi) {
                Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, (short)(ProgramState.midScreenX - 40), (short)(ProgramState.midScreenY - 5), (short)(ProgramState.midScreenX + 20), (short)(ProgramState.midScreenY + 12));
                Graphics2D.DrawText(ProgramState.language.GetText("addonsShop"), (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY - 4));
                Graphics2D.DrawRightText(Constant.CHIT_DISPLAY + GameState.chits.ToString(), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 4));

                Graphics2D.DrawRightText(ProgramState.language.GetText("buy"), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 2));
                Graphics2D.DrawCharacter(Constant.ARROW_SELECTOR_COLOUR, '→', (int)ProgramState.midScreenX - 23, (short)(ProgramState.midScreenY + GameState.menuChoice));

                for (short i = 0; i < Constant.ADDONS_MENU.GetLength(0); i++) {
                    // Each row's AddonType picks its label; a type with no case here still gets
                    // its price but no name.
                    switch (Constant.ADDONS_MENU[i, (byte)Constant.AddonsMenuProperties.AddonType]) {
                        #region Thrusters
                        case (byte)Constant.AddonType.PinkThrusters:
                            Graphics2D.DrawText(ProgramState.language.GetText("pinkThrustersAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.CyanThrusters:
                            Graphics2D.DrawText(ProgramState.language.GetText("cyanThrustersAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.MintThrusters:
                            Graphics2D.DrawText(ProgramState.language.GetText("mintThrustersAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;
                        #endregion

                        #region Other Addons
                        case (byte)Constant.AddonType.Grabber:
                            Graphics2D.DrawText(ProgramState.language.GetText("grabberAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.WormHole:
                            Graphics2D.DrawText(ProgramState.language.GetText("wormHoleAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.Zoom:
                            Graphics2D.DrawText(ProgramState.language.GetText("zoomDriveAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.RadiationCompensator:
                            Graphics2D.DrawText(ProgramState.language.GetText("radiationCompensatorAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.FuelPump:
                            Graphics2D.DrawText(ProgramState.language.GetText("fuelPumpAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;

                        case (byte)Constant.AddonType.ZippEngine:
                            Graphics2D.DrawText(ProgramState.language.GetText("zippEngineAddon"), (int)ProgramState.midScreenX - 22, (short)(ProgramState.midScreenY + i));
                            break;
                            #endregion
                    }

                    // The price is taken from ADDONS_MENU as it stands, unlike DrawShop, which
                    // adjusts prices per station.
                    Graphics2D.DrawRightText(Constant.CHIT_DISPLAY + Constant.ADDONS_MENU[i, (byte)Constant.AddonsMenuProperties.BuyPrice], (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY + i));
                }

                Graphics2D.DrawText(ProgramState.language.GetText("leave"), (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY + 10), 'l');
            }
        }

        /// <summary>
        /// Renders the 3D station behind a database panel that shows page GameState.databasePage
        /// from the pirate or the regular table.
        /// </summary>
        void DrawDatabaseRoom(bool isPiratePort) {
            Draw3D(isPiratePort);

            if (ProgramState.showUi) {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, (short)(ProgramState.midScreenX - 30), (short)(ProgramState.midScreenY - 10), (short)(ProgramState.midScreenX + 30), (short)(ProgramState.midScreenY + 10));
                Graphics2D.DrawText(ProgramState.language.GetText("database"), (int)ProgramState.midScreenX - 29, (short)(ProgramState.midScreenY - 9));
                
                if(isPiratePort) {
                    // The table's second dimension gives the lines per page, drawn one row apart
                    // from midScreenY - 7.
                    for (short i = 0; i < ProgramState.language.pirateDatabase.GetLength(1); i++) {
                        Graphics2D.DrawText(ProgramState.language.pirateDatabase[GameState.databasePage, i], (int)ProgramState.midScreenX - 29, (short)(ProgramState.midScreenY - 7 + i));
                    }

                    // draw image
                    for (short i = 0; i < 60; i++) {
                        for (short j = 0; j < 14; j++) {
                            // databaseFadeImage is a 60 by 14 grid over the text area, whose
                            // corner is at midScreenX - 29, midScreenY - 7. Each true cell draws a
                            // blank in colour 15 over the text beneath it; for example, cell [0,0]
                            // hides the first character of the first line.
                            if (GameState.databaseFadeImage[i, j]) {
                                Graphics2D.DrawCharacterRaw(15, ' ', (int)ProgramState.midScreenX + i - 29, (short)(ProgramState.midScreenY + j - 7));
                            }
                        }
                    }

                    // The page label counts from 1 against the table's first dimension, so page
                    // index 0 of 5 pages reads as page 1 of 5.
                    Graphics2D.DrawRightText(ProgramState.language.GetText("page", GameState.databasePage + 1, ProgramState.language.pirateDatabase.GetLength(0)), (short)(ProgramState.midScreenX + 28), (short)(ProgramState.midScreenY + 8));
                } else {
                    for (short i = 0; i < ProgramState.language.database.GetLength(1); i++) {
                        Graphics2D.DrawText(ProgramState.language.database[GameState.databasePage, i], (int)ProgramState.midScreenX - 29, (short)(ProgramState.midScreenY - 7 + i));
                    }
                    // draw image
                    for (short i = 0; i < 60; i++) {
                        for (short j = 0; j < 14; j++) {
                            if (GameState.databaseFadeImage[i, j]) {
                                Graphics2D.DrawCharacterRaw(15, ' ', (int)ProgramState.midScreenX + i - 29, (short)(ProgramState.midScreenY + j - 7));
                            }
                        }
                    }

                    Graphics2D.DrawRightText(ProgramState.language.GetText("page", GameState.databasePage + 1, ProgramState.language.database.GetLength(0)), (short)(ProgramState.midScreenX + 28), (short)(ProgramState.midScreenY + 8));
                }

                Graphics2D.DrawText(ProgramState.language.GetText("leave"), (int)ProgramState.midScreenX - 29, (short)(ProgramState.midScreenY + 8), 'l');
            }
        }

        void DrawPirateRoom() {
            ImageDrawUtil.DrawScene(Resource.pirateScene);

            if (ProgramState.showUi) {
                DrawShop(ProgramState.language.GetText("pirateHideout"));
            }
        }

        void DrawBankRoom() {
            ImageDrawUtil.DrawScene(Resource.bankScene);

            if (ProgramState.showUi) {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, (short)(ProgramState.midScreenX - 20), (short)(ProgramState.midScreenY - 5), (short)(ProgramState.midScreenX + 20), (short)(ProgramState.midScreenY + 8));
                Graphics2D.DrawText(ProgramState.language.GetText("bank"), (int)ProgramState.midScreenX - 19, (short)(ProgramState.midScreenY - 4));

                Graphics2D.DrawText(ProgramState.language.GetText("you") + ": " + Constant.CHIT_DISPLAY + GameState.chits.ToString(), (short)(ProgramState.midScreenX - 18), (short)(ProgramState.midScreenY - 1));
                Graphics2D.DrawRightText(ProgramState.language.GetText("inBank") + ": " + Constant.CHIT_DISPLAY + GameState.bankChits.ToString(), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 1));
                Graphics2D.DrawCentreText(ProgramState.language.GetText("increase"), (short)ProgramState.midScreenX, (short)(ProgramState.midScreenY + 1), 'i');
                Graphics2D.DrawCentreText(Constant.CHIT_DISPLAY + GameState.bankTransactionSize.ToString(), (short)ProgramState.midScreenX, (short)(ProgramState.midScreenY + 2));
                Graphics2D.DrawCentreText(ProgramState.language.GetText("decrease"), (short)ProgramState.midScreenX, (short)(ProgramState.midScreenY + 3), 'e');

                Graphics2D.DrawText(ProgramState.language.GetText("withdraw"), (int)ProgramState.midScreenX - 18, (short)(ProgramState.midScreenY + 4), 'w');
                Graphics2D.DrawRightText(ProgramState.language.GetText("deposit"), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY + 4), 'd');
                Graphics2D.DrawText(ProgramState.language.GetText("leave"), (int)ProgramState.midScreenX - 19, (short)(ProgramState.midScreenY + 6), 'l');
            }
        }

        void DrawAdministrationRoom(Entity entity) {
            ImageDrawUtil.DrawScene(Resource.administrationScene);

            if (ProgramState.showUi) {
                // The official's portrait uses frame 31 when GameState.doggos is set, and frame 26
                // otherwise.
                ImageDrawUtil.DrawCharacterFrame((byte)(GameState.doggos ? 31 : 26), (int)ProgramState.midScreenX - 3, 16);

                // This colour-4 box is two cells wider on each side than the action panel drawn
                // next and one row taller at each end, so it shows as a frame around it.
                Graphics2D.DrawRoundedBox(4, (short)(ProgramState.midScreenX - 42), (short)(ProgramState.midScreenY - 6), (short)(ProgramState.midScreenX + 42), (short)(ProgramState.midScreenY + 9));

                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, (short)(ProgramState.midScreenX - 40), (short)(ProgramState.midScreenY - 5), (short)(ProgramState.midScreenX + 40), (short)(ProgramState.midScreenY + 8));
                Graphics2D.DrawText(ProgramState.language.GetText("administration"), (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY - 4));

                Graphics2D.DrawRightText(ProgramState.language.GetText("you") + ": " + Constant.CHIT_DISPLAY + GameState.chits.ToString(), (short)(ProgramState.midScreenX + 38), (short)(ProgramState.midScreenY - 4));
                Graphics2D.DrawRightText(ProgramState.language.GetText("yourBank") + ": " + Constant.CHIT_DISPLAY + GameState.bankChits.ToString(), (short)(ProgramState.midScreenX + 38), (short)(ProgramState.midScreenY - 3));

                // The two fine lines are filled in with the fine amount and with the station's
                // name.
                Graphics2D.DrawCentreText(ProgramState.language.GetText("fine1", GameState.fine), (short)ProgramState.midScreenX, (short)(ProgramState.midScreenY - 1));
                Graphics2D.DrawCentreText(ProgramState.language.GetText("fine2", entity.name), (short)ProgramState.midScreenX, (short)(ProgramState.midScreenY + 1));

                Graphics2D.DrawText(ProgramState.language.GetText("pay"), (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY + 6), 'p');
                Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), (int)ProgramState.midScreenX + 38, (short)(ProgramState.midScreenY + 6), 'l');
            }
        }

        /// <summary>
        /// Sets GameState.currentMap to the pirate or the regular station map, so any code reading
        /// currentMap afterwards sees the map chosen here. While recalculating3dGeometry is set,
        /// the render is skipped and that frame has no 3D view.
        /// </summary>
        public void Draw3D(bool isPiratePort) {
            GameState.currentMap = (isPiratePort) ? GameState.pirateSpaceStationMap : GameState.spaceStationMap;

            if (!GameState.recalculating3dGeometry) {
                Graphics3D.Render3D(GameState.currentMap, false);
            }
        }

        /// <summary>
        /// Only the last call in a pass counts, because each call overwrites both the text and the
        /// key.
        /// </summary>
        void ShowOnScreenPrompt(string prompt, char key) {
            onScreenPrompt = prompt;
            onScreenPromptKey = key;
        }

        /// <summary>
        /// Shared shop panel. It shows six rows of GameState.currentMenu, at offsets -2 to 3 around
        /// menuChoice. The chosen entry always sits at offset 0, on row midScreenY - 2 beside the
        /// arrow, so the list scrolls under a fixed arrow.
        /// </summary>
        void DrawShop(string title) {           
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, (short)(ProgramState.midScreenX - 40), (short)(ProgramState.midScreenY - 10), (short)(ProgramState.midScreenX + 20), (short)(ProgramState.midScreenY + 12));
            Graphics2D.DrawText(title, (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY - 9));

            string chitsString = ProgramState.language.GetText("chits") + ": " + Constant.CHIT_DISPLAY + GameState.chits.ToString();
            Graphics2D.DrawColouredText(chitsString, Constant.INVERTED_NEUTRAL_COLOUR, (int)ProgramState.midScreenX + 18 - chitsString.Length, (short)(ProgramState.midScreenY - 9));

            Graphics2D.DrawRightText(ProgramState.language.GetText("you"), (short)(ProgramState.midScreenX + 7), (short)(ProgramState.midScreenY - 7));
            Graphics2D.DrawRightText(ProgramState.language.GetText("buy"), (short)(ProgramState.midScreenX + 12), (short)(ProgramState.midScreenY - 7));
            Graphics2D.DrawRightText(ProgramState.language.GetText("sell"), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 7));

            if (GameState.currentMenu != null) {
                for (int i = -2; i <= 3; i++) {
                    // Out-of-range indices wrap by one menu length; for example, with 5 entries
                    // and menuChoice 0, offset -2 gives j = -2 + 5 = 3.
                    int j = GameState.menuChoice + i;

                    if (j < 0) {
                        j += GameState.currentMenu.GetLength(0);
                    }

                    if (j >= GameState.currentMenu.GetLength(0)) {
                        j -= GameState.currentMenu.GetLength(0);
                    }

                    Graphics2D.DrawText(ProgramState.language.GetTileName((byte)GameState.currentMenu[j].ItemId), (int)ProgramState.midScreenX - 19, (short)(ProgramState.midScreenY - 2 + i * 2));

                    // A separator is drawn above every row but the first.
                    if(i > -2) {
                        Graphics2D.DrawLine(15, (int)ProgramState.midScreenX - 20, (short)(ProgramState.midScreenY - 3 + i * 2), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 3 + i * 2));
                    }

                    int itemAmount = InventoryUtil.GetAmount(GameState.inventory, (byte)GameState.currentMenu[j].ItemId);

                    // The held amount is drawn in the inverted colour when the player has at least
                    // one.
                    Graphics2D.DrawColouredText("x" + itemAmount.ToString(), (itemAmount > 0) ? Constant.INVERTED_NEUTRAL_COLOUR : Constant.NEUTRAL_COLOUR, (int)ProgramState.midScreenX + 2, (short)(ProgramState.midScreenY - 2 + i * 2));

                    // A BuyPrice below 0 marks an item the shop won't sell, so only its sell price
                    // is shown. Both prices pass through the per-station adjustment by inEntity.
                    if (GameState.currentMenu[j].BuyPrice > -1) {
                        Graphics2D.DrawRightText(Constant.CHIT_DISPLAY + GameUtil.AdjustBuyPrice(GameState.currentMenu[j].BuyPrice, GameState.inEntity), (short)(ProgramState.midScreenX + 12), (short)(ProgramState.midScreenY - 2 + i * 2));
                    }

                    Graphics2D.DrawRightText(Constant.CHIT_DISPLAY + GameUtil.AdjustSellPrice(GameState.currentMenu[j].SellPrice, GameState.inEntity), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY - 2 + i * 2));
                }

                Graphics2D.DrawCharacter(Constant.ARROW_SELECTOR_COLOUR, '→', (int)ProgramState.midScreenX - 20, (short)(ProgramState.midScreenY - 2));

                //item draw
                Graphics2D.DrawRoundedBox(0, (short)(ProgramState.midScreenX - 39), (short)(ProgramState.midScreenY - 5), (short)(ProgramState.midScreenX - 21), (short)(ProgramState.midScreenY + 3));
                // The picture shows the chosen entry, indexed straight by menuChoice rather than
                // the wrapped j.
                ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], (int)ProgramState.midScreenX - 38, (short)(ProgramState.midScreenY - 4));
            }

            //lines
            Graphics2D.DrawLine(15, (int)ProgramState.midScreenX + 1, (short)(ProgramState.midScreenY - 7), (short)(ProgramState.midScreenX + 1), (short)(ProgramState.midScreenY + 4));
            Graphics2D.DrawLine(15, (int)ProgramState.midScreenX + 8, (short)(ProgramState.midScreenY - 7), (short)(ProgramState.midScreenX + 8), (short)(ProgramState.midScreenY + 4));
            Graphics2D.DrawLine(15, (int)ProgramState.midScreenX + 13, (short)(ProgramState.midScreenY - 7), (short)(ProgramState.midScreenX + 13), (short)(ProgramState.midScreenY + 4));

            Graphics2D.DrawColouredText(ProgramState.language.GetText("buyHelp"), Constant.INVERTED_NEUTRAL_COLOUR, (int)ProgramState.midScreenX - 19, (short)(ProgramState.midScreenY + 6));

            string sellHelpText = ProgramState.language.GetText("sellHelp");
            Graphics2D.DrawColouredText(sellHelpText, Constant.INVERTED_NEUTRAL_COLOUR, (int)ProgramState.midScreenX + 18 - sellHelpText.Length, (short)(ProgramState.midScreenY + 6));

            Graphics2D.DrawLine(15, (int)ProgramState.midScreenX - 39, (short)(ProgramState.midScreenY + 8), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY + 8));
            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), (short)(ProgramState.midScreenX + 18), (short)(ProgramState.midScreenY + 10), 'l');
        }
    

        /// <summary>
        /// The general controls, then the context controls, then the transmissions, each drawn over
        /// the one before.
        /// </summary>
        void DrawGeneralUi() {
            DrawGeneralControls();
            DrawContextControls();
            UiUtil.DrawTransmissions();
        }

        void DrawGeneralControls() {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, Constant.QUIT_KEY);
        }

        void DrawContextControls() {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, Constant.LOG_KEY);
            // The transmission icon is added only while flashTransmission is false, so the icon
            // blinks as that flag toggles.
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : Constant.TRANSMISSION_ICON), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, Constant.RADIO_KEY);

            // The walk hint is shown only in the main room.
            if (GameState.room == Constant.STATION_MAIN_ROOM) {
                Graphics2D.DrawText(ProgramState.language.GetText("walk"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2);
            }
        }
    }
}
