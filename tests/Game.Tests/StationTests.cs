/*
 * Presses keys into one StationProcessor over a static GameState built for these tests, then reads
 * back chits, inventory, crew, room and story fields. The constructor resets the player and puts
 * in a one-system universe: entity 0, followed by three docks. It stands the player in entity 1 on
 * the ring. Dispose restores the saved systems, count and cinematics flag, and clears the menu,
 * conversation and message fields the tests touch. Enter sets the ring angle before its key so
 * each place is reached from a known spot. Buy moves the menu cursor to an item before pressing
 * Enter.
 */
using System;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A docked player walking the station ring and using its rooms, driven through
    /// StationProcessor with key presses. The home system holds a planet and three stations, so
    /// station 1 has the parts shop and Maze Base, station 2 the add-on shop and station 3 Rock
    /// Blaster. Transitions are instant.
    /// </summary>
    public class StationTests : IDisposable
    {
        private readonly Input input = new Input();
        private readonly StationProcessor station;
        /// <summary>
        /// Saved when the test object is built so Dispose can restore the universe for other test
        /// classes.
        /// </summary>
        private readonly System[] systems = GameState.systems;
        private readonly int systemCount = GameState.systemCount;
        private readonly bool transitionCinematics = GameState.transitionCinematics;

        public StationTests()
        {
            GameUtil.ResetPlayer();
            // With cinematics off, a room change completes within the same Process call, so an
            // assert can follow a single key.
            GameState.transitionCinematics = false;
            GameState.systems = new[] { new System("Home", 0, 0, 0, 0) { entities = new[] { new Entity("Home", 3, 1, 30, 0), Dock("Space Dock 1"), Dock("Space Dock 2"), Dock("Space Dock 3") } } };
            GameState.systemCount = 1;
            // inEntity indexes the system's entities, so 1 is Space Dock 1 and not the body at
            // index 0.
            GameState.inEntity = 1;
            GameState.perspective = Perspective.Station;
            GameState.stationTorusAngle = 0;
            GameState.spaceStationWalkAngleOffset = 20;
            station = new StationProcessor(input, new Beeper());
        }

        public void Dispose()
        {
            GameUtil.ResetPlayer();
            GameState.systems = systems;
            GameState.systemCount = systemCount;
            GameState.transitionCinematics = transitionCinematics;
            GameState.location = Location.Cosmos;
            GameState.perspective = Perspective.Overview;
            GameState.inEntity = -1;
            // Clearing these stops a menu, conversation or warning left by one test from steering
            // the next test's key presses.
            GameState.currentMenu = null;
            GameState.menuChoice = 0;
            GameState.conversation = null;
            GameState.conversationCanBeRecruited = false;
            GameState.jobIndex = -1;
            GameState.bankTransactionSize = 1;
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            ProgramState.message = ProgramState.warning = null;
        }

        /// <summary>
        /// A station with one docking bay tile, so it is never taken for a mined-out body.
        /// </summary>
        private static Entity Dock(string name)
        {
            var dock = new Entity(name, 7, 0, 70, 0);
            dock.SetGroundRaw(0, 0, 104);
            return dock;
        }

        /// <summary>
        /// Hands one key press to the next tick and runs it, as the reading thread and Processor do.
        /// </summary>
        private void Press(ConsoleKey key, char character = '\0')
        {
            input.Press(new ConsoleKeyInfo(character, key, false, false, false));
            input.Reset();
            station.Process();
        }

        /// <summary>
        /// Stands at a place on the ring and presses its key, which enters it from there.
        /// </summary>
        private void Enter(int angle, ConsoleKey key)
        {
            GameState.stationTorusAngle = angle;
            Press(key);
        }

        private void Buy(byte item, int count)
        {
            // Moves down one entry at a time until the selected item id matches, giving up after
            // as many presses as the menu has entries; the assert then fails. With count 0 it only
            // moves the cursor.
            for (int i = 0; i < GameState.currentMenu.Length && GameState.currentMenu[GameState.menuChoice].ItemId != item; i++)
            {
                Press(ConsoleKey.DownArrow);
            }
            Assert.Equal(item, GameState.currentMenu[GameState.menuChoice].ItemId);
            for (int i = 0; i < count; i++)
            {
                Press(ConsoleKey.Enter);
            }
        }

        private static int CrewCount()
        {
            int count = 0;
            for (int i = 0; i < 6; i++)
            {
                if (GameState.crew[i, 0] != 0)
                {
                    count++;
                }
            }
            return count;
        }

        [Fact]
        public void APlaceKeyWalksTheRingToThePlaceAndEntersItThere()
        {
            GameState.stationTorusAngle = 160;
            Press(ConsoleKey.C);

            // target3DAngleFrom stays above -1 while the walk is under way. The loop ticks every
            // 60 ms, at most 20 times, until it falls to -1.
            for (int i = 0; i < 20 && GameState.target3DAngleFrom > -1; i++)
            {
                Thread.Sleep(60);
                input.Reset();
                station.Process();
            }

            // The walk stops on the scrap dealer's stretch with the camera on the ring there.
            Assert.InRange(GameState.stationTorusAngle, 180, 210);
            // Camera x sits on a ring of radius 16 around 24, compared to six decimal places. At
            // 180 degrees, for example, 24 - 16 * cos(pi) = 40.
            Assert.Equal(24 - 16 * Math.Cos(GameState.stationTorusAngle * Math.PI / 180), GameState.camera3dX, 6);
            Assert.Equal(5, GameState.room);

            // Pressing the key again while standing at the place enters it instead of walking.
            Press(ConsoleKey.C);

            Assert.Equal(6, GameState.room);
            Assert.Same(Constant.SCRAP_MENU, GameState.currentMenu);
        }

        [Fact]
        public void TheHomeStationsBarAndPartsShopSellTheStorysShoppingList()
        {
            GameState.storyPoint = StoryConstant.HAVE_FOUND_STATION;
            Enter(285, ConsoleKey.B);
            Buy(129, 4);
            Buy(128, 1);
            Press(ConsoleKey.L);
            Enter(15, ConsoleKey.P);
            Buy(133, 4);
            Buy(38, 3);
            Buy(143, 1);

            new StoryProcessor().Process();

            Assert.Equal(StoryConstant.HAVE_BOUGHT_STUFF, GameState.storyPoint);
            // From 5000 the purchases cost 60 + 20 + 120 + 198 + 45, leaving 4557.
            Assert.Equal(5000 - 4 * 15 - 20 - 4 * 30 - 3 * 66 - 45, GameState.chits);
        }

        [Fact]
        public void TheScrapDealerBuysCargoButSellsNothing()
        {
            // The start cargo holds potanium ore.
            int ore = InventoryUtil.GetAmount(GameState.inventory, 3);
            Enter(195, ConsoleKey.C);
            // Count 0 only puts the cursor on item 3, without buying.
            Buy(3, 0);

            // Backspace sells one of the selected item: the pocket goes from 5000 to 5008 and one
            // unit leaves the cargo.
            Press(ConsoleKey.Backspace);
            Assert.Equal((5008, ore - 1), (GameState.chits, InventoryUtil.GetAmount(GameState.inventory, 3)));

            // Enter, which buys elsewhere, changes nothing here and sets the notAvailable warning.
            Press(ConsoleKey.Enter);
            Assert.Equal((5008, ore - 1), (GameState.chits, InventoryUtil.GetAmount(GameState.inventory, 3)));
            Assert.Equal(ProgramState.language.GetText("notAvailable"), ProgramState.warning);
        }

        [Fact]
        public void AnAddonIsBoughtOnceAndAThrusterOnlyColoursTheEngine()
        {
            GameState.inEntity = 2;
            Enter(15, ConsoleKey.A);
            Assert.Equal(4, GameState.room);

            // Together these two Enters take the Grabber for 500 chits, from 5000 to 4500.
            Press(ConsoleKey.Enter);
            Press(ConsoleKey.Enter);
            Assert.True(AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.Grabber));
            Assert.Equal(4500, GameState.chits);

            // Two rows down, one Enter costs 100 chits and sets engineColour to 12 but adds
            // nothing to the add-on list.
            Press(ConsoleKey.DownArrow);
            Press(ConsoleKey.DownArrow);
            Press(ConsoleKey.Enter);
            Assert.Equal((12, 4400), (GameState.engineColour, GameState.chits));
            Assert.False(AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.PinkThrusters));
        }

        [Fact]
        public void APatronOfferingToJoinIsRecruitedIntoTheCrew()
        {
            int crew = CrewCount();
            Enter(285, ConsoleKey.B);

            // About one talk in five is a patron asking to join.
            Press(ConsoleKey.T);
            // Leaves and talks again until a patron can be recruited, for at most 500 tries.
            for (int i = 0; i < 500 && !GameState.conversationCanBeRecruited; i++)
            {
                Press(ConsoleKey.L);
                Press(ConsoleKey.T);
            }
            Press(ConsoleKey.E);

            Assert.Equal(crew + 1, CrewCount());
            // The new member goes into the slot whose index is the crew count taken before, with
            // the species and position the patron offered.
            Assert.Equal((GameState.conversationRecruitSpecies, GameState.conversationRecruitPosition), (GameState.crew[crew, 0], GameState.crew[crew, 1]));
            Assert.Null(GameState.conversation);
        }

        [Fact]
        public void AJobAskedForAfterARecruitCannotRecruitAndPaysOnHandingIn()
        {
            int crew = CrewCount();
            Enter(285, ConsoleKey.B);
            // As a recruit leaves it.
            GameState.conversationCanBeRecruited = true;

            // After O asks for work, the E that follows leaves the crew count unchanged and the
            // conversation open, so the leftover flag no longer recruits.
            Press(ConsoleKey.O);
            Press(ConsoleKey.E);
            Assert.Equal(crew, CrewCount());
            Assert.NotNull(GameState.conversation);

            int job = GameState.jobIndex;
            // As used here and in the asserts, a WORK_OPTIONS row gives the item in column 0, its
            // amount in column 1 and the pay in column 3.
            InventoryUtil.Give(GameState.inventory, (byte)Constant.WORK_OPTIONS[job, 0], Constant.WORK_OPTIONS[job, 1]);
            Press(ConsoleKey.H);

            Assert.Equal(5000 + Constant.WORK_OPTIONS[job, 3], GameState.chits);
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, (byte)Constant.WORK_OPTIONS[job, 0]));
            Assert.Equal(1, GameUtil.GetCurrentEntity().varC);
            Assert.Null(GameState.conversation);
        }

        [Fact]
        public void SpacejackFromTheBarStartsAFreshTableAndLeavesBackToIt()
        {
            // A non-zero pot beforehand shows that entering from the bar resets the table instead
            // of keeping old state.
            Spacejack.SpacejackGameState.pot = 40;
            Enter(285, ConsoleKey.B);

            Press(ConsoleKey.P);
            Assert.Equal((9, 0, 0), (GameState.room, Spacejack.SpacejackGameState.mode, Spacejack.SpacejackGameState.pot));

            Press(ConsoleKey.L);
            Assert.Equal(1, GameState.room);
        }

        [Fact]
        public void PirateDatabasePagesTurnAndLeavingItPointsTheStoryAtGrog()
        {
            // Far out in a system of type 1, the station is a pirate port.
            GameState.systems[0] = new System("Port", 1, 0, 60, 0) { entities = GameState.systems[0].entities };
            GameState.storyPoint = StoryConstant.LOOKING_FOR_PIRATE_STATION;
            Enter(245, ConsoleKey.D);

            // Right turns to page 1 while the room stays 0, and Left turns back, so L leaves from
            // page 0.
            Press(ConsoleKey.RightArrow);
            Assert.Equal((0, 1), (GameState.room, GameState.databasePage));
            Press(ConsoleKey.LeftArrow);
            Press(ConsoleKey.L);

            Assert.Equal((5, 0), (GameState.room, GameState.databasePage));
            Assert.Equal(StoryConstant.LOOKING_FOR_GROG, GameState.storyPoint);
            // ^1 reads the newest transmission, the one added on leaving.
            Assert.Equal(ProgramState.language.GetText("grogEnergySignature"), GameState.transmissions[^1].text);
        }

        [Fact]
        public void PiratePortsSecretShopGivesTheFlagOnceAndSells()
        {
            Enter(105, ConsoleKey.T);
            Assert.Equal(5, GameState.room);

            // The system is changed only after entering room 5 the first time, so the next T from
            // the same place opens the secret shop.
            GameState.systems[0] = new System("Port", 1, 0, 60, 0) { entities = GameState.systems[0].entities };
            Press(ConsoleKey.T);
            Assert.Same(Constant.PIRATE_MENU, GameState.currentMenu);
            Assert.True(AttributeUtil.Contains(GameState.collectibles, 253));
            Press(ConsoleKey.L);
            Press(ConsoleKey.T);
            // Leaving and entering again must not add the flag a second time; exactly one 253
            // remains.
            Assert.Single(Array.FindAll(GameState.collectibles, collectible => collectible == 253));

            // Nulled so the assert sees only the headline this purchase raises, which ends with
            // the dock's name.
            GameState.headline = null;
            Buy(140, 1);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 140));
            Assert.Equal(ProgramState.language.GetText("eventPirate") + "Space Dock 1", GameState.headline);
        }

        [Fact]
        public void AFineStopsTheExitAndPayingTakesPocketThenBankAndLeaves()
        {
            // A fine of 50 against 30 in pocket and 10 in the bank: paying takes 30, then 10,
            // leaving 10 owed, and the player still leaves to the overview.
            GameState.fine = 50;
            GameState.chits = 30;
            GameState.bankChits = 10;
            Enter(157, ConsoleKey.L);
            Assert.Equal(12, GameState.room);

            Press(ConsoleKey.P);

            Assert.Equal((10, 0, 0), (GameState.fine, GameState.chits, GameState.bankChits));
            Assert.Equal(Perspective.Overview, GameState.perspective);
        }

        [Fact]
        public void TheBankMovesChitsInStepsOfTheChosenSize()
        {
            // After I, a deposit moves 10 chits; after E, a withdrawal moves 1. So 5000 becomes
            // 4990 with 10 banked, then 4991 with 9.
            Enter(330, ConsoleKey.K);
            Press(ConsoleKey.I);
            Press(ConsoleKey.D);
            Assert.Equal((4990, 10), (GameState.chits, GameState.bankChits));

            Press(ConsoleKey.E);
            Press(ConsoleKey.W);
            Assert.Equal((4991, 9), (GameState.chits, GameState.bankChits));
        }

        [Fact]
        public void RockBlasterDeathKeepsABetterScoreAsTheHighScore()
        {
            GameState.inEntity = 3;
            Enter(285, ConsoleKey.B);
            Press(ConsoleKey.A);
            Assert.Equal(7, GameState.room);
            RockBlaster.RockBlasterGameState.alive = false;
            Press(ConsoleKey.Spacebar);

            RockBlaster.RockBlasterGameState.points = 2000;
            // A still rock on the ship's own position, so the next tick with no key ends the run
            // while 2000 points are held.
            RockBlaster.RockBlasterGameState.rocks[0] = new RockBlaster.Rock(RockBlaster.RockBlasterGameState.shipX, RockBlaster.RockBlasterGameState.shipY, 0, 0, 3);
            input.Reset();
            station.Process();

            Assert.False(RockBlaster.RockBlasterGameState.alive);
            Assert.Equal(2000, GameState.rockBlasterHighScore);
            Press(ConsoleKey.L);
            Assert.Equal(1, GameState.room);
        }

        [Fact]
        public void MazeBaseStartsALevelAndLeavingItRebuildsTheStation()
        {
            Texture[] textures = Resource.textures;
            // The maze draws its minimap into texture 16.
            Resource.textures = new Texture[48];
            // The maze writes its minimap into a 32 by 32 texture in slot 16, so slot 16 must
            // exist. The real textures come back in finally.
            Resource.textures[16] = new Texture(new short[32, 32], 32, 32, 0);
            try
            {
                Enter(285, ConsoleKey.B);
                Press(ConsoleKey.A);
                Assert.Equal(11, GameState.room);

                Press(ConsoleKey.N);
                Assert.Equal(MazeBase.MazeBaseConstant.STATE_GAME, MazeBase.MazeBaseGameState.state);
                Assert.True(MiniGameUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ));
                // Tile 0,3 differing from the station walls shows the maze's walls have replaced
                // them; after L it matches again.
                Assert.NotEqual(Constant.STATION_3D_WALLS[0, 3], GameState.wall3dTiles[0, 3]);

                Press(ConsoleKey.L);

                Assert.Equal(1, GameState.room);
                Assert.Equal(Constant.STATION_3D_WALLS[0, 3], GameState.wall3dTiles[0, 3]);
            }
            finally
            {
                Resource.textures = textures;
            }
        }
    }
}
