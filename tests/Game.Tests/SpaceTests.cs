/*
 * Moves a ship through small hand-made cosmoses by feeding key presses to the cosmos, system, body
 * and bridge processors, then checks GameState after each Process call. The constructor puts the
 * ship in system 0 on the Overview perspective with no body or target, cinematics off and one crew
 * member. Dispose resets a long list of shared fields to fixed values and puts back the saved
 * cosmos and transmissions. Press makes a key visible to the next Process call, UseCosmos swaps in
 * the systems, and ZoomIntoFirstEntity zooms in on entity 0. Some steps depend on elapsed real
 * time, so a few tests sleep between Process calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The cosmos map, a system and the bridge, driven through their processors with key presses
    /// on a small hand-made cosmos. Transitions are instant and a commander is aboard, so every
    /// piloting and bridge action is allowed.
    /// </summary>
    public class SpaceTests : IDisposable
    {
        /// <summary>
        /// One Input and one Beeper are shared by every processor a test creates, so a key pressed
        /// once is seen by whichever processor runs next.
        /// </summary>
        private readonly Input input = new Input();
        private readonly Beeper beeper = new Beeper();
        /// <summary>
        /// Saved when the instance is built, which xUnit does once for each test.
        /// </summary>
        private readonly System[] systems = GameState.systems;
        private readonly int systemCount = GameState.systemCount;
        private readonly bool transitionCinematics = GameState.transitionCinematics;
        private readonly List<Transmission> transmissions = GameState.transmissions;

        public SpaceTests()
        {
            GameState.transitionCinematics = false;
            GameState.crew = new byte[6, 2];
            GameUtil.AddCrew(1, 1);
            GameState.transmissions = new List<Transmission>();
            GameState.perspective = Perspective.Overview;
            GameState.inSystem = 0;
            // -1 stands for no body and no target.
            GameState.inEntity = -1;
            GameState.targetEntity = -1;
            GameState.systemPosX = 0;
            GameState.systemPosZ = 0;
        }

        public void Dispose()
        {
            GameState.systems = systems;
            GameState.systemCount = systemCount;
            GameState.transitionCinematics = transitionCinematics;
            GameState.transmissions = transmissions;
            GameState.crew = new byte[6, 2];
            GameState.location = Location.Cosmos;
            GameState.perspective = Perspective.Overview;
            GameState.inSystem = 0;
            GameState.inEntity = -1;
            GameState.targetEntity = -1;
            GameState.addons = new byte[6];
            GameState.shipComponents = new bool[4];
            GameState.inventory = new short[30, 4];
            GameState.actionStations = false;
            GameState.parkingOrbit = false;
            GameState.drawEvasion = false;
            GameState.drawRamLines = false;
            GameState.encounterCountdown = 0;
            GameState.bodyAvailable = false;
            GameState.systemAvailable = false;
            GameState.storyPoint = 0;
            GameState.viewingTransmission = 0;
            GameState.shipDirection = 0;
            GameState.transientGroundTile = 0;
            GameState.transientAirTile = 0;
            GameState.lastLeftBridgeChatIndex = 0;
            GameUtil.ResetBridge();
            ProgramState.message = null;
            ProgramState.warning = null;
        }

        private void Press(char character, ConsoleKey key)
        {
            input.Press(new ConsoleKeyInfo(character, key, false, false, false));
            input.Reset();
        }

        private void Press(char letter)
        {
            // ConsoleKey runs from A to Z in order, so 'g' gives ConsoleKey.A + 6, which is
            // ConsoleKey.G; only lower-case letters map this way.
            Press(letter, ConsoleKey.A + (letter - 'a'));
        }

        private static string Text(string key)
        {
            return ProgramState.language.GetText(key);
        }

        private static void UseCosmos(params System[] cosmos)
        {
            GameState.systems = cosmos;
            // systemCount is kept equal to the array length.
            GameState.systemCount = cosmos.Length;
        }

        /// <summary>
        /// A system with a star at the map's origin holding the given bodies.
        /// </summary>
        private static System SystemOf(params Entity[] entities)
        {
            return new System("Home", SystemType.Standard, 0, 0, 0) { entities = entities };
        }

        /// <summary>
        /// Puts the ship in orbit of entity 0 and presses i, as the player does once the ship is
        /// there.
        /// </summary>
        private void ZoomIntoFirstEntity()
        {
            GameState.location = Location.System;
            GameState.inEntity = 0;
            GameState.bodyAvailable = true;
            Press('i');
            // A new SystemProcessor handles the single tick in which i is read.
            new SystemProcessor(input, beeper).Process();
        }

        [Fact]
        public void ArrowJumpsToTheLinkedSystemAndIEntersItOnArrival()
        {
            UseCosmos(new System("Home", SystemType.Standard, 0, 0, 0) { e = 1, entities = new Entity[0] },
                      new System("Next", SystemType.Standard, 0, 1, 0) { w = 0, entities = new Entity[0] });
            GameState.location = Location.Cosmos;
            GameState.cosmosPosX = 0;
            GameState.cosmosPosZ = 0;
            GameState.systemAvailable = true;
            // petroop is expected to drop by one per jump, here from 3 to 2.
            GameState.petroop = 3;
            var cosmos = new CosmosProcessor(input, beeper);

            // The right arrow moves the ship to the system at x 1 and leaves systemAvailable set,
            // so i can enter it on the next tick.
            Press('\0', ConsoleKey.RightArrow);
            cosmos.Process();

            Assert.Equal(1, GameState.inSystem);
            Assert.Equal(2, GameState.petroop);
            Assert.Equal(1, GameState.cosmosPosX);
            Assert.True(GameState.systemAvailable);

            Press('i');
            cosmos.Process();

            Assert.Equal(Location.System, GameState.location);
            Assert.True(GameState.systems[1].visited);
        }

        [Fact]
        public void GoToOrbitsTheSelectedPlanetAndILandsOnIt()
        {
            // At angle 0 and distance 40 the planet sits at (0, -20); the ship starts inside its
            // orbit box.
            var planet = new Entity("Rock", 3, 0, 40, 0) { lastPlayerX = 5, lastPlayerZ = -3 };
            UseCosmos(SystemOf(planet));
            GameState.location = Location.System;
            GameState.systemPosX = 4;
            GameState.systemPosZ = -16;
            var processor = new SystemProcessor(input, beeper);

            // Down selects the planet, g sends the ship to its orbit, and the sleep lets time pass
            // before the next Process completes the move.
            Press('\0', ConsoleKey.DownArrow);
            processor.Process();
            Press('g');
            processor.Process();
            Thread.Sleep(35);
            processor.Process();

            Assert.Equal(0, GameState.inEntity);
            Assert.True(GameState.bodyAvailable);
            Assert.True(planet.visited);

            // Landing places the ship at the body's stored lastPlayerX and lastPlayerZ.
            Press('i');
            processor.Process();

            Assert.Equal(Location.Body, GameState.location);
            Assert.Equal(5, GameState.bodyPosX);
            Assert.Equal(-3, GameState.bodyPosZ);

            // In a system with no bodies, down selects nothing, so there is nothing to flag.
            UseCosmos(SystemOf());
            GameState.location = Location.System;
            Press('\0', ConsoleKey.DownArrow);
            processor.Process();
            Press('f');
            processor.Process();
            // f would flag the selected body; with none selected, targetEntity stays -1.
            Assert.Equal(-1, GameState.targetEntity);
        }

        [Fact]
        public void StationZoomedIntoDocksFromTheBayUnderTheShip()
        {
            var station = new Entity("Dock", 7, 0, 40, 0);
            // The ship arrives at the station's centre, the docking bay.
            station.SetGroundRaw(16, 8, 104);
            UseCosmos(SystemOf(station));

            // The zoom puts the ship on the station, where g over the bay tile docks.
            ZoomIntoFirstEntity();
            Assert.Equal(Location.Body, GameState.location);

            Press('g');
            new BodyProcessor(input, beeper).Process();

            Assert.Equal(Perspective.Station, GameState.perspective);
        }

        [Fact]
        public void WormHoleJumpPullsTheShipToTheNextWormHoleSystem()
        {
            UseCosmos(new System("Here", 3, 0, 0, 0) { entities = new Entity[0] },
                      new System("Star", SystemType.Standard, 0, 1, 0) { entities = new Entity[0] },
                      new System("There", 3, 0, 2, 0) { entities = new Entity[0] });
            GameState.location = Location.System;
            // The wormhole addon is fitted in slot 0, so h can start a jump.
            GameState.addons[0] = (byte)Constant.AddonType.WormHole;
            GameState.centreScale = 1;
            var processor = new SystemProcessor(input, beeper);

            Press('h');
            processor.Process();
            // The target is system 2, the other system of type 3, passing over the standard system
            // between them.
            Assert.Equal(2, GameState.wormHoleTargetSystem);

            // Up to 40 ticks of 31 ms, about 1.24 seconds in all, are allowed for the pull to
            // finish; the loop stops once the target is cleared to -1.
            for (int tick = 0; tick < 40 && GameState.wormHoleTargetSystem > -1; tick++)
            {
                Thread.Sleep(31);
                processor.Process();
            }

            Assert.Equal(2, GameState.inSystem);
            Assert.Equal(-1, GameState.wormHoleTargetSystem);
            // centreScale is expected back at 1 once the jump is over.
            Assert.Equal(1, GameState.centreScale);
        }

        [Fact]
        public void VisitingATransmissionLeavesTheSystemForTheMap()
        {
            UseCosmos(new System("Home", SystemType.Standard, 0, 7, 3) { entities = new Entity[0] });
            GameState.location = Location.System;
            // A transmission is sent so that o has one to visit.
            GameUtil.SendTransmission(0, "Hello");

            Press('o');
            new SystemProcessor(input, beeper).Process();

            Assert.Equal(Location.Cosmos, GameState.location);
            // The map position becomes the coordinates given to system 0, 7 and 3.
            Assert.Equal(7, GameState.cosmosPosX);
            Assert.Equal(3, GameState.cosmosPosZ);
        }

        [Fact]
        public void ShipMetOnTheBridgeAnswersEachAction()
        {
            var ship = new Entity("CSV Test", Constant.BLIP_SHIP, 0, 40, 0);
            UseCosmos(SystemOf(ship));
            ZoomIntoFirstEntity();
            Assert.Equal(Perspective.Bridge, GameState.perspective);
            var bridge = new BridgeProcessor(input, beeper);

            // Each letter is pressed and processed in its own tick, in this order.
            foreach (char key in "tnhjk")
            {
                Press(key);
                bridge.Process();
            }

            Assert.True(GameState.actionStations);
            Assert.True(GameState.parkingOrbit);
            // After these actions, ship.varB is expected to hold SHIP_PAUSE.
            Assert.Equal(Constant.SHIP_PAUSE, ship.varB);
            Assert.Equal(ProgramState.language.GetText("pirateTransmission", ship.name), Assert.Single(GameState.transmissions).text);
            // The range [..3] takes the first three left bridge chat lines.
            Assert.Equal(new[] { Text("scanShip"), Text("hailedTransmission"), Text("jamShip") }, GameState.leftBridgeChat[..3]);

            Press('w');
            bridge.Process();
            Assert.Equal(Constant.SHIP_SHIELD, ship.varB);

            Press('s');
            bridge.Process();
            Assert.True(GameState.drawEvasion);

            Press('p');
            bridge.Process();
            Assert.True(GameState.drawRamLines);
            // p turns on the ram lines and puts varB back to SHIP_PAUSE.
            Assert.Equal(Constant.SHIP_PAUSE, ship.varB);

            Press('z');
            bridge.Process();
            // The zap's reply is the sixth chat line, index 5, and the ship is still in its slot
            // afterwards.
            Assert.Equal(Text("zapNoEffect"), GameState.leftBridgeChat[5]);
            Assert.Same(ship, GameState.systems[0].entities[0]);
        }

        [Fact]
        public void HeartIsBeamedIntoTheCargo()
        {
            UseCosmos(SystemOf(new Entity("Glowing heart", Constant.BLIP_HEART, 0, 40, 0)));
            ZoomIntoFirstEntity();
            GameState.actionStations = true;
            // Action stations and the beamer addon are both set before i is pressed on the bridge.
            GameState.addons[0] = Constant.ADDON_BEAMER;
            var bridge = new BridgeProcessor(input, beeper);

            Press('i');
            bridge.Process();

            // The beamed heart leaves a null slot in the system and one fabriblade in the cargo.
            Assert.Null(GameState.systems[0].entities[0]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, Constant.TILE_ID_FABRIBLADE));
        }

        [Fact]
        public void LandingOnAGrogWorldTellsOfItsEnergyFunnels()
        {
            UseCosmos(SystemOf(new Entity("Grog α", 3, 0, 40, 0)));
            // Landing on this named world is expected to move storyPoint from 8 to 9 and to send
            // exactly one transmission.
            GameState.storyPoint = 8;

            ZoomIntoFirstEntity();

            Assert.Equal(Location.Body, GameState.location);
            Assert.Equal(9, GameState.storyPoint);
            Assert.Equal(Text("grogEnergyFunnels"), Assert.Single(GameState.transmissions).text);
        }

        [Fact]
        public void HeadingOrbitingLeftOfABodyIsDrawnInTheSystemAndOnTheMap()
        {
            short screenWidth = ProgramState.screenWidth;
            short screenHeight = ProgramState.screenHeight;
            short midScreenX = ProgramState.midScreenX;
            short midScreenY = ProgramState.midScreenY;
            try
            {
                // A 120-by-60 screen with its middle at (60, 30) gives the renderers room to draw
                // around the ship.
                ProgramState.screenWidth = 120;
                ProgramState.screenHeight = 60;
                ProgramState.midScreenX = 60;
                ProgramState.midScreenY = 30;
                Graphics2D.ClearScreenBuffer();
                // The planet sits at (0, -20); the ship orbits just left of it, so its heading,
                // turned 180 degrees from the planet, is below 0.
                UseCosmos(SystemOf(new Entity("Rock", 3, 0, 40, 0)));
                GameState.location = Location.System;
                GameState.inEntity = 0;
                GameState.systemPosX = -10;
                GameState.systemPosZ = -20;
                // The transmission gives o somewhere to go, so the map can be drawn next.
                GameUtil.SendTransmission(0, "Hello");
                var processor = new SystemProcessor(input, beeper);
                processor.Process();
                Thread.Sleep(35);
                // Two Process calls with a pause between them let the time-based update run before
                // anything is drawn.
                processor.Process();

                new SystemRenderer().Draw();
                // The ship is drawn at the screen centre.
                Assert.Equal('◤', Graphics2D.screenBuffer[60, 30].Character);

                Press('o');
                processor.Process();
                new CosmosRenderer().Draw();
                // On the map the ship appears as one of four arrows, and any of them passes.
                Assert.Contains(Graphics2D.screenBuffer[60, 30].Character, "▲►▼◄");
            }
            finally
            {
                ProgramState.screenWidth = screenWidth;
                ProgramState.screenHeight = screenHeight;
                ProgramState.midScreenX = midScreenX;
                ProgramState.midScreenY = midScreenY;
                // The buffer is dropped so later tests build their own at their own size.
                Graphics2D.screenBuffer = null;
            }
        }
    }
}
