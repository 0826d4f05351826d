using System;

namespace Game;

using Game.MazeBase;
using Game.RockBlaster;
using Game.Spacejack;

/**
 * Handles the different math required for the space station rooms.
 */
class StationProcessor {

    /**
     * Piratey stuff and pirate clothes are stocked at this port.
     */
    bool isPiratePort = false;
    long lastMoveTime = 0, lastDatabaseFadeTime = 0;

    readonly Random random;

    Beeper beeper;
    Input input;

    /**
     * Defines a minigame processor for "Rock Blaster"
     */
    RockBlasterProcessor rockBlasterProcessor;
    
    /**
     * Defines a minigame processor for "Maze Base"
     */
    MazeBaseProcessor mazeBaseProcessor;

    /**
     * Defines a minigame processor for "Spacejack"
     */
    SpacejackProcessor spacejackProcessor;

    /**
     * Constructor to create a new StationProcessor.
     * 
     * @input   Handles keyboard input.
     * @beeper  Handles beep sounds.
     */
    public StationProcessor(Input input, Beeper beeper) {
        this.input = input;
        this.beeper = beeper;
        rockBlasterProcessor = new RockBlasterProcessor(input, beeper);
        mazeBaseProcessor = new MazeBaseProcessor(input, beeper);
        spacejackProcessor = new SpacejackProcessor(input, beeper);
        random = new Random();
    }

    /**
     * The frames per second equivalent of this update.
     */
    public void Process() {
        long currentTime = ProgramUtil.GetMillis();
        System system = GameUtil.GetCurrentSystem();
        Entity entity = GameUtil.GetCurrentEntity(system);
        isPiratePort = GameUtil.IsEntityPiratePort(system, entity);
        // R opens or closes transmissions in every room.
        if (input.rKey) {
            GameUtil.ToggleTransmissions();
        }
        // Room specific
        switch (GameState.room) {
            case Constant.STATION_DATABASE_ROOM:
                HandleDatabase();
                break;
            case Constant.STATION_BAR_ROOM:
                HandleBar(entity);
                break;
            case Constant.STATION_PARTS_ROOM:
                HandlePartsShop(entity);
                break;
            case Constant.STATION_ADDONS_ROOM:
                HandleAddonShop();
                break;
            // Room 5 and any unknown room value fall through to the promenade, so an invalid room
            // never leaves the player stuck.
            default:
                HandlePromenade(entity, currentTime);
                break;
            case Constant.STATION_SCRAP_ROOM:
                HandleScrapYard(entity);
                break;
            case Constant.PIRATE_PORT_ROCK_BLASTER_ROOM:
                rockBlasterProcessor.Process();
                if (input.lKey) {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.STATION_BAR_ROOM;
                }
                break;
            case Constant.PIRATE_PORT_ENTRANCE:
                HandlePirateShop(entity);
                break;
            case Constant.PIRATE_PORT_SPACEJACK_ROOM:
                spacejackProcessor.Process();
                if (input.lKey) {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.STATION_BAR_ROOM;
                }
                break;
            case Constant.PIRATE_PORT_BANK:
                HandleBank(entity);
                break;
            // Leaving the maze minigame rebuilds the 3D station first, because the maze uses the
            // same 3D view and leaves it changed.
            case Constant.PIRATE_PORT_MAZE_BASE_ROOM:
                mazeBaseProcessor.Process();
                if (input.lKey) {
                    GameUtil.SetUp3DSpaceStation(isPiratePort);
                    GameState.menuChoice = 0;
                    GameState.room = Constant.STATION_BAR_ROOM;
                }
                break;
            case Constant.STATION_ADMINISTRATION_ROOM:
                HandleAdministration();
                break;
        }
        // Both timers run every frame in every room, so the walk animation and the database fade
        // keep moving while a room screen is open.
        ProcessWalkingTimer(currentTime);
        ProcessDatabaseFadeTimer(currentTime);
    }

    /**
     * Chooses between walking around or entering a location or transitioning
     * inside. Also updates the 3D camera when a new position has been set. 
     */
    private void HandlePromenade(Entity entity, long currentTime) {
        
        // NOT typing?
        if (!ProgramState.typing) {
            
            HandleWalking();

            if (input.dKey) {
                NavigateToDatabase();
            }
            else if (input.lKey) {
                NavigateToExit();
            }
            else if (input.aKey || input.pKey) {
                NavigateToAddonsOrParts();
            }
            else if (input.cKey) {
                NavigateToScrapyard();
            }
            else if (input.bKey) {
                NavigateToBar();
            }
            else if (input.kKey) {
                NavigateToBank();
            }
            else if (input.tKey && isPiratePort) {
                NavigateToPirateShop(entity);
            }
            else if (input.spaceKey) {
                // NOTE: When adding new slots (maximum 8 per space station)
                // See Constant.STATION_3D_WALLS and GameUtil.SetUp3DSpaceStation.
                // Database
                if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260) {
                    EnterDatabase();
                }
                // Exit
                if (GameState.stationTorusAngle >= 145 && GameState.stationTorusAngle <= 170) {
                    // An unpaid fine blocks the exit and sends the player to the fines office
                    // (room 12); pirate ports skip this check.
                    if (GameState.fine == 0 || isPiratePort) {
                        ZoomOut();
                    } else {
                        GameState.room = Constant.STATION_ADMINISTRATION_ROOM;
                    }
                }
                // Add-ons / Parts
                if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30) {
                    // Clearing the target stops any auto-walk still running before the room
                    // changes.
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    // Stations with an even inEntity have an add-on shop at this slot and odd ones
                    // a parts shop.
                    if (GameState.inEntity % 2 == 0) {
                        EnterAddonsShop();
                    }
                    else if (GameState.inEntity % 2 == 1) {
                        EnterPartsShop();
                    }
                }
                // Scrapyard
                if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210) {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    EnterScrapyard();
                }
                // Bar
                if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300) {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    EnterBar();
                }
                // Bank
                if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345) {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    EnterBank();
                }
            }
        }
        UpdateCamera();
    }
    /**
     * In the close-up view environment, allow the player to move around.
     */
    private void HandleWalking() {
        // Move
        if (input.upKey || input.wKey) {
            if (GameState.spaceStationWalkAngleOffset > 0) {
                GameState.stationTorusAngle += 1;
            } else {
                GameState.stationTorusAngle -= 1;
            }
        }
        if (input.downKey || input.sKey) {
            if (GameState.spaceStationWalkAngleOffset > 0) {
                GameState.stationTorusAngle -= 1;
            } else {
                GameState.stationTorusAngle += 1;
            }
        }
    }

    /**
     * Toggles the walking animation to go to the space station database or
     * target the space station database.
     */
    private void NavigateToDatabase() {
        if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260) {
            EnterDatabase();
        } else {
            GameState.target3DAngleFrom = 230;
            GameState.target3DAngleTo = 260;
        }
    }

    /**
     * Resets 3D animation and enters the space station database.
     */
    private void EnterDatabase() {
        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
        GameState.room = Constant.STATION_DATABASE_ROOM;
        GameState.currentMenu = null;
        GameState.databasePage = 0;
        // Refreshing the fade restarts the reveal effect for the new page.
        Graphics2D.RefreshDatabaseFade();
    }

    /**
     * Toggles the walking animation to go to the exit or space station overview
     * if near the exit.
     */
    private void NavigateToExit() {
        if (GameState.stationTorusAngle >= 145 && GameState.stationTorusAngle <= 170) {
            if (GameState.fine == 0 || isPiratePort) {
                ZoomOut();
            } else {
                GameState.room = Constant.STATION_ADMINISTRATION_ROOM;
            }
        } else {
            GameState.target3DAngleFrom = 145;
            GameState.target3DAngleTo = 170;
        }
    }

    /**
     * Resets the walking animation values and switches the view back to space 
     * station overview.
     */
    private void ZoomOut() {
        GameState.room = Constant.STATION_MAIN_ROOM;
        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
        GameUtil.Transition(GameState.location, Perspective.Overview);
    }

    /**
     * Toggles the walking animation to go to the add-on / parts shop, switch
     * between the two or target the add-on / parts shop.
     */
    private void NavigateToAddonsOrParts() {
        if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30) {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            // Only the key that matches this station's shop enters it; the other key clears the
            // walk target and does nothing else.
            if ((GameState.inEntity % 2) == 0 && input.aKey) {
                EnterAddonsShop();
            }
            else if ((GameState.inEntity % 2) == 1 && input.pKey) {
                EnterPartsShop();
            }
        } else {
            GameState.target3DAngleFrom = 0;
            GameState.target3DAngleTo = 30;
        }
    }

    /**
     * Exits promenade screen and goes into add-on shop.
     */
    private void EnterAddonsShop() {
        GameState.currentMenu = null;
        GameState.room = Constant.STATION_ADDONS_ROOM;
    }

    /**
     * Exits promenade screen and goes into parts shop.
     */
    private void EnterPartsShop() {
        GameState.room = Constant.STATION_PARTS_ROOM;
        GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
    }

    /**
     * Toggles the walking animation to go to the scrapyard or targets the
     * scrapyard.
     */
    private void NavigateToScrapyard() {
        if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210) {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            EnterScrapyard();
        } else {
            GameState.target3DAngleFrom = 180;
            GameState.target3DAngleTo = 210;
        }
    }

    /**
     * Exits promenade screen and goes into scrapyard.
     */
    private void EnterScrapyard() {
        GameState.room = Constant.STATION_SCRAP_ROOM;
        GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
    }

    /**
     * Toggles the walking animation to go to the bar or targets the
     * bar.
     */
    private void NavigateToBar() {
        if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300) {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            EnterBar();
        } else {
            GameState.target3DAngleFrom = 270;
            GameState.target3DAngleTo = 300;
        }
    }

    /**
     * Exits promenade screen and goes into bar.
     */
    private void EnterBar() {
        GameState.room = Constant.STATION_BAR_ROOM;
        GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
    }

    /**
     * Toggles the walking animation to go to the bank or targets the
     * bank.
     */
    private void NavigateToBank() {
        if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345) {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            EnterBank();
        } else {
            GameState.target3DAngleFrom = 320;
            GameState.target3DAngleTo = 345;
        }
    }

    /**
     * Exits promenade screen and goes into bank.
     */
    private void EnterBank() {
        GameState.room = Constant.PIRATE_PORT_BANK;
    }

    /**
     * Toggles the walking animation to go to the secret pirate shop room
     * and target the secret pirate shop from the hangar bay.
     */
    private void NavigateToPirateShop(Entity entity) {
        if (GameState.stationTorusAngle >= 90 && GameState.stationTorusAngle <= 120) {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            EnterPirateShop(entity);
        } else {
            GameState.target3DAngleFrom = 90;
            GameState.target3DAngleTo = 120;
        }
    }

    /**
     * Inside a pirate port, find the secret pirate shop.
     * Reset angle values and move to the pirate shop.
     */
    private void EnterPirateShop(Entity entity) {
        // The collectible is only given and announced on the first visit to a pirate shop; after
        // that the player goes straight in.
        if (!AttributeUtil.Contains(GameState.collectibles, (byte)253)) {
            AttributeUtil.Add(GameState.collectibles, (byte)253);
            ProgramUtil.SetMessage(ProgramState.language.GetText("collectedCollectible", ProgramState.language.GetTileName(253)));
            GameState.headline = ProgramState.language.GetText("eventCollectible") + entity.name;
        }
        GameState.room = Constant.PIRATE_PORT_ENTRANCE;
        GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);  
    }

    /**
     * Controls when the fade rectangles should "spawn".
     */
    private void ProcessDatabaseFadeTimer(long currentTime) {
        // Every 30 ms, 300 random cells of the 60 by 14 database fade grid are cleared, so the
        // fade wears away over a few ticks. A cell may be picked more than once.
        if (currentTime >= lastDatabaseFadeTime + 30) {
            for (short i = 0; i < 300; i++) {
                GameState.databaseFadeImage[random.Next(60), random.Next(14)] = false;
            }
            lastDatabaseFadeTime = currentTime;
        }
    }

    /**
     * Handles the walking speed and angles required for walking animations
     * for the space station rooms.
     */
    private void ProcessWalkingTimer(long currentTime) {
        // Walking steps run at most once every 50 ms, whatever the frame rate, so each step moves
        // 8 degrees or turns the view 10 degrees.
        if (currentTime >= lastMoveTime + 50) {
            // Should move to target view
            if (GameState.target3DAngleFrom >= 0 && GameState.target3DAngleTo >= 0) {    
                // Once the angle falls inside the target range the auto-walk is cleared; -1 in
                // both bounds means no target is set.
                if (GameState.stationTorusAngle >= GameState.target3DAngleFrom 
                    && GameState.stationTorusAngle <= GameState.target3DAngleTo) {
                    // In range. Deactivate target walk.
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                } else if (GameState.stationTorusAngle < GameState.target3DAngleFrom) {
                    // Still walking
                    if (GameState.spaceStationWalkAngleOffset < 15) {
                        GameState.spaceStationWalkAngleOffset += 10;
                    } else {
                        GameState.stationTorusAngle += 8;
                    }
                } else if (GameState.stationTorusAngle > GameState.target3DAngleTo) {
                    // Still walking
                    if (GameState.spaceStationWalkAngleOffset > -195) {
                        GameState.spaceStationWalkAngleOffset -= 10;
                    } else {
                        GameState.stationTorusAngle -= 8;
                    }
                }
            // Otherwise, default view
            } else {
                // With no target, the view slowly turns back to the default forward facing offset.
                if (GameState.spaceStationWalkAngleOffset < 15) {
                    GameState.spaceStationWalkAngleOffset += 10;
                }
            }
            lastMoveTime = currentTime;
        }
    }

    /**
     * Finally, update the 360 degree angle of where the camera is facing and
     * calculate the new 3D camera position around a cubic donut shaped
     * space station model.
     */
    private void UpdateCamera() {
        // Wrapping must happen before the camera maths and before the next range checks, because
        // walking can push the angle below 0 or past 359.
        GameState.stationTorusAngle = ProgramUtil.WrapValue(GameState.stationTorusAngle);
        // The look direction adds the walk offset to the ring position, so a positive offset faces
        // one way along the ring and a negative offset (down to -195) faces the other way.
        GameState.camera3dAngleY = GameState.stationTorusAngle + GameState.spaceStationWalkAngleOffset;
        double centerX = 24;
        double centerZ = 24;
        double radius = 16;
        // Camera orbits a ring of radius 16 around (24, 24); at angle 0 cos is 1, so X = 24 - 16 =
        // 8 and Z = 24. At 90 degrees X = 24 and Z = 40.
        GameState.camera3dX = centerX + (radius * -Math.Cos(GameState.stationTorusAngle * Constant.DEGREES_TO_RADIANS));
        GameState.camera3dZ = centerZ + (radius * Math.Sin(GameState.stationTorusAngle * Constant.DEGREES_TO_RADIANS));
    }

    /**
     * Handles the add-on shop choices.
     */
    private void HandleAddonShop() {
        if (!ProgramState.typing) {
            if (input.upKey || input.wKey) {
                MoveAddonMenuChoiceUp();
            }
            else if (input.downKey || input.sKey) {
                MoveAddonMenuChoiceDown();
            }
            else if (input.enterKey || input.spaceKey) {
                BuyAddon();
            }
            else if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Exits current shop room and returns to space station promenade.
     */
    private void EnterPromenade() {        
        GameState.menuChoice = 0;
        GameState.room = Constant.STATION_MAIN_ROOM;
    }

    /**
     * Moves the player 1 menu option upward, looping back to the bottom.
     */
    private void MoveAddonMenuChoiceUp() {
        // menuChoice is a byte, so the <= 0 check only catches 0. Going up from the top wraps to
        // the last row.
        if (GameState.menuChoice <= 0) {
            GameState.menuChoice = (byte)(Constant.ADDONS_MENU.GetLength(0) - 1);
        }
        else {
            GameState.menuChoice--;
        }
    }

    /**
     * Moves the player 1 menu option downward, looping back to the top.
     */
    private void MoveAddonMenuChoiceDown() {
        if (GameState.menuChoice >= Constant.ADDONS_MENU.GetLength(0) - 1) {
            GameState.menuChoice = 0;
        }
        else {
            GameState.menuChoice++;
        }
    }

    /**
     * Buys the currently highlighted item from the add-on shop.
     */
    private void BuyAddon() {
        // Is it an engine colour?
        if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.PinkThrusters 
            || Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.MintThrusters
            || Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.CyanThrusters) {
            // Engine colour items are checked against the colour already fitted and are never
            // stored in addons, so buying one replaces the previous colour.
            if ((Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.PinkThrusters && GameState.engineColour == 12)
                || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.MintThrusters && GameState.engineColour == 10)
                || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == (byte)Constant.AddonType.CyanThrusters && GameState.engineColour == 9)) {
                ProgramUtil.SetWarning(ProgramState.language.GetText("alreadyPurchased"));
                return;
            }
            // With buildUnlimited the price is still taken off, so chits can go negative.
            if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1] || GameState.buildUnlimited) {
                switch (Constant.ADDONS_MENU[GameState.menuChoice, 0]) {
                    case (byte)Constant.AddonType.PinkThrusters:
                        GameState.engineColour = 12; // Red
                        break;
                    case (byte)Constant.AddonType.MintThrusters:
                        GameState.engineColour = 10; // Green
                        break;
                    case (byte)Constant.AddonType.CyanThrusters:
                        GameState.engineColour = 9; // Blue
                        break;
                }
                GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
            } else {
                ProgramUtil.SetWarning(ProgramState.language.GetText("noFunds"));
            }
        } else {
            if (AttributeUtil.Contains(GameState.addons, (byte)Constant.ADDONS_MENU[GameState.menuChoice, 0])) {
                ProgramUtil.SetWarning(ProgramState.language.GetText("alreadyPurchased"));
            } else {
                if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1] || GameState.buildUnlimited) {
                    GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                    AttributeUtil.Add(GameState.addons, (byte)Constant.ADDONS_MENU[GameState.menuChoice, 0]);
                } else {
                    ProgramUtil.SetWarning(ProgramState.language.GetText("noFunds"));
                }
            }
        }
    }

    /**
     * Handles the database room screen.
     */
    private void HandleDatabase() {
        // NOT typing?
        if (!ProgramState.typing) {
            if (input.leftKey) {
                if (GameState.databasePage > 0) {
                    GameState.databasePage--;
                    Graphics2D.RefreshDatabaseFade();
                }
            }
            else if (input.rightKey) {
                string[,] database = isPiratePort ? ProgramState.language.pirateDatabase : ProgramState.language.database;
                if (GameState.databasePage < database.GetLength(0) - 1) {
                    GameState.databasePage++;
                    Graphics2D.RefreshDatabaseFade();
                }
            }
            else if (input.lKey) {
                EnterPromenade();
                // Leaving a pirate port database at story point 7 moves the story on to point 8
                // with a transmission from the grog system.
                if (isPiratePort && GameState.storyPoint == StoryConstant.LOOKING_FOR_PIRATE_STATION) {
                    GameUtil.SendTransmission((byte)0, GameState.grogSystem, 
                        ProgramState.language.GetText("grogEnergySignature"));
                    GameState.storyPoint = StoryConstant.LOOKING_FOR_GROG;
                }
            }
        }
        UpdateCamera();
    }

    /**
     * Handles the bar room choices.
     */
    private void HandleBar(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing) {
            if (GameState.conversation == null) {
                if (input.aKey) {
                    beeper.BeepMessage();
                    EnterArcadeCabinet();
                }
                else if (input.tKey) {
                    beeper.BeepMessage();
                    Converse();
                }
                else if (input.pKey) {
                    beeper.BeepMessage();
                    MiniGameUtil.ResetSpacejack();
                    GameState.room = Constant.PIRATE_PORT_SPACEJACK_ROOM;
                }
                else if (input.oKey) {
                    beeper.BeepMessage();
                    ProposeJob(entity);
                }
                else if (input.lKey) {
                    EnterPromenade();
                }
                // The shop keys are still checked in the bar, but HandleShop does nothing while
                // currentMenu is null or a conversation is open.
                HandleShop(entity);
            } else {
                HandleConversation(entity);
            }
        }
    }

    /**
     * Initiates the "Arcade Cabinet" to be played, selecting Maze Base or
     * Rock Blaster depending on the space station.
     */
    private void EnterArcadeCabinet() {
        // Only inEntity % 3 values 0 and 1 open a cabinet; for stations where the value is 2 the
        // key only beeps.
        switch (GameState.inEntity % 3) {
            case 0:
                GameState.room = Constant.PIRATE_PORT_ROCK_BLASTER_ROOM;
                break;
            case 1:
                GameState.room = Constant.PIRATE_PORT_MAZE_BASE_ROOM;
                MiniGameUtil.ResetMazeBase();
                break;
        }
    }

    /**
     * Generates a snippet of conversation/transmission with a space station 
     * patron, including the possibility of recruitment opportunities.
     */
    private void Converse() {
        // Roll 0 always shows frame 4 with patron line 0, and it can never give a recruit. Any
        // other roll has a 1 in 5 chance of a recruit and otherwise shows patron line "roll" with
        // a random frame.
        int roll = random.Next(26);
        byte frame = (byte)random.Next(16);
        if (roll == 0) {
            frame = 4;
        }
        if (roll != 0 && random.Next(5) == 0) {
            switch (random.Next(3)) {
                case 0:
                    GameState.conversationRecruitSpecies = (byte)Species.DOG_MORPH;
                    break;
                case 1:
                    GameState.conversationRecruitSpecies = (byte)Species.CAT_MORPH;
                    break;
                case 2:
                    GameState.conversationRecruitSpecies = (byte)Species.RAT_MORPH;
                    break;
            }
            // Pirate ports offer only pirates and commanders; other stations offer the seven
            // civilian positions.
            if (isPiratePort) {
                switch (random.Next(2)) {
                    case 0:
                        GameState.conversationRecruitPosition = (byte)Position.PIRATE;
                        break;
                    case 1:
                        GameState.conversationRecruitPosition = (byte)Position.COMMANDER;
                        break;
                }
            } else {
                switch (random.Next(7)) {
                    case 0:
                        GameState.conversationRecruitPosition = (byte)Position.ENGINEER;
                        break;
                    case 1:
                        GameState.conversationRecruitPosition = (byte)Position.DOCTOR;
                        break;
                    case 2:
                        GameState.conversationRecruitPosition = (byte)Position.PASSENGER;
                        break;
                    case 3:
                        GameState.conversationRecruitPosition = (byte)Position.CREWMAN;
                        break;
                    case 4:
                        GameState.conversationRecruitPosition = (byte)Position.LIEUTENANT;
                        break;
                    case 5:
                        GameState.conversationRecruitPosition = (byte)Position.ENSIGN;
                        break;
                    case 6:
                        GameState.conversationRecruitPosition = (byte)Position.WASTER;
                        break;
                }
            }
            GameState.conversation = new Transmission(GameUtil.GetRandomFrame(GameState.conversationRecruitSpecies),
                -1, -1, -1, -1, ProgramState.language.GetText("recruitConversation", 
                    LanguageUtil.GetCrewName(GameState.conversationRecruitSpecies,
                    GameState.conversationRecruitPosition)));
            GameState.conversationCanBeRecruited = true;
        } else {
            GameState.conversation = new Transmission(
                frame, 
                -1, -1, -1, -1, ProgramState.language.GetText("patronConversation" + roll));
                GameState.conversationCanBeRecruited = false;
        }
    }

    /**
     * Proposes a space station job, which becomes recorded later.
     */
    private void ProposeJob(Entity entity) {
        // The job depends on the system, station and the station's varC count. Handing in a job
        // increases varC, so the next offer here moves to the next row of WORK_OPTIONS.
        int workIndex = (GameState.inSystem + GameState.inEntity + entity.varC) % Constant.WORK_OPTIONS.GetLength(0);
        byte workItem = (byte)Constant.WORK_OPTIONS[workIndex, 0];
        short workAmount = Constant.WORK_OPTIONS[workIndex, 1];
        byte frame = GameUtil.GetRandomFrame((byte)Constant.WORK_OPTIONS[workIndex, 2]);
        short chitsReward = Constant.WORK_OPTIONS[workIndex, 3];
        byte workType = (byte)Constant.WORK_OPTIONS[workIndex, 4];
        string details;
        switch (workType) {
            default:
                details = ProgramState.language.GetText("workScience");
                break;
            case 1:
                details = ProgramState.language.GetText("workTourism");
                break;
            case 2:
                details = ProgramState.language.GetText("workProduction");
                break;
        }
        details = details.Replace("{amount}", workAmount + "").Replace("{resource}", 
            ProgramState.language.GetTileName(workItem)).Replace("{reward}", chitsReward + "");
        GameState.jobIndex = workIndex;
        GameState.conversation = new Transmission(frame, -1, -1, 
            -1, -1, details);
        GameState.conversationCanBeRecruited = false;
    }

    /**
     * An extension of Converse() for bar room interaction.
     */
    private void HandleConversation(Entity entity) {
        // Accepted an outstanding job offer?
        if (GameState.jobIndex > -1) {
            HandleJobConversation(entity);
        }
        // Recruit?
        if (GameState.conversationCanBeRecruited && input.eKey) {
            if (GameUtil.AddCrew(GameState.conversationRecruitSpecies,
                GameState.conversationRecruitPosition)) {
                beeper.BeepAcknowledge();
            } else {
                ProgramUtil.SetWarning(ProgramState.language.GetText("crewFull"));
                beeper.BeepError();
            }
            GameState.conversation = null;
        }
        // Leave conversation
        if (input.lKey) {
            beeper.BeepMessage();
            GameState.jobIndex = -1;
            GameState.conversation = null;
        }
    }

    /**
     * Handles job conversation and provides chits based on a space station
     * entity's opinion.
     */
    private void HandleJobConversation(Entity entity) {
        // Handle in
        if (input.hKey) {
            byte workItem = (byte)Constant.WORK_OPTIONS[GameState.jobIndex, 0];
            short workAmount = Constant.WORK_OPTIONS[GameState.jobIndex, 1];
            if (InventoryUtil.GetAmount(GameState.inventory, workItem) >= workAmount) {
                beeper.BeepAcknowledge();
                InventoryUtil.Take(GameState.inventory, workItem, workAmount);
                GameState.chits += Constant.WORK_OPTIONS[GameState.jobIndex, 3];
                byte workType = (byte)Constant.WORK_OPTIONS[GameState.jobIndex, 4];
                // A completed job raises the station's rating for that work type by 50.
                GameUtil.ModifyEntityRating(entity, workType, 50);

                entity.varC++;
                ProgramUtil.SetMessage(ProgramState.language.GetText("gained", Constant.WORK_OPTIONS[GameState.jobIndex, 3]));
                GameState.jobIndex = -1;
                GameState.conversation = null;
            } else {
                beeper.BeepError();
                ProgramUtil.SetWarning(ProgramState.language.GetText("cannotHandIn"));
            }
        }
    }

    /**
     * Provides shop navigation for parts shops.
     */
    private void HandlePartsShop(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing) {
            HandleShop(entity);
            if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Provides shop navigation for scrapyards.
     */
    private void HandleScrapYard(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing) {
            HandleShop(entity);
            if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Provides shop navigation for the secret pirate shop.
     */
    private void HandlePirateShop(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing) {
            HandleShop(entity);
            if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Provides view/navigation for banks.
     */
    private void HandleBank(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing) {
            if (input.wKey) {
                // A withdrawal or deposit only goes through when the full transaction size is
                // available; nothing is moved in part.
                if (GameState.bankChits >= GameState.bankTransactionSize) {
                    GameState.bankChits -= GameState.bankTransactionSize;
                    GameState.chits += GameState.bankTransactionSize;
                }
            }
            else if (input.dKey) {
                if (GameState.chits >= GameState.bankTransactionSize) {
                    GameState.bankChits += GameState.bankTransactionSize;
                    GameState.chits -= GameState.bankTransactionSize;
                }
            }
            else if (input.iKey) {
                IncreaseBankTransactionSize();
            }
            else if (input.eKey) {
                DecreaseBankTransactionSize();
            }
            else if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Cycles between different transaction amounts for bank deposits and
     * withdrawls.
     */
    private void IncreaseBankTransactionSize() {
        // Sizes step through 1, 10, 100 and 1000, staying at 1000. Any other value is reset to 10
        // when increasing and to 1 when decreasing.
        switch (GameState.bankTransactionSize) {
            case 1:
                GameState.bankTransactionSize = 10;
                break;
            case 10:
                GameState.bankTransactionSize = 100;
                break;
            case 100:
                GameState.bankTransactionSize = 1000;
                break;
            case 1000:
                break;
            default:
                GameState.bankTransactionSize = 10;
                break;
        }
    }

    /**
     * Cycles between different (decreasing) transaction amounts for bank 
     * deposits and withdrawls.
     */
    private void DecreaseBankTransactionSize() {
        switch (GameState.bankTransactionSize) {
            case 10:
                GameState.bankTransactionSize = 1;
                break;
            case 100:
                GameState.bankTransactionSize = 10;
                break;
            case 1000:
                GameState.bankTransactionSize = 100;
                break;
            default:
                GameState.bankTransactionSize = 1;
                break;
        }
    }

    /**
     * Handles shop room choices, general to all shops.
     */
    private void HandleShop(Entity entity) {
        // NOT typing?
        if (!ProgramState.typing && GameState.currentMenu != null && GameState.conversation == null) {
            if (input.upKey || input.wKey) {
                MoveShopChoiceUp();
            }
            else if (input.downKey || input.sKey) {
                MoveShopChoiceDown();
            }
            else if (input.enterKey || input.spaceKey) {
                BuyFromShop(entity);
            }
            else if (input.backSpaceKey) {
                SellToShop(entity);
            }
        }
    }

    /**
     * Moves the player 1 menu option upward, looping back to the bottom.
     */
    private void MoveShopChoiceUp() {
        if (GameState.menuChoice <= 0) {
            GameState.menuChoice = (byte)(GameState.currentMenu.GetLength(0) - 1);
        }
        else {
            GameState.menuChoice--;
        }
    }

    /**
     * Moves the player 1 menu option downward, looping back to the top.
     */
    private void MoveShopChoiceDown() {
        if (GameState.menuChoice >= GameState.currentMenu.GetLength(0) - 1) {
            GameState.menuChoice = 0;
        }
        else {
            GameState.menuChoice++;
        }
    }

    /**
     * Buys the currently highlighted item from the navigation shop.
     */
    private void BuyFromShop(Entity entity) {
        // A buy price of -1 or lower marks an item the shop does not sell.
        if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1) {
            // Prices are adjusted by station, so the same item costs a different amount at
            // different stations.
            int buyPrice = GameUtil.AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice,
                GameState.inEntity);
            if (GameState.chits >= buyPrice || GameState.buildUnlimited) {
                GameState.chits -= buyPrice;
                InventoryUtil.Give(GameState.inventory, (byte)GameState.currentMenu[GameState.menuChoice].ItemId);
                // Secret Pirate Shop - Extra headline
                if (GameState.room == Constant.PIRATE_PORT_ENTRANCE) {
                    GameState.headline = ProgramState.language.GetText("eventPirate") + entity.name;
                }
            } else {
                ProgramUtil.SetWarning(ProgramState.language.GetText("noFunds"));
            }
        } else {
            ProgramUtil.SetWarning(ProgramState.language.GetText("notAvailable"));
        }
    }

    /**
     * Sells the currently highlighted item from the navigation shop.
     */
    private void SellToShop(Entity entity) {
        if (InventoryUtil.Contains(GameState.inventory, (byte)GameState.currentMenu[GameState.menuChoice].ItemId)) {
            GameState.chits += GameUtil.AdjustSellPrice(GameState.currentMenu[GameState.menuChoice].SellPrice,
                GameState.inEntity);
            InventoryUtil.Take(GameState.inventory, (byte)GameState.currentMenu[GameState.menuChoice].ItemId);
            // Secret Pirate Shop - Extra headline
            if (GameState.room == Constant.PIRATE_PORT_ENTRANCE) {
                GameState.headline = ProgramState.language.GetText("eventPirate") + entity.name;
            }
        }
    }

    /**
     * Handles the administration room screen.
     */
    private void HandleAdministration() {
        // NOT typing?
        if (!ProgramState.typing) {
            if (input.pKey) {
                PayFine();
                // The player leaves the station after paying, even if part of the fine is still
                // owing.
                GameState.room = Constant.STATION_MAIN_ROOM;
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                GameUtil.Transition(GameState.location, Perspective.Overview);
            }
            if (input.lKey) {
                EnterPromenade();
            }
        }
    }

    /**
     * Deducts chits from the crew, first in pocket and then in the bank,
     * to pay the outstanding fine.
     */
    private void PayFine() {
        // The fine is taken from pocket chits first and then from the bank, one chit at a time,
        // until the fine is paid or both run out. Example: fine 50, pocket 30, bank 10 leaves fine
        // 10 and both balances at 0.
        if (GameState.chits + GameState.bankChits > 0) {
            // Debit chits in pocket
            int maxDeductFine = GameState.fine;
            for (int toDeductFine = 0; toDeductFine < maxDeductFine; toDeductFine++) {
                if (GameState.chits <= 0) {
                    break;
                }
                GameState.chits--;
                GameState.fine--;
            }
            // Debit chits in bank
            maxDeductFine = GameState.fine;
            for (int toDeductFine = 0; toDeductFine < maxDeductFine; toDeductFine++) {
                if (GameState.bankChits <= 0) {
                    return;
                }
                GameState.bankChits--;
                GameState.fine--;
            }
        } else {
            // Only when both balances are zero or less is a transmission sent instead; the sender
            // frame depends on the doggos setting.
            GameUtil.SendTransmission((GameState.doggos ? (byte)31 : (byte)26),
                ProgramState.language.GetText("fineNotPaid"));
        }
    }

}
