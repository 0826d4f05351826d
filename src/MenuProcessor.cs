/*
 * Drives the title screen and its sub-menus once per frame: Process picks one input handler by
 * mode, then always runs the quit check and the timers. Dev mode edits a 32 by 32 image, item mode
 * steps a debug item number, and otherwise ProgramState.menuMode selects the title, play,
 * generation, options, credits or delete-confirmation handler. Handlers move between menus by
 * setting menuMode, mostly through the Choose methods, which beep and reset GameState.windowScale
 * to 0 so ProcessTimers can grow the new window back to full size. Generation and saving run on
 * shared Task objects held by WriteUtil, which ProcessTimers replaces once they complete, and
 * which the generation and quit handlers check before acting.
 */
using System;
using System.IO;

namespace Game {
    class MenuProcessor {
        /// <summary>
        /// One shared generator for every cosmos name; GenerateCosmosName is static, so it cannot
        /// use instance state.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// Millisecond timestamps of the last firing of each ProcessTimers clock; they start at 0,
        /// so every clock fires on the first call.
        /// </summary>
        private long lastStarTime, lastGenerationTime, lastSystemUpdate, lastCloudsUpdate, lastWindowUpdate;

        private readonly Beeper beeper;
        private readonly Input input;
        public MenuProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            // The buttons start just below the screen; ProcessTimers slides them up into place.
            ProgramState.menuButtonPosition = ProgramState.screenHeight;
        }

        /// <summary>
        /// Only one of dev mode, item mode and menu input is handled per frame, in that priority;
        /// the q check and the timers run whatever the mode.
        /// </summary>
        public void Process() {
            if (ProgramState.devMode) {
                ProcessDevMode();
            } else if (ProgramState.itemMode) {
                ProcessItemMode();
            } else {
                ProcessMenuInput();
            }
            // Runs after the mode handler, so a q press both triggers the handler's own reaction
            // (such as returning to the title) and reaches ChooseQuit in the same frame.
            ProcessGeneralInput();
            ProcessTimers();
        }

        private void ProcessGeneralInput() {
            if (input.qKey) {
                ChooseQuit();
            }
        }

        /// <summary>
        /// A menuMode value matching none of these cases gets no input handling, though the timers
        /// and q check still run.
        /// </summary>
        private void ProcessMenuInput() {
            switch (ProgramState.menuMode) {
                case Constant.MENU_TITLE:
                    ProcessMenuBarInput();
                    break;
                case Constant.MENU_PLAY:
                    ProcessPlayInput();
                    break;
                case Constant.MENU_GENERATION:
                    ProcessGenerationInput();
                    break;
                case Constant.MENU_OPTIONS:
                    ProcessOptionsInput();
                    break;
                case Constant.MENU_CREDITS:
                    ProcessCreditsInput();
                    break;
                case Constant.MENU_CONFIRM_DELETE:
                    ProcessConfirmDeleteInput();
                    break;
            }
        }

        /// <summary>
        /// The else-if chain means only the first matching key acts per frame. Options are not
        /// offered in dev mode, and the link key is ignored under Unity.
        /// </summary>
        private void ProcessMenuBarInput() {
            if (input.pKey) {
                ChoosePlay();
            } else if (input.gKey) {
                ChooseGeneration();
            } else if (input.cKey) {
                ChooseCredits();
            } else if (input.oKey && !ProgramState.devMode) {
                ChooseOptions();
            } else if (input.dKey && !ProgramState.isUnity) {
                beeper.BeepAcknowledge();
                ProgramUtil.OpenLink(ProgramState.language.GetText("discordLink"));
            }
        }

        /// <summary>
        /// The back, up, down and action checks are separate ifs, so several can act in one frame.
        /// </summary>
        private void ProcessPlayInput() {
            if (input.lKey || input.escapeKey || input.qKey || input.xKey) {
                beeper.BeepAcknowledge();
                ProgramState.menuMode = Constant.MENU_TITLE;
            }
            // Wraps from the top to the last entry: with 3 cosmoses, index 0 becomes 2. With an
            // empty list this sets the index to -1, which is why p and t check the length first.
            if (input.upKey || input.wKey) {
                beeper.BeepAcknowledge();
                if (GameState.highlightedCosmos > 0) {
                    GameState.highlightedCosmos--;
                } else {
                    GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
                }
            }
            // Wraps from the last entry to 0; with an empty list, 0 < -1 fails and the index is
            // set to 0.
            if (input.downKey || input.sKey) {
                beeper.BeepAcknowledge();
                if (GameState.highlightedCosmos < GameState.cosmosInfos.Length - 1) {
                    GameState.highlightedCosmos++;
                } else {
                    GameState.highlightedCosmos = 0;
                }
            }
            if (input.pKey && GameState.cosmosInfos.Length > 0) {
                ChooseCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
            } else if (input.gKey) {
                ChooseGeneration();
            } else if (input.tKey && GameState.cosmosInfos.Length > 0) {
                ChooseDelete();
            }
        }

        /// <summary>
        /// While a save or generation task is running, every key is swallowed and only produces a
        /// warning, so the menu cannot be left or a second generation started.
        /// </summary>
        private void ProcessGenerationInput() {
            if (WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running || WriteUtil.generationThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                if (input.GetAnyKey()) {
                    ProgramUtil.SetWarning(ProgramState.language.GetText("warnSaving"));
                }
                return;
            }

            if (input.lKey || input.escapeKey || input.qKey || input.xKey) {
                beeper.BeepAcknowledge();
                ProgramState.menuMode = Constant.MENU_TITLE;
            }
            // The savingTick and task checks repeat the guard above so a generation starts only
            // after the save screen countdown has reached 0. The return skips the remaining keys
            // for this frame.
            if (input.gKey) {
                if (ProgramState.savingTick <= 0 && WriteUtil.saveThread.Status != global::System.Threading.Tasks.TaskStatus.Running && WriteUtil.generationThread.Status != global::System.Threading.Tasks.TaskStatus.Running) {
                    Generate(GameState.desiredCosmosName);
                }
                return;
            } else if (input.pKey) {
                ChoosePlay();
            } else if (input.rKey) {
                // Rerolls the proposed name without starting generation; g then generates using
                // whatever name is current.
                GameState.desiredCosmosName = GenerateCosmosName();
            } else if (input.dKey) {
                GameState.doggos = true;
            } else if (input.cKey) {
                GameState.doggos = false;
            }
        }

        /// <summary>
        /// Joins a random prefix directly to a random suffix, then adds a space and a random galaxy
        /// type name. Each Random.Next(n) picks an index from 0 to n-1, so every array must be
        /// non-empty.
        /// </summary>
        private static string GenerateCosmosName() {
            return Constant.COSMOS_NAME_PREFIXES[random.Next(Constant.COSMOS_NAME_PREFIXES.Length)] + Constant.COSMOS_NAME_SUFFIXES[random.Next(Constant.COSMOS_NAME_SUFFIXES.Length)] + " " + Constant.GALAXY_TYPE_NAMES[random.Next(Constant.GALAXY_TYPE_NAMES.Length)];
        }

        private void ProcessOptionsInput() {
            // Windows under Unity uses the Unity list, Windows otherwise the Windows list, and
            // every other platform the Linux list; optionsChoice indexes into whichever list this
            // picks.
            string[] options = ProgramState.isWindows ? (ProgramState.isUnity ? Constant.UNITY_OPTIONS : Constant.WINDOWS_OPTIONS) : Constant.LINUX_OPTIONS;

            //back to main menu
            if (input.oKey || input.lKey || input.escapeKey || input.qKey || input.xKey) {
                // The config is written only if a left or right press happened since ChooseOptions
                // cleared the flag.
                beeper.BeepAcknowledge();
                if (ProgramState.optionsModified) {
                    WriteUtil.SaveConfig();
                }
                ProgramState.menuMode = Constant.MENU_TITLE;
            }
            //scroll up options
            if (input.upKey || input.wKey) {
                beeper.BeepMessage();
                // Wraps: with 5 options, moving up from 0 selects 4.
                if (ProgramState.optionsChoice > 0) {
                    ProgramState.optionsChoice--;
                } else {
                    ProgramState.optionsChoice = options.Length - 1;
                }
            }
            //scroll down options
            else if (input.downKey || input.sKey) {
                beeper.BeepMessage();
                if (ProgramState.optionsChoice < options.Length - 1) {
                    ProgramState.optionsChoice++;
                } else {
                    ProgramState.optionsChoice = 0;
                }
            }

            //decrement option value
            else if (input.leftKey || input.aKey) {
                // Left moves each setting to its lower or "off" value; boolean settings are set,
                // not toggled, so repeated presses change nothing further.
                beeper.BeepMessage();
                switch (options[ProgramState.optionsChoice]) {
                    case "language":
                        // The selector wraps to the last language from 0, and the language is
                        // switched immediately so the menu redraws in it; the byte cast limits how
                        // many languages the selector can address.
                        if (ProgramState.availableLanguages.Count > 0) {
                            if (ProgramState.languageSelector > 0) {
                                ProgramState.languageSelector--;
                            } else {
                                ProgramState.languageSelector = (byte)(ProgramState.availableLanguages.Count - 1);
                            }
                            InitialisationUtil.SwitchLanguage(ProgramState.availableLanguages[ProgramState.languageSelector]);
                        }
                        break;
                    case "autosave":
                        ProgramState.autosaveInterval = Constant.AUTOSAVE_SHORT;
                        break;
                    case "obfuscateSave":
                        ProgramState.obfuscatePlayerData = false;
                        break;
                    case "transitionCinematics":
                        GameState.transitionCinematics = false;
                        break;
                    case "interfaceBeep":
                        ProgramState.beeperOn = false;
                        break;
                    case "linuxWindowRefresh":
                        ProgramState.refreshLinuxTerminalOnDraw = false;
                        break;
                    case "musicMode":
                        // musicMode clamps at 0 here and at MAX_MUSIC_MODE when incrementing; it does
                        // not wrap.
                        if (ProgramState.musicMode > 0) {
                            ProgramState.musicMode--;
                        }
                        break;
                    case "neutralInterfaceColour":
                        // The new colour depends only on the current code, stepping backwards
                        // through a fixed cycle; codes outside the listed cases, including gaps
                        // such as 4 and 7, reset to teal.
                        switch (ProgramState.neutralInterfaceColour) {
                            case 0:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                            case 1:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_BLACK;
                                break;
                            case 2:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                            case 3:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_GREEN;
                                break;
                            case 5:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_TURQUOISE;
                                break;
                            case 6:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_PURPLE;
                                break;
                            case 8:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_GOLD;
                                break;
                            case 9:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_DARK_GREY;
                                break;
                            case 10:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_CYAN;
                                break;
                            case 11:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_MINT;
                                break;
                            default:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                        }
                        break;
                    case "actionInterfaceColour":
                        // Same backward cycle as the neutral colour, applied to the action colour.
                        switch (ProgramState.actionInterfaceColour) {
                            case 0:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                            case 1:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_BLACK;
                                break;
                            case 2:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                            case 3:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_GREEN;
                                break;
                            case 5:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_TURQUOISE;
                                break;
                            case 6:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_PURPLE;
                                break;
                            case 8:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_GOLD;
                                break;
                            case 9:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_DARK_GREY;
                                break;
                            case 10:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_CYAN;
                                break;
                            case 11:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_MINT;
                                break;
                            default:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                        }
                        break;
                    case "highlightCharacterMode":
                        ProgramState.highlightCharacterMode = false;
                        break;
                }
                // Set after any left press, even on an option with no case here, so leaving the
                // menu then saves the config.
                ProgramState.optionsModified = true;
            }
            //increment option value
            else if (input.rightKey || input.dKey) {
                // Right mirrors the left branch, moving each setting to its higher or "on" value.
                beeper.BeepMessage();
                switch (options[ProgramState.optionsChoice]) {
                    case "language":
                        // Wraps from the last language back to 0, then applies the language at
                        // once.
                        if (ProgramState.availableLanguages.Count > 0) {
                            if (ProgramState.languageSelector < ProgramState.availableLanguages.Count - 1) {
                                ProgramState.languageSelector++;
                            } else {
                                ProgramState.languageSelector = 0;
                            }
                            InitialisationUtil.SwitchLanguage(ProgramState.availableLanguages[ProgramState.languageSelector]);
                        }
                        break;
                    case "autosave":
                        ProgramState.autosaveInterval = Constant.AUTOSAVE_LONG;
                        break;
                    case "obfuscateSave":
                        ProgramState.obfuscatePlayerData = true;
                        break;
                    case "transitionCinematics":
                        GameState.transitionCinematics = true;
                        break;
                    case "interfaceBeep":
                        ProgramState.beeperOn = true;
                        break;
                    case "linuxWindowRefresh":
                        ProgramState.refreshLinuxTerminalOnDraw = true;
                        break;
                    case "musicMode":
                        if (ProgramState.musicMode < Constant.MAX_MUSIC_MODE) {
                            ProgramState.musicMode++;
                        }
                        break;
                    case "neutralInterfaceColour":
                        // Steps forwards through a fixed cycle; unlisted codes fall to blue.
                        switch (ProgramState.neutralInterfaceColour) {
                            case 0:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                            case 1:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_GREEN;
                                break;
                            case 2:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_TURQUOISE;
                                break;
                            case 3:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_PURPLE;
                                break;
                            case 5:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_GOLD;
                                break;
                            case 6:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_DARK_GREY;
                                break;
                            case 8:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_CYAN;
                                break;
                            case 9:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_MINT;
                                break;
                            case 10:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                            case 11:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_BLACK;
                                break;
                            default:
                                ProgramState.neutralInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                        }
                        break;
                    case "actionInterfaceColour":
                        // Same forward cycle as the neutral colour, applied to the action colour.
                        switch (ProgramState.actionInterfaceColour) {
                            case 0:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                            case 1:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_GREEN;
                                break;
                            case 2:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_TURQUOISE;
                                break;
                            case 3:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_PURPLE;
                                break;
                            case 5:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_GOLD;
                                break;
                            case 6:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_DARK_GREY;
                                break;
                            case 8:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_CYAN;
                                break;
                            case 9:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_MINT;
                                break;
                            case 10:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_TEAL;
                                break;
                            case 11:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_BLACK;
                                break;
                            default:
                                ProgramState.actionInterfaceColour = Constant.COLOUR_CODE_BLUE;
                                break;
                        }
                        break;
                    case "highlightCharacterMode":
                        ProgramState.highlightCharacterMode = true;
                        break;
                }
                ProgramState.optionsModified = true;
            }
        }

        private void ProcessCreditsInput() {
            if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey) {
                beeper.BeepAcknowledge();
                ProgramState.menuMode = Constant.MENU_TITLE;
            }
        }

        /// <summary>
        /// Both outcomes end in ChoosePlay, which rereads the cosmos files, so the list shown
        /// afterwards reflects the deletion.
        /// </summary>
        private void ProcessConfirmDeleteInput() {
            if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey) {
                beeper.BeepAcknowledge();
                ChoosePlay();
            } else if (input.sKey) {
                beeper.BeepAcknowledge();
                // Deletes the highlighted entry by its display name; the confirm screen is reached
                // only from the play menu with a non-empty list.
                WriteUtil.DeleteCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
                // Moving the highlight up keeps it on a neighbouring entry; ChoosePlay then clamps
                // it to the new list length. Deleting entry 0 of 1 leaves 0, which ChoosePlay
                // turns into -1 for the now empty list.
                if (GameState.highlightedCosmos > 0) {
                    GameState.highlightedCosmos--;
                }
                ChoosePlay();
            }
        }

        //planet dev mode
        private void ProcessDevMode() {
            //escape
            if (input.pKey) {
                ChoosePlay();
            }

            //move cursor
            if (input.leftKey && ProgramState.devCursorX > 0) {
                ProgramState.devCursorX--;
            }
            if (input.rightKey && ProgramState.devCursorX < 31) {
                ProgramState.devCursorX++;
            }
            if (input.upKey && ProgramState.devCursorY > 0) {
                ProgramState.devCursorY--;
            }
            if (input.downKey && ProgramState.devCursorY < 31) {
                ProgramState.devCursorY++;
            }

            //change colour
            if (input.ctrlUpKey) {
                // devColour wraps between 0 and DEV_LAST_COLOUR in both directions.
                if (ProgramState.devColour > 0) {
                    ProgramState.devColour--;
                } else {
                    ProgramState.devColour = Constant.DEV_LAST_COLOUR;
                }
            }
            if (input.ctrlDownKey) {
                if (ProgramState.devColour < Constant.DEV_LAST_COLOUR) {
                    ProgramState.devColour++;
                } else {
                    ProgramState.devColour = 0;
                }
            }


            //draw with cursor
            if (input.enterKey || input.spaceKey) {
                ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY] = ProgramState.devColour;
            }

            //floodfill with colour
            if (input.fKey && ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY] != ProgramState.devColour) {
                beeper.BeepAcknowledge();
                Fill(ProgramState.devCursorX, ProgramState.devCursorY, ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY], ProgramState.devColour);
            }

            //sample a colour
            if (input.gKey) {
                beeper.BeepAcknowledge();
                // Picks up the colour under the cursor as the brush, including the transparent
                // code.
                ProgramState.devColour = ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY];
            }

            //clear
            if (input.cKey) {
                beeper.BeepAcknowledge();
                // A fresh array is all zeros, so clearing resets every cell to colour code 0.
                ProgramState.devImage = new short[32, 32];
            }

            //log image contents
            if (input.oKey) {
                beeper.BeepAcknowledge();
                OutputDevImageToConsole();
            }
        }

        /// <summary>
        /// Writes the grid to standard error as 32 lines, one per y, with x running left to right.
        /// Every cell is followed by a comma, so a row reads like "3,3, ," with a trailing comma.
        /// </summary>
        private void OutputDevImageToConsole() {
            string devImageString;
            for (int y = 0; y < 32; y++) {
                devImageString = "";
                for (int x = 0; x < 32; x++) {
                    short colourCode = ProgramState.devImage[x, y];
                    // Transparent cells are written blank so the rows keep their comma layout.
                    if (colourCode == Graphics2D.Transparent) {
                        devImageString += " ,";
                    } else {
                        devImageString += colourCode.ToString() + ",";
                    }
                }
                Console.Error.WriteLine(devImageString);
            }
        }

        /// <summary>
        /// Recursive four-way flood fill: each cell inside the grid that still holds the replace
        /// colour is recoloured, then its left, right, upper and lower neighbours are tried.
        /// Recolouring before recursing stops a cell being visited twice; a full 32 by 32 region
        /// can nest up to 1024 calls deep.
        /// </summary>
        private void Fill(int x, int y, short replace, short replaceWith) {
            if (x >= 0 && x < 32 && y >= 0 && y < 32 && ProgramState.devImage[x, y] == replace) {
                ProgramState.devImage[x, y] = replaceWith;

                Fill(x - 1, y, replace, replaceWith);
                Fill(x + 1, y, replace, replaceWith);
                Fill(x, y - 1, replace, replaceWith);
                Fill(x, y + 1, replace, replaceWith);
            }
        }

        /// <summary>
        /// debugItem is kept between 0 and 255; i leaves item mode, and the next frame goes back to
        /// menu input.
        /// </summary>
        private void ProcessItemMode() {
            if (input.leftKey && ProgramState.debugItem > 0) {
                ProgramState.debugItem--;
            }
            if (input.rightKey && ProgramState.debugItem < 255) {
                ProgramState.debugItem++;
            }
            if (input.iKey) {
                ProgramState.itemMode = false;
            }
        }

        /// <summary>
        /// Several independent clocks share one reading of the time; each fires when its interval
        /// has passed since its last firing and then restarts from the current time, so missed
        /// intervals are not caught up.
        /// </summary>
        private void ProcessTimers() {
            long currentTime = ProgramUtil.GetMillis();
            if (currentTime >= lastGenerationTime + Constant.GENERATION_TICK_TIME) {
                //restart threads, since the Task object cannot be reused for some reason
                if (WriteUtil.generationThread.IsCompleted) {
                    WriteUtil.generationThread = new global::System.Threading.Tasks.Task(CosmosGenerator.Start);
                } else if (WriteUtil.saveThread.IsCompleted) {
                    WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
                }

                //decrement save screen tick
                if (ProgramState.savingTick > 0) {
                    ProgramState.savingTick--;
                }

                lastGenerationTime = currentTime;
            }
            // Each input tick advances the title animation: the stars scroll, the title grows by
            // 0.01 up to its maximum size and moves down 0.5 until it reaches midScreenY - 12.
            if (currentTime >= lastStarTime + Constant.INPUT_TICK_TIME) {
                ProgramState.menuStarsX++;
                if (ProgramState.menuZoom < Constant.MENU_TITLE_MAX_SIZE) {
                    ProgramState.menuZoom += 0.01f;
                }
                if (ProgramState.menuTitlePosition < ProgramState.midScreenY - 12) {
                    ProgramState.menuTitlePosition += 0.5f;
                }
                // The buttons start at screenHeight and rise 0.5 per tick; with a screen height of
                // 40 and an offset of 10 they stop at 30 after 20 ticks.
                if (ProgramState.menuButtonPosition > ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET) {
                    ProgramState.menuButtonPosition += -0.5f;
                }
                lastStarTime = currentTime;
            }
            if (currentTime >= lastSystemUpdate + Constant.INPUT_TICK_TIME) {
                // The menu planet turns one degree per tick, kept within 0..359; there may be no
                // planet, hence the null check.
                if (GameState.menuPlanet != null) {
                    GameState.menuPlanet.angle++;
                    if (GameState.menuPlanet.angle >= 360) {
                        GameState.menuPlanet.angle -= 360;
                    }
                }
                lastSystemUpdate = currentTime;
            }
            if (currentTime >= lastCloudsUpdate + Constant.GENERATION_TICK_TIME) {
                GameUtil.ProcessClouds(ref GameState.planetCloudMap, Constant.PLANET_CLOUD_MAP_WIDTH, Constant.DEFAULT_CLOUD_MAP_HEIGHT);
                lastCloudsUpdate = currentTime;
            }
            // Uses a fixed 20 ms interval and a strict comparison, unlike the other clocks. The
            // scale grows until it reaches at least 1, so the last step may overshoot 1.
            if (currentTime > lastWindowUpdate + 20) {
                if (GameState.windowScale < 1) {
                    GameState.windowScale += Constant.WINDOW_SCALE_RATE;
                }
                lastWindowUpdate = currentTime;
            }
        }

        /// <summary>
        /// Rebuilds the cosmos list from the saved files each time the play menu is opened, so
        /// deletions and new generations show up.
        /// </summary>
        private void ChoosePlay() {
            beeper.BeepAcknowledge();
            ProgramState.loading = true;
            GameState.windowScale = 0f;
            //retrieve all cosmos data files

            FileInfo[] cosmosFiles = ReadUtil.GetCosmoses();

            //load each cosmos' info
            CosmosInfo[] unsortedCosmosInfos = new CosmosInfo[cosmosFiles.Length];
            int index = 0;
            foreach (FileInfo cosmosFile in cosmosFiles) {
                unsortedCosmosInfos[index] = ReadUtil.GetCosmosInfo(cosmosFile.FullName, cosmosFile.Name);
                index++;
            }

            //sort cosmos info
            if (unsortedCosmosInfos.Length > 0) {
                // Sorting is given the index range 0 to Length - 1, so an empty array is passed
                // through instead, avoiding a range of 0 to -1.
                GameState.cosmosInfos = ReadUtil.SortCosmosInfos(unsortedCosmosInfos, 0, unsortedCosmosInfos.Length - 1);
            } else {
                GameState.cosmosInfos = unsortedCosmosInfos;
            }

            // Keeps the highlight inside the new list. With 2 entries and a highlight of 4 it
            // becomes 1; with no entries Length - 1 is -1, so the highlight becomes -1 and the
            // play handler's length checks keep it from being used.
            if (GameState.highlightedCosmos > GameState.cosmosInfos.Length - 1) {
                GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
            } else if (GameState.highlightedCosmos < 0) {
                GameState.highlightedCosmos = 0;
            }

            GameState.windowScale = 0f;
            ProgramState.loading = false;
            ProgramState.menuMode = Constant.MENU_PLAY;
        }

        /// <summary>
        /// The player is reset before loading, so loaded data is not mixed with the previous
        /// session. On failure the error beep sounds and the menu stays as it was.
        /// </summary>
        private void ChooseCosmos(string prettyFileName) {
            GameUtil.ResetPlayer();

            //load cosmos
            if (ReadUtil.LoadCosmos(prettyFileName)) {
                beeper.BeepAcknowledge();
                ProgramUtil.SetMessage(ProgramState.language.GetText("playing"));

                InitialiseGame();
                ProgramState.mode = Constant.MODE_PLAY;
            } else {
                beeper.BeepError();
            }
        }

        private void InitialiseGame() {
            // The seeking location and perspective start equal to the current ones, so no travel
            // is under way at the start.
            GameState.seekingLocation = GameState.location;
            GameState.seekingPerspective = GameState.perspective;

            Entity currentEntity = GameUtil.GetCurrentEntity();
            if (currentEntity != null) {
                //restore set up character position
                GameState.bodyPosX = currentEntity.lastPlayerX;
                GameState.bodyPosZ = currentEntity.lastPlayerZ;
            }

            // The camera starts on the body rather than gliding to it.
            GameState.camPosX = GameState.bodyPosX;
            GameState.camPosZ = GameState.bodyPosZ;

            // Puts the title at its final size and position, so returning to the menu does not
            // replay the intro animation.
            ProgramState.menuZoom = Constant.MENU_TITLE_MAX_SIZE;
            ProgramState.menuTitlePosition = ProgramState.midScreenY - 12;

            System system = GameUtil.GetCurrentSystem();
            bool entityIsPort = false;
            // The pirate-port check needs both a system and an entity; without either the station
            // is set up as an ordinary one.
            if (system != null && currentEntity != null) {
                entityIsPort = GameUtil.IsEntityPiratePort(system, currentEntity);
            }
            GameUtil.SetUp3DSpaceStation(entityIsPort);
            GameUtil.CheckCosmosForActiveTiles();
        }

        /// <summary>
        /// Each visit to the generation menu proposes a new random name and clears justGenerated.
        /// </summary>
        private void ChooseGeneration() {
            beeper.BeepAcknowledge();
            GameState.justGenerated = false;
            GameState.windowScale = 0f;
            GameState.desiredCosmosName = GenerateCosmosName();
            ProgramState.menuMode = Constant.MENU_GENERATION;
        }

        //begin generation of the cosmos
        private void Generate(string desiredName) {
            beeper.BeepAcknowledge();
            ProgramUtil.SetMessage(ProgramState.language.GetText("generateStart"));

            GameUtil.ResetPlayer();

            // Clears the previous readout and sets the name the generator will use before the task
            // starts, since the task reads shared GameState.
            GameState.cosmosReadout = null;
            GameState.cosmosName = desiredName;
            WriteUtil.generationThread.Start();
            GameState.justGenerated = true;
        }

        /// <summary>
        /// Clearing optionsModified here means only changes made during this visit cause a config
        /// save on leaving.
        /// </summary>
        private void ChooseOptions() {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            ProgramState.optionsModified = false;
            ProgramState.menuMode = Constant.MENU_OPTIONS;
        }

        private void ChooseCredits() {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            ProgramState.menuMode = Constant.MENU_CREDITS;
        }

        private void ChooseDelete() {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            ProgramState.menuMode = Constant.MENU_CONFIRM_DELETE;
        }

        //quit application
        private void ChooseQuit() {
            //cannot quit while saving
            if (WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                ProgramUtil.SetWarning(ProgramState.language.GetText("warnSaving"));
            } else {
                beeper.BeepAcknowledge();
                WriteUtil.SaveConfig();
                ProgramState.mode = Constant.MODE_QUIT;
            }
        }
    }
}
