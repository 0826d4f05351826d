using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A new game's ship over a surface, driven through BodyProcessor with key presses. The home
    /// system holds the home planet, entity 0, where nothing may be built, and a moon of rock,
    /// entity 1, that the ship is over. The crew and cargo are a new game's.
    /// </summary>
    public class SurfaceTests : IDisposable
    {
        private readonly Input input = new Input();
        private readonly BodyProcessor body;
        private readonly System[] systems = GameState.systems;
        private readonly int systemCount = GameState.systemCount;
        private readonly bool[,] moonCloudMap = GameState.moonCloudMap;
        private readonly bool[,] planetCloudMap = GameState.planetCloudMap;
        private readonly short screenWidth = ProgramState.screenWidth;
        private readonly short screenHeight = ProgramState.screenHeight;
        private readonly short midScreenX = ProgramState.midScreenX;
        private readonly short midScreenY = ProgramState.midScreenY;
        private readonly bool showUi = ProgramState.showUi;
        private readonly Entity home = new Entity("Home", 3, 1, 40, 0);
        private readonly Entity moon = new Entity("Moon", 2, 0, 60, 0);
        // A pass of the colony, one second of its active tiles.
        private static readonly MethodInfo processActiveTiles = typeof(GameProcessor).GetMethod("ProcessActiveTiles", BindingFlags.NonPublic | BindingFlags.Instance);

        public SurfaceTests()
        {
            GameUtil.ResetPlayer();
            for (int x = 0; x < moon.GetWidth(); x++)
            {
                for (int z = 0; z < moon.GetEditableDepth(); z++)
                {
                    moon.SetGroundRaw(x, z, 98);
                }
            }
            GameState.systems = new[] { new System("Home", SystemType.Standard, 0, 0, 0) { entities = new[] { home, moon } } };
            GameState.systemCount = 1;
            GameState.moonCloudMap = new bool[160, 40];
            GameState.planetCloudMap = new bool[320, 80];
            GameState.inEntity = 1;
            body = new BodyProcessor(input, new Beeper());
        }

        public void Dispose()
        {
            GameUtil.ResetPlayer();
            GameState.systems = systems;
            GameState.systemCount = systemCount;
            GameState.moonCloudMap = moonCloudMap;
            GameState.planetCloudMap = planetCloudMap;
            ProgramState.screenWidth = screenWidth;
            ProgramState.screenHeight = screenHeight;
            ProgramState.midScreenX = midScreenX;
            ProgramState.midScreenY = midScreenY;
            ProgramState.showUi = showUi;
            Graphics2D.screenBuffer = null;
            GameState.location = Location.Cosmos;
            GameState.inEntity = -1;
            GameState.buildMenuOpen = false;
            GameState.buildChoice = 0;
            GameState.buildUnlimited = false;
            GameState.mineTick = 0;
            GameState.transientGroundTile = GameState.transientAirTile = 0;
            GameState.checkForSuperStructureX = GameState.checkForSuperStructureZ = -1;
            GameState.suppliedMineFlag = GameState.suppliedRefineryFlag = false;
            ProgramState.message = ProgramState.warning = null;
        }

        /// <summary>
        /// Hands one key press to the next tick and runs it, as the reading thread and Processor do.
        /// </summary>
        private void Press(ConsoleKey key, char character = '\0', bool control = false)
        {
            input.Press(new ConsoleKeyInfo(character, key, false, false, control));
            input.Reset();
            body.Process();
        }

        /// <summary>
        /// Puts the ship over a tile of the moon's near side, whose columns start 64 to the left.
        /// </summary>
        private static void StandOn(int x, int z)
        {
            GameState.bodyPosX = x - 64;
            GameState.bodyPosZ = z - 16;
        }

        /// <summary>
        /// Opens the build menu if it is shut, steps down it to the tile and builds it there.
        /// </summary>
        private void Build(int x, int z, byte tile)
        {
            StandOn(x, z);
            if (!GameState.buildMenuOpen)
            {
                Press(ConsoleKey.U, 'u');
            }
            while (Constant.BUILD_MENU[GameState.buildChoice].tile != tile)
            {
                Press(ConsoleKey.DownArrow, '\0', true);
            }
            Press(ConsoleKey.Enter, '\r');
        }

        /// <summary>
        /// Draws the body, without particles, on a 120 by 60 screen with the ship and camera at
        /// body position 0, 0.
        /// </summary>
        private static void Draw()
        {
            ProgramState.screenWidth = 120;
            ProgramState.screenHeight = 60;
            ProgramState.midScreenX = 60;
            ProgramState.midScreenY = 30;
            ProgramState.showUi = false;
            GameState.bodyPosX = GameState.bodyPosZ = GameState.camPosX = GameState.camPosZ = 0;
            Array.Clear(GameState.shipParticles);
            Graphics2D.ClearScreenBuffer();
            new BodyRenderer().Draw();
        }

        private static char At(int column, int row)
        {
            return Graphics2D.screenBuffer[column, row].Character;
        }

        [Fact]
        public void ANewGameStartsOnTheHomePlanetWhereTheShipMovesButBuildsNothing()
        {
            GameUtil.ResetPlayer();
            Assert.Equal(Location.Body, GameState.location);
            Assert.Equal((0, 0), (GameState.inSystem, GameState.inEntity));
            // The ship starts just past the near side's last column.
            home.SetGroundRaw(127, 32, 99);

            Press(ConsoleKey.LeftArrow);
            Press(ConsoleKey.U, 'u');

            Assert.Equal(99, GameState.transientGroundTile);
            Assert.False(GameState.buildMenuOpen);
        }

        [Fact]
        public void BuildingAMineOverOrePlacesItAndTakesItsCost()
        {
            moon.SetGroundRaw(10, 10, 3);

            Build(10, 10, 105);

            Assert.Equal(105, moon.GetAirRaw(10, 10));
            Assert.Equal(22, InventoryUtil.GetAmount(GameState.inventory, 134));
            Assert.Equal(8, InventoryUtil.GetAmount(GameState.inventory, 132));
            Assert.Equal(9, InventoryUtil.GetAmount(GameState.inventory, 135));
            Assert.Equal(ProgramState.language.GetText("built", "Mine"), ProgramState.message);
        }

        [Fact]
        public void TheStartingCargoAndTheStoryShoppingListPayForTheOpeningColony()
        {
            // The shopping list of story0B: fluff, crayons, ird bars, stiff fibres and juice.
            foreach (var (item, amount) in new (byte, short)[] { (129, 4), (133, 4), (38, 3), (143, 1), (128, 1) })
            {
                InventoryUtil.Give(GameState.inventory, item, amount);
            }
            moon.SetGroundRaw(10, 10, 3);

            Build(10, 10, 105);
            Build(11, 10, 109);
            Build(12, 12, 103);
            Build(11, 12, 110);
            Build(12, 11, 192);
            Build(11, 11, 196);
            Build(13, 9, 107);
            Build(14, 9, 109);

            Assert.Null(ProgramState.warning);
            Assert.Equal(new byte[] { 105, 103, 110, 107 }, new[] { moon.GetAirRaw(10, 10), moon.GetAirRaw(12, 12), moon.GetAirRaw(11, 12), moon.GetAirRaw(13, 9) });
            Assert.Equal(new byte[] { 109, 192, 196, 109 }, new[] { moon.GetGroundRaw(11, 10), moon.GetGroundRaw(12, 11), moon.GetGroundRaw(11, 11), moon.GetGroundRaw(14, 9) });
        }

        [Fact]
        public void UnlimitedBuildingNeedsNoCargoAndTakesNone()
        {
            GameState.inventory = new short[30, 4];
            GameState.buildUnlimited = true;

            Build(20, 20, 123);

            Assert.Equal(123, moon.GetAirRaw(20, 20));
            Assert.Equal(new short[30, 4], GameState.inventory);
        }

        [Fact]
        public void RemovingTakesTheCargoOffAYardAndThenTheYard()
        {
            moon.SetGroundRaw(30, 12, 109);
            moon.SetAirRaw(30, 12, 4);
            StandOn(30, 12);

            Press(ConsoleKey.T, 't');
            Assert.Equal(0, moon.GetAirRaw(30, 12));
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 4));

            Press(ConsoleKey.T, 't');
            Assert.Equal(98, moon.GetGroundRaw(30, 12));
        }

        [Fact]
        public void DeconstructingOnAStationIsFinedAndWarnedOfWithNoTransmissionOpen()
        {
            var dock = new Entity("Dock", 7, 0, 70, 0);
            dock.SetGroundRaw(16, 8, 104);
            GameState.systems[0].entities[1] = dock;
            GameState.bodyPosX = GameState.bodyPosZ = 0;

            Press(ConsoleKey.T, 't');

            Assert.Equal(250, GameState.fine);
            Assert.Equal(ProgramState.language.GetText("spaceStationDamage"), GameState.transmissions[^1].text);
        }

        [Fact]
        public void MiningOreGivesOneOfItWhenTheCountdownEnds()
        {
            moon.SetGroundRaw(12, 14, 4);
            StandOn(12, 14);

            Press(ConsoleKey.N, 'n');
            Assert.True(GameState.mineTick > 0);

            // The countdown's last tick, a tenth of a second on.
            GameState.mineTick = 1;
            Thread.Sleep(110);
            body.Process();

            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 4));
            Assert.Equal(0, GameState.mineTick);
        }

        [Fact]
        public void BeamingUpTakesTheOreOffAYardIntoTheCargo()
        {
            moon.SetGroundRaw(30, 10, 109);
            moon.SetAirRaw(30, 10, 3);
            StandOn(30, 10);

            Press(ConsoleKey.Spacebar, ' ');

            Assert.Equal(0, moon.GetAirRaw(30, 10));
            Assert.Equal(11, InventoryUtil.GetAmount(GameState.inventory, 3));
        }

        [Fact]
        public void CollectingFromAYardAtTheMapsCornerTakesAllItsResource()
        {
            foreach (int x in new[] { 0, 1 })
            {
                moon.SetGroundRaw(x, 0, 109);
                moon.SetAirRaw(x, 0, 4);
            }
            StandOn(0, 0);

            Press(ConsoleKey.L, 'l');

            Assert.Equal((0, 0), (moon.GetAirRaw(0, 0), moon.GetAirRaw(1, 0)));
            Assert.Equal(2, InventoryUtil.GetAmount(GameState.inventory, 4));
        }

        [Fact]
        public void ABiosphereRaisesScienceAndTourismUntilItIsRemoved()
        {
            InventoryUtil.Give(GameState.inventory, 139, 4);
            InventoryUtil.Give(GameState.inventory, 96, 2);

            Build(40, 20, 122);
            Assert.Equal((15, 10), (moon.ratingScience, moon.ratingTourism));

            Press(ConsoleKey.T, 't');
            Assert.Equal((0, 0), (moon.ratingScience, moon.ratingTourism));
        }

        [Fact]
        public void TheLastWallOfAShipFactoryGrowsItAndBringsThreeShips()
        {
            // Factories at the corners and walls between them round a yard, but for one wall.
            moon.SetGroundRaw(20, 10, 109);
            foreach (var (x, z) in new[] { (19, 9), (21, 9), (19, 11), (21, 11) })
            {
                moon.SetAirRaw(x, z, 108);
            }
            foreach (var (x, z) in new[] { (20, 9), (19, 10), (21, 10) })
            {
                moon.SetAirRaw(x, z, 95);
            }
            InventoryUtil.Give(GameState.inventory, 130, 1);

            Build(20, 11, 95);

            Assert.Equal(214, moon.GetAirRaw(20, 10));
            Assert.Equal(218, moon.GetAirRaw(20, 11));
            Assert.Equal(5, GameState.systems[0].entities.Length);
            Assert.Equal(6, GameState.systems[0].entities[4].type);
        }

        [Fact]
        public void AColonyFillsItsYardsFromTheMineAndTheRefineryAndEndsTheStorysOpening()
        {
            GameState.storyPoint = StoryConstant.MINE_ON_MINERAL;
            // A mine over ore and a refinery, each beside its yard, share a road from an occupied
            // dwelling and a conduit from a sunlight absorber, all within two tiles.
            moon.SetGroundRaw(10, 10, 3);
            moon.SetAirRaw(10, 10, 105);
            moon.SetGroundRaw(11, 10, 109);
            moon.SetAirRaw(13, 9, 107);
            moon.SetGroundRaw(14, 9, 109);
            moon.SetGroundRaw(12, 11, 192);
            moon.SetAirRaw(12, 12, 121);
            moon.SetGroundRaw(11, 11, 196);
            moon.SetAirRaw(11, 12, 110);
            GameUtil.CheckCosmosForActiveTiles();
            var game = new GameProcessor(input, new Beeper());
            var story = new StoryProcessor();

            // Each pass is one second of the colony; mining and refining are chances per pass.
            for (int pass = 0; pass < 5000 && moon.GetAirRaw(14, 9) == 0; pass++)
            {
                processActiveTiles.Invoke(game, null);
            }

            // Potanium lattice, refined from the mine's potanium ore.
            Assert.Equal(34, moon.GetAirRaw(14, 9));
            story.Process();
            Assert.Equal(StoryConstant.MINE_POWERED, GameState.storyPoint);
            // The ship over the refinery.
            GameState.transientAirTile = 107;
            story.Process();
            story.Process();
            Assert.Equal(StoryConstant.INTRO_COMPLETE, GameState.storyPoint);
            Assert.Equal(ProgramState.language.GetText("story5"), GameState.transmissions[^1].text);
        }

        [Fact]
        public void ASmelterWithNothingToRefineKeepsItsSuppliesAndFreedSlotsTakeEveryNewTile()
        {
            // A smelter with a worker and power beside it and its yard, but no ore in reach.
            moon.SetAirRaw(20, 20, 108);
            moon.SetGroundRaw(21, 20, 109);
            moon.SetAirRaw(19, 20, 97);
            moon.SetAirRaw(20, 19, 127);
            moon.SetAirRaw(30, 20, 108);
            GameUtil.CheckCosmosForActiveTiles();
            var game = new GameProcessor(input, new Beeper());

            processActiveTiles.Invoke(game, null);

            Assert.Equal((97, 127, 0), (moon.GetAirRaw(19, 20), moon.GetAirRaw(20, 19), moon.GetAirRaw(21, 20)));

            // The second smelter is taken away, which frees its slot; two built after it both stay
            // active.
            moon.SetAirRaw(30, 20, 0);
            processActiveTiles.Invoke(game, null);
            moon.SetAirRaw(31, 20, 108);
            moon.SetAirRaw(32, 20, 108);
            GameUtil.CheckCosmosForActiveTiles();

            Assert.True(GameUtil.TileIsInActiveTiles(0, 1, 31, 20));
            Assert.True(GameUtil.TileIsInActiveTiles(0, 1, 32, 20));
        }

        [Fact]
        public void RoadsAndConduitsBuiltIntoTheGroundAreDrawnJoinedToTheirNeighbours()
        {
            // A road turning south, and a conduit leading east from its end. The moon's near side
            // is drawn from 64 columns left of the ship, 16 rows up.
            moon.SetGroundRaw(10, 16, 192);
            moon.SetGroundRaw(11, 16, 192);
            moon.SetGroundRaw(11, 17, 192);
            moon.SetGroundRaw(12, 17, 196);
            moon.SetGroundRaw(13, 17, 196);

            Draw();

            Assert.Equal("═╗║──", new string(new[] { At(6, 30), At(7, 30), At(7, 31), At(8, 31), At(9, 31) }));
        }

        [Fact]
        public void ThePlanetsNightSideShowsItsGroundThroughTheClearAir()
        {
            // A starless system, so all of the home planet is dark. Its near side is drawn from 128
            // columns left of the ship, 32 rows up.
            GameState.systems[0].type = Constant.SYSTEM_DARK;
            GameState.inEntity = 0;
            home.SetGroundRaw(100, 10, 98);
            home.SetAirRaw(100, 10, 15);

            Draw();

            Assert.Equal('░', At(32, 8));
        }
    }
}
