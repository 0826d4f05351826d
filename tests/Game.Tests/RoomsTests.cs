/*
 * Replaces the shared GameState with one empty system and a ship holding two crew members in slots
 * 0 and 1, and keeps the earlier values so Dispose can restore them. ResetShip runs in both the
 * constructor and Dispose. Each test sets up inventory, components or the location, sends letters
 * or arrow keys through a room processor's Process, and then checks the perspective, inventory
 * slots, crew, counters or the message line. The transition test drives GameProcessor with short
 * sleeps, so it depends on wall-clock time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The ship's rooms, driven through their processors with key presses: the doors between
    /// them, engineering, the cargo bay, the ready room, the quarters and the bridge itself. A
    /// commander and an engineer are aboard, and transitions are instant unless a test turns the
    /// cinematics on.
    /// </summary>
    public class RoomsTests : IDisposable
    {
        private readonly Input input = new Input();
        private readonly Beeper beeper = new Beeper();
        /// <summary>
        /// Field initialisers run before the constructor replaces these statics, so the earlier
        /// values are what Dispose puts back.
        /// </summary>
        private readonly System[] systems = GameState.systems;
        private readonly int systemCount = GameState.systemCount;
        private readonly bool transitionCinematics = GameState.transitionCinematics;
        private readonly List<Transmission> transmissions = GameState.transmissions;
        private readonly short midScreenY = ProgramState.midScreenY;
        private readonly int autosaveInterval = ProgramState.autosaveInterval;
        private readonly long cosmosClock = GameState.cosmosClock;

        public RoomsTests()
        {
            ResetShip();
            GameState.transitionCinematics = false;
            // The system has no entities, so a body location has no current entity unless a test
            // adds one.
            GameState.systems = new[] { new System("Home", 12, 0, 0, 0) { entities = new Entity[0] } };
            GameState.systemCount = 1;
            // The quarters test relies on slot 0 holding the commander and slot 1 the engineer.
            GameUtil.AddCrew(1, 1);
            GameUtil.AddCrew(1, 7);
        }

        public void Dispose()
        {
            ResetShip();
            GameState.systems = systems;
            GameState.systemCount = systemCount;
            GameState.transitionCinematics = transitionCinematics;
            GameState.transmissions = transmissions;
            GameState.cosmosClock = cosmosClock;
            ProgramState.autosaveInterval = autosaveInterval;
            ProgramState.midScreenY = midScreenY;
            ProgramState.transitionStage = 0;
            ProgramState.transitionDoor = 0;
            ProgramState.message = ProgramState.warning = null;
        }

        /// <summary>
        /// Reallocates every array at a fixed size: six crew rows of two values, thirty inventory
        /// slots of four values, four components and six addons.
        /// </summary>
        private static void ResetShip()
        {
            GameState.location = Location.Cosmos;
            GameState.perspective = Perspective.Overview;
            GameState.inSystem = 0;
            GameState.inEntity = -1;
            GameState.bodyPosX = GameState.bodyPosZ = 0;
            GameState.crew = new byte[6, 2];
            GameState.inventory = new short[30, 4];
            GameState.shipComponents = new bool[4];
            GameState.addons = new byte[6];
            GameState.cargoChoice = 0;
            GameState.pickedUpCargo = -1;
            GameState.componentChoice = 0;
            GameState.petroop = 0;
            GameState.maxPetroop = 0;
            GameState.convertFuelToPetroop = false;
            GameState.fuelConversionTicks = 0;
            GameState.lookingAtCollectible = 0;
            GameState.selectedCrewMember = 0;
            GameState.actionStations = false;
            GameState.destructionSystemOn = false;
            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;
            GameState.cosmosTick = 0;
            GameState.lastLeftBridgeChatIndex = 0;
            GameUtil.ResetBridge();
        }

        private void Press(char character, ConsoleKey key)
        {
            input.Press(new ConsoleKeyInfo(character, key, false, false, false));
            input.Reset();
        }

        private void Press(char letter)
        {
            // Only for a to z: for example, 'c' gives ConsoleKey.A + 2, which is ConsoleKey.C.
            Press(letter, ConsoleKey.A + (letter - 'a'));
        }

        [Fact]
        public void EachRoomsKeysLeadToTheRoomsItsPanelNames()
        {
            // Each room's panel: b bridge, c cargo bay, e engineering, u crew quarters, v the
            // overview, and a the ready room from the bridge.
            var rooms = new Dictionary<byte, (Action process, string keys)>
            {
                { Perspective.Overview, (new OverviewProcessor(input, beeper).Process, "bce") },
                { Perspective.Bridge, (new BridgeProcessor(input, beeper).Process, "ceuav") },
                { Perspective.CargoBay, (new CargoBayProcessor(input, beeper).Process, "beuv") },
                { Perspective.Engineering, (new EngineeringProcessor(input, beeper).Process, "bcuv") },
                { Perspective.Readyroom, (new ReadyroomProcessor(input, beeper).Process, "bceuv") },
                { Perspective.Quarters, (new QuartersProcessor(input, beeper).Process, "bcev") }
            };
            // The rooms each key must lead to.
            var named = new Dictionary<char, byte>
            {
                { 'b', Perspective.Bridge }, { 'c', Perspective.CargoBay }, { 'e', Perspective.Engineering },
                { 'u', Perspective.Quarters }, { 'v', Perspective.Overview }, { 'a', Perspective.Readyroom }
            };

            foreach (var room in rooms)
            {
                foreach (char key in room.Value.keys)
                {
                    // The perspective is reset before each key, because the previous key has moved
                    // it to another room.
                    GameState.perspective = room.Key;
                    Press(key);
                    room.Value.process();
                    // Room and key are part of the compared tuple, so a failure shows which pair
                    // went wrong.
                    Assert.Equal((room.Key, key, named[key]), (room.Key, key, GameState.perspective));
                }
            }
        }

        [Fact]
        public void CinematicTransitionSwitchesRoomsOnlyOnceTheDoorsMeet()
        {
            // Turning cinematics on makes Transition animate the doors; the empty transmissions,
            // cosmosTick 1000 and autosave 0 keep other game work out of these ticks.
            GameState.transitionCinematics = true;
            GameState.transmissions = new List<Transmission>();
            GameState.cosmosTick = 1000;
            ProgramState.autosaveInterval = 0;
            // With midScreenY 3 the doors close in three steps, and the room changes only at door
            // 3.
            ProgramState.midScreenY = 3;
            var game = new GameProcessor(input, beeper);

            GameUtil.Transition(Location.Cosmos, Perspective.Engineering);
            // A second request while the doors move is ignored.
            GameUtil.Transition(Location.Cosmos, Perspective.CargoBay);
            var seen = new List<(int door, byte perspective)>();
            // The 12 ms sleeps exceed the 10 ms step, so each Process moves the doors once; the
            // loop ends when the stage returns to 0, with a cap of 40 calls.
            for (int i = 0; i < 40 && ProgramState.transitionStage != 0; i++)
            {
                Thread.Sleep(12);
                game.Process();
                seen.Add((ProgramState.transitionDoor, GameState.perspective));
            }

            // The doors go 1, 2, 3 and open 2, 1, 0, and the perspective changes exactly at 3.
            Assert.Equal(new[]
            {
                (1, Perspective.Overview), (2, Perspective.Overview), (3, Perspective.Engineering),
                (2, Perspective.Engineering), (1, Perspective.Engineering), (0, Perspective.Engineering)
            }, seen);

            // Calls closer together than a step still move the doors once 10 ms have passed.
            GameUtil.Transition(Location.Cosmos, Perspective.CargoBay);
            // 1 ms sleeps with a cap of 400 calls leave enough time for the whole sequence.
            for (int i = 0; i < 400 && ProgramState.transitionStage != 0; i++)
            {
                Thread.Sleep(1);
                game.Process();
            }
            Assert.Equal((0, Perspective.CargoBay), (ProgramState.transitionStage, GameState.perspective));
        }

        [Fact]
        public void RepairTakesThePartsAndClearsTheDamage()
        {
            GameState.perspective = Perspective.Engineering;
            // The drive is marked damaged, with 3 of item 134 and 1 of item 135 in stock.
            GameState.shipComponents[ComponentType.SYSTEM_DRIVE] = true;
            InventoryUtil.Give(GameState.inventory, 134, 3);
            InventoryUtil.Give(GameState.inventory, 135, 1);
            var engineering = new EngineeringProcessor(input, beeper);

            Press('\0', ConsoleKey.DownArrow);
            engineering.Process();
            Press('p');
            engineering.Process();

            Assert.False(GameState.shipComponents[ComponentType.SYSTEM_DRIVE]);
            // The repair took 2 of item 134 (3 → 1) and the single item 135.
            Assert.Equal((1, 0), (InventoryUtil.GetAmount(GameState.inventory, 134), InventoryUtil.GetAmount(GameState.inventory, 135)));
        }

        [Fact]
        public void PetroopUpgradeTakesTenHardPlatingForOneMoreUnit()
        {
            GameState.maxPetroop = 5;
            InventoryUtil.Give(GameState.inventory, Constant.TILE_HARD_PLATING, 12);

            // G trades 10 hard plating for one more petroop capacity: 12 → 2 plating and a maximum
            // of 5 → 6.
            Press('g');
            new EngineeringProcessor(input, beeper).Process();

            Assert.Equal(6, GameState.maxPetroop);
            Assert.Equal(2, InventoryUtil.GetAmount(GameState.inventory, Constant.TILE_HARD_PLATING));
        }

        /// <summary>
        /// Nothing turned fuel into petroop: the toggle only changed its own light.
        /// </summary>
        [Fact]
        public void ConversionTurnedOnTurnsFiveFuelIntoOnePetroopOverTheTicks()
        {
            GameState.petroop = 1;
            GameState.maxPetroop = 5;
            InventoryUtil.Give(GameState.inventory, Constant.TILE_FUEL, 7);

            Press('f');
            new EngineeringProcessor(input, beeper).Process();
            // FUEL_CONVERSION_TICKS - 1 cosmos ticks leave petroop at 1; the final tick completes
            // the conversion.
            for (int i = 1; i < Constant.FUEL_CONVERSION_TICKS; i++)
                GameUtil.ProcessCosmos();
            Assert.Equal(1, GameState.petroop);
            GameUtil.ProcessCosmos();

            Assert.Equal(2, GameState.petroop);
            // Five fuel were used: 7 → 2.
            Assert.Equal(2, InventoryUtil.GetAmount(GameState.inventory, Constant.TILE_FUEL));
            Assert.Equal(ProgramState.language.GetText("fuelConvertSuccess", 5, "Fuel"), ProgramState.message);
        }

        [Fact]
        public void CargoPickedUpIsSwappedIntoTheSlotItIsPlacedOn()
        {
            // The 10 units go into slot 0, the cargo choice ResetShip set.
            InventoryUtil.Give(GameState.inventory, 132, 10);
            var cargoBay = new CargoBayProcessor(input, beeper);
            // Over a body with no current entity there is nothing to beam onto.
            GameState.location = Location.Body;

            Press('m');
            cargoBay.Process();
            // M picks up slot 0, and one Down moves the choice from 0 to 5, the slot below it. P
            // then swaps the picked cargo with that empty slot.
            Press('\0', ConsoleKey.DownArrow);
            cargoBay.Process();
            Press('p');
            cargoBay.Process();

            Assert.Equal((0, 0), (GameState.inventory[0, 0], GameState.inventory[0, 1]));
            Assert.Equal((132, 10), (GameState.inventory[5, 0], GameState.inventory[5, 1]));
        }

        [Fact]
        public void JettisonDropsOneOfTheSelectedCargo()
        {
            InventoryUtil.Give(GameState.inventory, 132, 10);

            // J removes one unit, 10 → 9, and the message names the item and the amount 1.
            Press('j');
            new CargoBayProcessor(input, beeper).Process();

            Assert.Equal(9, InventoryUtil.GetAmount(GameState.inventory, 132));
            Assert.Equal(ProgramState.language.GetText("jettisoned", "Support", 1), ProgramState.message);
        }

        [Fact]
        public void LifeFormsBeamedOntoADwellingOccupyIt()
        {
            var moon = new Entity("Moon", Constant.ENTITY_ROCKS, 0, 10, 0);
            // The home body, entity 0 of system 0, takes no beams.
            GameState.systems[0].entities = new[] { null, moon };
            GameState.location = Location.Body;
            GameState.inEntity = 1;
            // The beam target holds 103. Space uses one of the five item 97, 5 → 4, and the cell
            // becomes 121.
            moon.SetAirRaw(32, 16, 103);
            InventoryUtil.Give(GameState.inventory, 97, 5);

            Press(' ', ConsoleKey.Spacebar);
            new CargoBayProcessor(input, beeper).Process();

            Assert.Equal(121, moon.GetAirRaw(32, 16));
            Assert.Equal(4, InventoryUtil.GetAmount(GameState.inventory, 97));
        }

        [Fact]
        public void ReadyRoomShelfBrowsingStopsAtBothEnds()
        {
            var readyroom = new ReadyroomProcessor(input, beeper);

            Press('\0', ConsoleKey.LeftArrow);
            readyroom.Process();
            // Left at 0 stays at 0.
            Assert.Equal(0, GameState.lookingAtCollectible);
            for (int i = 0; i < 16; i++)
            {
                Press('\0', ConsoleKey.RightArrow);
                readyroom.Process();
            }

            // Sixteen Rights stop at 15, the last shelf position.
            Assert.Equal(15, GameState.lookingAtCollectible);
        }

        [Fact]
        public void DismissedCrewMemberLeavesButTheCommanderCannotBe()
        {
            var quarters = new QuartersProcessor(input, beeper);

            Press('i');
            quarters.Process();
            // The commander in slot 0 stays after I.
            Assert.Equal(1, GameState.crew[0, 0]);
            Press('\0', ConsoleKey.RightArrow);
            quarters.Process();
            Press('i');
            quarters.Process();

            Assert.Equal((0, 0), (GameState.crew[1, 0], GameState.crew[1, 1]));
            Assert.Equal(ProgramState.language.GetText("dismissed", "Catto Engineer"), ProgramState.message);
        }

        [Fact]
        public void BridgeChatterClearsThirtySecondsAfterTheLastLine()
        {
            GameUtil.AddLeftBridgeMessage("Scanning");
            var bridge = new BridgeProcessor(input, beeper);

            bridge.Process();
            Assert.Equal("Scanning", GameState.leftBridgeChat[0]);
            // Moving the last message time 30000 ms back makes the next Process clear the chat.
            GameState.lastBridgeMessageTime = ProgramUtil.GetMillis() - 30000;
            bridge.Process();

            Assert.Null(GameState.leftBridgeChat[0]);
        }

        [Fact]
        public void SelfDestructCodeStartsTheCountdownAndBAbortsIt()
        {
            GameState.perspective = Perspective.Bridge;
            GameState.actionStations = true;
            var bridge = new BridgeProcessor(input, beeper);

            // With action stations on, the keys d, d, e, a, d start a countdown of 30.
            foreach (char key in "ddead")
            {
                Press(key);
                bridge.Process();
            }
            Assert.Equal(30, GameState.destructionCountdown);
            Press('b');
            bridge.Process();

            // B switches the destruct system off and zeroes the countdown.
            Assert.Equal((false, 0), (GameState.destructionSystemOn, GameState.destructionCountdown));
            // While armed, b only aborts and does not also leave the bridge.
            Assert.Equal(Perspective.Bridge, GameState.perspective);
        }
    }
}
