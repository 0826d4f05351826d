/*
 * Holds the game-wide helpers that reset and change the shared static GameState: starting a new
 * player, rebuilding the ship, crew seats, bridge chat, transmissions and the active-tile list,
 * plus lookups by system, room or planet type. ResetPlayer runs first and chains into
 * ResetActiveTiles, ResetShip and GiveStartCrew. ResetShip in turn resets the bridge, log,
 * inventory and crew, so the later helpers find the arrays they index already allocated. Per-tick
 * work goes through ProcessCosmos, which advances the clock, turns the galaxy and converts fuel,
 * while CheckCosmosForActiveTiles rebuilds and sorts the active-tile list. One shared Random
 * drives crew frames and random damage.
 */
using System;

using System.Collections.Generic;

namespace Game {
    class GameUtil {
        /// <summary>
        /// Shared by GetRandomFrame and AddRandomDamage, and created once in the static
        /// constructor.
        /// </summary>
        private static readonly Random random;
        static GameUtil() => random = new Random();

        /// <summary>
        /// Starts a fresh player. bankChits is zeroed here before ResetShip runs, so ResetShip's
        /// starting-cash formula gives the full 5000. GiveStartCrew runs last, so the three members
        /// it adds replace the single member that ResetShip's call to ResetCrew placed.
        /// </summary>
        public static void ResetPlayer() {
            GameState.playerDataObfuscated = false;

            GameState.storyPoint = 0;
            GameState.visitedSystems = 0;
            GameState.rockBlasterHighScore = 1337;

            GameState.lintorianSystem = -1;
            GameState.beeboopSystem = -1;
            GameState.grogSystem = -1;

            GameState.galaxyAngle = 0.0F;
            GameState.cosmosClock = 0L;

            // The opening headline follows the doggos flag, so that flag has to be set before a
            // reset.
            GameState.headline = ProgramState.language.GetText(GameState.doggos ? "eventSpaceDoggo" : "eventSpaceCatto");

            // GetCurrentTransmission returns null for this empty list until SendTransmission adds
            // an entry.
            GameState.transmissions = new List<Transmission>();

            GameState.cargoChoice = 0;
                        
            GameState.bankChits = 0;

            GameState.buildMenuOpen = false;
            GameState.convertFuelToPetroop = true;

            GameState.transmissionsOpen = false;

            GameState.shields = false;

            ResetActiveTiles();
            ResetShip();
            GiveStartCrew();
        }

        /// <summary>
        /// Allocates the 256×128 flood map that FindFloodable and ResetFloodFill index, and 8192
        /// active-tile slots, each passed through TileUtil.ClearActiveTile. A lastActiveTile of 0
        /// marks the list as empty, so searches over the used range find nothing.
        /// </summary>
        private static void ResetActiveTiles() {
            GameState.floodFillMap = new bool[256, 128];

            GameState.activeTiles = new ActiveTile[8192];
            for(int i = 0; i < 8192; i++)
                TileUtil.ClearActiveTile(i);
            GameState.lastActiveTile = 0;
        }

        /// <summary>
        /// Rebuilds the ship and its position without touching story progress, bank savings or
        /// transmissions, which lets SelfDestruct call it on its own. The helpers at the end rely
        /// on the arrays allocated above: ResetCaptainsLog fills captainsLog and ResetInventory
        /// writes into the new inventory.
        /// </summary>
        private static void ResetShip() {
            GameState.perspective = 0;
            GameState.location = 2;
            GameState.addons = new byte[6];
            GameState.shipComponents = new bool[4] { false, false, false, false };
            GameState.collectibles = new byte[16];
            GameState.engineColour = 9;

            // Thirty slots; InventoryUtil uses column 0 as the resource id and column 1 as the
            // amount, and reads no other column.
            GameState.inventory = new short[30, 4];

            GameState.cosmosPosX = 0;
            GameState.cosmosPosZ = 0;

            GameState.systemPosX = 0;
            GameState.systemPosZ = 0;

            GameState.bodyPosX = 0;
            GameState.bodyPosZ = 0;

            GameState.inSystem = 0;
            GameState.inEntity = GameState.targetEntity = 0;

            // Starting cash tops savings up to 5000: a bankChits of 1200 gives 3800 chits, and a
            // bankChits of 5000 or more gives 0.
            GameState.chits = GameState.bankChits < 5000 ? 5000 - GameState.bankChits : 0;
            GameState.fine = 0;
            GameState.petroop = 5;
            GameState.maxPetroop = 5;

            GameState.captainsLog = new string[16];

            GameState.flipSide = false;
            GameState.room = 5;

            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;
            GameState.destructionSystemOn = false;

            GameState.actionStations = false;
            GameState.suppliedMineFlag = false;
            GameState.suppliedRefineryFlag = false;

            GameState.camPosX = GameState.camPosZ = 0;

            ResetBridge();
            ResetCaptainsLog();
            ResetInventory();
            ResetCrew();
        }

        /// <summary>
        /// Empties both six-line chat panels; a last-message time of -1 marks that nothing has been
        /// posted yet.
        /// </summary>
        public static void ResetBridge() {
            GameState.leftBridgeChat = new string[6];
            GameState.rightBridgeChat = new string[6];
            GameState.lastBridgeMessageTime = -1L;
        }

        /// <summary>
        /// Fills all 16 log lines with empty strings, so readers meet no null entry after a reset.
        /// </summary>
        private static void ResetCaptainsLog() {
            for(int i = 0; i < 16; i++)
                GameState.captainsLog[i] = "";
        }

        /// <summary>
        /// The inventory is empty when this runs, so each of the seven distinct resources lands in
        /// its own slot, filling slots 0 to 6 in call order.
        /// </summary>
        private static void ResetInventory() {
            InventoryUtil.Give(GameState.inventory, 132, 10);
            InventoryUtil.Give(GameState.inventory, 134, 25);
            InventoryUtil.Give(GameState.inventory, 3, 10);
            InventoryUtil.Give(GameState.inventory, 141, 10);
            InventoryUtil.Give(GameState.inventory, 135, 10);
            InventoryUtil.Give(GameState.inventory, 136, 4);
            InventoryUtil.Give(GameState.inventory, 97, 5);
        }

        /// <summary>
        /// Leaves one crew member of type 1 in seat 0, of species 7 when doggos is set and species
        /// 1 otherwise.
        /// </summary>
        public static void ResetCrew() {
            GameState.crew = new byte[6, 2];

            _ = AddCrew(GameState.doggos ? (byte)7 : (byte)1, 1);
        }

        /// <summary>
        /// Rebuilds the crew array first, discarding earlier members, then fills seats 0 to 2 with
        /// types 1, 2 and 7, all of the one species chosen by doggos.
        /// </summary>
        public static void GiveStartCrew() {
            GameState.crew = new byte[6, 2];

            _ = AddCrew(GameState.doggos ? (byte)7 : (byte)1, 1);
            _ = AddCrew(GameState.doggos ? (byte)7 : (byte)1, 2);
            _ = AddCrew(GameState.doggos ? (byte)7 : (byte)1, 7);
        }

        /// <summary>
        /// Switches the program to mode 6 with the cutscene counters rewound to their start, then
        /// rebuilds the ship. Story point, bank chits and transmissions are kept, so the new cash
        /// is worked out from the saved bankChits.
        /// </summary>
        public static void SelfDestruct() {
            ProgramState.mode = 6;
            GameState.cutscene = 0;
            GameState.cutsceneFrame = 0;
            GameState.cutsceneSlide = 0;

            ResetShip();
        }

        /// <summary>
        /// Puts the member in the first seat whose species and type are both 0, and returns false
        /// when all six seats are taken. The loop condition stops the search after the first fill,
        /// so only one seat is used.
        /// </summary>
        public static bool AddCrew(byte species, byte type) {
            var added = false;
            for(byte i = 0; i < 6 && !added; i++)
                if(GameState.crew[i, 0] == 0 && GameState.crew[i, 1] == 0) {
                    GameState.crew[i, 0] = species;
                    GameState.crew[i, 1] = type;
                    added = true;
                }
            return added;
        }

        /// <summary>
        /// Clears both bytes of a seat, leaving a gap that AddCrew fills before any later seat; the
        /// index must lie between 0 and 5.
        /// </summary>
        public static void RemoveCrew(byte index) {
            GameState.crew[index, 0] = 0;
            GameState.crew[index, 1] = 0;
        }

        /// <summary>
        /// Species 1 to 6 each own four consecutive frames starting at 4 × (species − 1), so
        /// species 3 gives 8 to 11. Species 7 uses 27 to 30, and any other value, including the 0
        /// of an empty seat, gives frame 0.
        /// </summary>
        public static byte GetRandomFrame(byte species) {
            switch(species) {
                case 1:
				    return (byte)random.Next(4);
                case 2:
				    return (byte)(4 + random.Next(4));
                case 3:
				    return (byte)(8 + random.Next(4));
                case 4:
				    return (byte)(12 + random.Next(4));
                case 5:
				    return (byte)(16 + random.Next(4));
                case 6:
				    return (byte)(20 + random.Next(4));
                case 7:
				    return (byte)(27 + random.Next(4));
            }
			return 0;
        }

        /// <summary>
        /// Rolls damage once every 5000 clock ticks, at 5000, 10000 and so on; the check for a
        /// clock above zero keeps a fresh game at tick 0 from rolling.
        /// </summary>
        public static void CheckForDamage() {
            if(GameState.cosmosClock > 0L && GameState.cosmosClock % 5000L == 0L)
                AddRandomDamage(false);
        }

        /// <summary>
        /// Picks one of the four components with equal odds and marks it damaged, which is true in
        /// shipComponents. If the picked component is already damaged, nothing changes and no
        /// warning shows, so a roll can pass harmlessly. misuse only chooses between the two
        /// warning texts.
        /// </summary>
        public static void AddRandomDamage(bool misuse) {
            switch(random.Next(4)) {
                case 0:
                    if(!GameState.shipComponents[ComponentType.COSMOS_DRIVE]) {
                        GameState.shipComponents[ComponentType.COSMOS_DRIVE] = true;

                        ProgramUtil.SetWarning(ProgramState.language.GetText(misuse ? "damagedMisuseCosmosDrive" : "damagedUseCosmosDrive"));
                    }
                    break;
                case 1:
                    if(!GameState.shipComponents[ComponentType.SYSTEM_DRIVE]) {
                        GameState.shipComponents[ComponentType.SYSTEM_DRIVE] = true;

                        ProgramUtil.SetWarning(ProgramState.language.GetText(misuse ? "damagedMisuseSystemDrive" : "damagedUseSystemDrive"));
                    }
                    break;
                case 2:
                    if(!GameState.shipComponents[ComponentType.COMMUNICATIONS]) {
                        GameState.shipComponents[ComponentType.COMMUNICATIONS] = true;

                        ProgramUtil.SetWarning(ProgramState.language.GetText(misuse ? "damagedMisuseCommunications" : "damagedUseCommunications"));
                    }
                    break;
                case 3:
                    if(!GameState.shipComponents[ComponentType.TELEPOPPER]) {
                        GameState.shipComponents[ComponentType.TELEPOPPER] = true;

                        ProgramUtil.SetWarning(ProgramState.language.GetText(misuse ? "damagedMisuseTelepopper" : "damagedUseTelepopper"));
                    }
                    break;
            }
        }

        /// <summary>
        /// The headline check reads the rating before ModifyRating applies the change. A positive
        /// amount on a science rating (type 0) or tourism rating (type 1) that is already at 255
        /// announces the entity by name; other rating types and non-positive amounts only update
        /// the rating.
        /// </summary>
        public static void ModifyEntityRating(Entity entity, byte ratingType, short amount) {
            if(amount > 0) {
                if(ratingType == 0 && entity.ratingScience == 255)
                    GameState.headline = ProgramState.language.GetText("eventScience") + entity.name;
                else if(ratingType == 1 && entity.ratingTourism == 255)
                    GameState.headline = ProgramState.language.GetText("eventTourism") + entity.name;
            }

            entity.ModifyRating(ratingType, amount);
        }

        /// <summary>
        /// The shorter overloads fill the unused system, entity and body coordinates with -1.
        /// </summary>
        public static void SendTransmission(byte frame, string text)
            => SendTransmission(frame, -1, -1, -1, -1, text);

        public static void SendTransmission(byte frame, int systemIndex, string text)
            => SendTransmission(frame, systemIndex, -1, -1, -1, text);

        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, string text)
            => SendTransmission(frame, systemIndex, entityIndex, -1, -1, text);

        /// <summary>
        /// Appends the transmission and points viewingTransmission at it, so the newest entry is
        /// the one shown.
        /// </summary>
        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text) {
            GameState.transmissions.Add(new Transmission(frame, systemIndex, entityIndex, bodyX, bodyZ, text));
            GameState.viewingTransmission = GameState.transmissions.Count - 1;
        }

        public static void AddLeftBridgeMessage(string message) {
            if(GameState.lastLeftBridgeChatIndex < 6) {
                GameState.leftBridgeChat[GameState.lastLeftBridgeChatIndex] = message;
                GameState.lastLeftBridgeChatIndex++;
            } else {
                for(byte i = 0; i < 5; i++)
                    GameState.leftBridgeChat[i] = GameState.leftBridgeChat[i + 1];
                GameState.leftBridgeChat[5] = message;
            }
            GameState.lastBridgeMessageTime = ProgramUtil.GetMillis();
        }

        /// <summary>
        /// Same scrolling rule as the left panel, driven by lastRightBridgeChatIndex; both panels
        /// share one lastBridgeMessageTime.
        /// </summary>
        public static void AddRightBridgeMessage(string message) {
            if(GameState.lastRightBridgeChatIndex < 6) {
                GameState.rightBridgeChat[GameState.lastRightBridgeChatIndex] = message;
                GameState.lastRightBridgeChatIndex++;
            } else {
                for(byte i = 0; i < 5; i++)
                    GameState.rightBridgeChat[i] = GameState.rightBridgeChat[i + 1];
                GameState.rightBridgeChat[5] = message;
            }
            GameState.lastBridgeMessageTime = ProgramUtil.GetMillis();
        }

        /// <summary>
        /// Returns null when inSystem is -1 or past the end of systems, so callers must check the
        /// result before using it.
        /// </summary>
        public static System GetCurrentSystem() {
            if(GameState.inSystem > -1 && GameState.inSystem < GameState.systems.Length)
                return GameState.systems[GameState.inSystem];
            else
                return null;
        }

        /// <summary>
        /// Table of per-type values: types 6 to 16 have their own entry, and every other type falls
        /// back to 24.
        /// </summary>
        public static int GetSystemOrbitSize(byte type) {
            switch(type) {
                case 6: return 6;
                case 7: return 24;
                case 8: return 24;
                case 9: return 10;
                case 10: return 10;
                case 11: return 10;
                case 12: return 14;
                case 13: return 16;
                case 14: return 18;
                case 15: return 24;
                case 16: return 22;
                default: return 24;
            }
        }

        /// <summary>
        /// Looks up the system first; a null system also yields null.
        /// </summary>
        public static Entity GetCurrentEntity()
            => GetCurrentEntity(GetCurrentSystem());

        /// <summary>
        /// Returns null for a missing system or for an inEntity outside that system's entity array.
        /// The slot itself can also hold null, because SetLocation clears slots, and that null is
        /// returned as it is.
        /// </summary>
        public static Entity GetCurrentEntity(System inSystem) {
            if(inSystem != null && GameState.inEntity > -1 && GameState.inEntity < inSystem.entities.Length)
                return inSystem.entities[GameState.inEntity];
            else
                return null;
        }

        /// <summary>
        /// Crew portraits get fresh random frames on every call. With cinematics on, the call only
        /// records the target and sets transitionStage to 1 when no transition is running, so a
        /// call during a running transition is ignored and location and perspective are left
        /// unchanged here. With cinematics off, the change applies at once.
        /// </summary>
        public static void Transition(byte location, byte perspective) {
            ProgramState.wipeColour = 0;

            UpdateCrewFrames();

            if(GameState.transitionCinematics) {
                if (ProgramState.transitionStage == 0) {
                    ProgramState.transitionStage = 1;
                    GameState.seekingLocation = location;
                    GameState.seekingPerspective = perspective;
                }
            } else {
                ProgramState.transitionStage = 0;
                GameState.seekingLocation = location;
                GameState.seekingPerspective = perspective;
                SetLocation(location);
                GameState.perspective = perspective;
            }
        }

        /// <summary>
        /// Before moving, the current entity is removed from its system by nulling its slot when it
        /// is of type 7 and reports IsEmpty. The entity-count check avoids indexing into an empty
        /// array.
        /// </summary>
        public static void SetLocation(byte location) {
            if(GameState.inSystem > -1 && GameState.inEntity > -1 && GameState.systems[GameState.inSystem].entities.Length > 0) {
                Entity entity = GameState.systems[GameState.inSystem].entities[GameState.inEntity];
                if(entity != null && entity.type == 7 && entity.IsEmpty())
                    GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
            }

            GameState.location = location;
        }

        /// <summary>
        /// Types 1 to 7 and type 17 have no sun; every other type, such as 0 or 8, has one.
        /// </summary>
        public static bool SystemHasSun(System system) {
            return (system.type < 1 || system.type > 7) && system.type != 17;
        }

        /// <summary>
        /// True for types 1, 6 and 17 to 24; ToggleTransmissions uses it to raise the interference
        /// warning.
        /// </summary>
        public static bool SystemHasInterference(System system) {
            return system.type == 1 || system.type == 6 || (system.type >= 17 && system.type <= 24);
        }

        /// <summary>
        /// Folds rooms 7, 9 and 11 into room 1 and passes every other room through unchanged.
        /// </summary>
        public static byte SimplifyRoom(byte room) {
            switch(room) {
                case 7:
                case 9:
                case 11:
                    return 1;
                default:
                    return room;
            }
        }

        /// <summary>
        /// Rooms 1, 3, 6 and 8 each map to a menu; any other room returns null, so callers must
        /// handle a room without a shop.
        /// </summary>
        public static ShopItem[] GetCurrentMenuFromRoom(byte room) {
            switch(room) {
                case 3:
                    return Constant.PARTS_MENU;
                case 6:
                    return Constant.SCRAP_MENU;
                case 1:
                    return Constant.BAR_MENU;
                case 8:
                    return Constant.PIRATE_MENU;
            }
            return null;
        }

        /// <summary>
        /// Places the camera at the player's grid cell scaled by 8 and turns the heading into
        /// degrees in 45° steps, so direction 2 faces 90°.
        /// </summary>
        public static void UpdateCamera() {
            GameState.camera3dX = GameState.player3dX * 8D;
            GameState.camera3dZ = GameState.player3dZ * 8D;
            GameState.camera3dAngleY = GameState.player3dDirection * 45;
        }

        /// <summary>
        /// Orbit size by body type: 2 for types 1, 5, 6 and 7, 9 for types 3 and 4, and 7 for any
        /// other type.
        /// </summary>
        public static int GetOrbitSize(short type) {
            switch(type) {
                case 1:
                case 5:
                case 6:
                case 7:
                    return 2;
                case 3:
                case 4:
                    return 9;
                default:
                    return 7;
            }
        }

        /// <summary>
        /// Flips the panel. A warning appears only when the panel opens inside a system of an
        /// interfering type; closing shows nothing.
        /// </summary>
        public static void ToggleTransmissions() {
            GameState.transmissionsOpen = !GameState.transmissionsOpen;

            if(GameState.transmissionsOpen && SystemHasInterference(GameState.systems[GameState.inSystem])) {
                // The radiation compensator changes the interference warning text.
                if(AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.RadiationCompensator))
                    ProgramUtil.SetWarning(ProgramState.language.GetText("interferenceNeutralised"));
                else
                    ProgramUtil.SetWarning(ProgramState.language.GetText("interference"));
            }
        }

        /// <summary>
        /// Builds a 20×20 grid for each layer but copies only the 7×7 station layout into its
        /// corner, leaving the rest at 0. Pirate ports use their own walls and floors but share the
        /// normal ceilings. The 3D view is 120×60 and centred on screen, so a 320-wide screen gives
        /// an x offset of 100. Each branch computes geometry for its own station map.
        /// </summary>
        public static void SetUp3DSpaceStation(bool piratePort) {
            GameState.wall3dTiles = new short[20, 20];
            GameState.floor3dTiles = new short[20, 20];
            GameState.ceiling3dTiles = new short[20, 20];

            GameState.entities3d = new Entity3D[128];

            Graphics3D.SetUp(120, 60, (ProgramState.screenWidth - 120) / 2, (ProgramState.screenHeight - 60) / 2);

            if(piratePort) {
                for(int x = 0; x < 7; x++)
                    for(int z = 0; z < 7; z++) {
                        GameState.wall3dTiles[x, z] = Constant.PIRATE_STATION_3D_WALLS[x, z];
                        GameState.floor3dTiles[x, z] = Constant.PIRATE_STATION_3D_FLOORS[x, z];
                        GameState.ceiling3dTiles[x, z] = Constant.STATION_3D_CEILINGS[x, z];
                    }
                GeometryUtil.CalculateGeometry(ref GameState.pirateSpaceStationMap);
            } else {
                for(int x = 0; x < 7; x++)
                    for(int z = 0; z < 7; z++) {
                        GameState.wall3dTiles[x, z] = Constant.STATION_3D_WALLS[x, z];
                        GameState.floor3dTiles[x, z] = Constant.STATION_3D_FLOORS[x, z];
                        GameState.ceiling3dTiles[x, z] = Constant.STATION_3D_CEILINGS[x, z];
                    }
                GeometryUtil.CalculateGeometry(ref GameState.spaceStationMap);
            }

            // fovOverlap is fov plus 2, and doubleFov is twice fov.
            GameState.fov = 100.62241826252883D;
            GameState.fovOverlap = 102.62241826252883D;
            GameState.doubleFov = 201.24483652505765D;
        }

        /// <summary>
        /// A pirate port is a type-7 entity in a system of type 1, 3 or 7 that lies more than 50
        /// units from the origin on x or z. A system at x = 60, z = 0 qualifies, while one at x =
        /// 40, z = −40 does not.
        /// </summary>
        public static bool IsEntityPiratePort(System system, Entity entity) {
            return entity.type == 7 && (system.x > 50 || system.x < -50 || system.z > 50 || system.z < -50) && (system.type == 1 || system.type == 3 || system.type == 7);
        }

        /// <summary>
        /// Entity indices divisible by 3 charge 5 more; failing that, even indices take 5 off
        /// prices above 5. A price of 20 becomes 25 at index 3 or 6, 15 at index 4, and stays 20 at
        /// index 5. A price of 5 at index 4 stays 5, so the discount never brings a price to 0.
        /// </summary>
        public static int AdjustBuyPrice(int price, int entityIndex) {
			if (entityIndex % 3 == 0)
				price += 5;
			else if (price > 5 && entityIndex % 2 == 0)
				price -= 5;
			return price;
		}

		/// <summary>
		/// Indices divisible by 4 pay 1 more; otherwise, multiples of 5 pay 1 less when the price
		/// is above 0. A price of 10 becomes 11 at index 8 or 20, becomes 9 at index 5 or 15, and
		/// stays 10 at index 7.
		/// </summary>
		public static int AdjustSellPrice(int price, int entityIndex) {
			if (entityIndex % 4 == 0)
				price++;
			else if (price > 0 && entityIndex % 5 == 0)
				price--;
			return price;
		}

		/// <summary>
		/// Scrolls each row of the cloud map one column to the left and moves the first column to
		/// the end, so a row a, b, c becomes b, c, a. width and height must fit within the array.
		/// </summary>
		public static void ProcessClouds(ref bool[,] cloudMap, int width, int height) {
            for(int z = 0; z < height; z++) {
                bool first = cloudMap[0, z];
                for(int x = 0; x < width; x++) {
                    if(x < width - 1)
                        cloudMap[x, z] = cloudMap[x + 1, z];
                    else
                        cloudMap[width - 1, z] = first;
                }
            }
        }

        /// <summary>
        /// One cosmos tick: advances the clock that CheckForDamage tests, turns the galaxy 0.1°
        /// backwards with the angle wrapped into 0 to 360, and may convert fuel.
        /// </summary>
        public static void ProcessCosmos() {
            GameState.cosmosClock++;

            GameState.galaxyAngle += -0.1F;
            if(GameState.galaxyAngle > 360.0F)
                GameState.galaxyAngle -= 360.0F;
            if(GameState.galaxyAngle < 0.0F)
                GameState.galaxyAngle += 360.0F;

            ConvertFuel();
        }

        /// <summary>
        /// While engineering's conversion is on, the tank has room and the cargo bay holds enough
        /// fuel, the ticks count up to the next petroop.
        /// </summary>
        private static void ConvertFuel() {
            if(!GameState.convertFuelToPetroop || GameState.petroop >= GameState.maxPetroop || InventoryUtil.GetAmount(GameState.inventory, Constant.TILE_FUEL) < Constant.FUEL_CONVERSION_AMOUNT)
                return;

            // The fuel pump addon doubles the counting rate, halving the time per petroop.
            GameState.fuelConversionTicks += AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.FuelPump) ? 2 : 1;
            if(GameState.fuelConversionTicks >= Constant.FUEL_CONVERSION_TICKS) {
                // The counter restarts from 0 after each conversion, so any tick past the
                // threshold is dropped.
                GameState.fuelConversionTicks = 0;
                InventoryUtil.Take(GameState.inventory, Constant.TILE_FUEL, Constant.FUEL_CONVERSION_AMOUNT);
                GameState.petroop++;
                ProgramUtil.SetMessage(ProgramState.language.GetText("fuelConvertSuccess", Constant.FUEL_CONVERSION_AMOUNT, ProgramState.language.GetTileName(Constant.TILE_FUEL)));
            }
        }

        /// <summary>
        /// Rebuilds the active-tile list from every entity of every system, then sorts it. The free
        /// slot is refreshed first because AddTileToActiveTiles writes at firstUnusedActiveTile.
        /// </summary>
        public static void CheckCosmosForActiveTiles() {
			GameUtil.UpdateFirstFreeActiveTile();

			for (int s = 0; s < GameState.systemCount; s++) {
                System system = GameState.systems[s];
                for(int e = 0; e < system.entities.Length; e++)
                    GameUtil.CheckEntityForActiveTiles(system.entities[e], s, e);
            }

            GameUtil.SortActiveTiles();
        }

        /// <summary>
        /// Only entity types 1 to 4 are scanned, across their full width and editable depth. Active
        /// air tiles not already listed are added, so repeated scans create no duplicate entries.
        /// </summary>
        public static void CheckEntityForActiveTiles(Entity entity, int s, int e) {
            if(entity.type == 1 || entity.type == 2 || entity.type == 3 || entity.type == 4)
                for(int x = 0; x < entity.GetWidth(); x++)
                    for(int z = 0; z < entity.GetEditableDepth(); z++)
                        if(TileUtil.AirTileTypeIsActive(entity.GetAirRaw(x, z)) && !GameUtil.TileIsInActiveTiles(s, e, x, z))
                            GameUtil.AddTileToActiveTiles(s, e, x, z);
        }

        /// <summary>
        /// The first slot below lastActiveTile whose SystemIndex is -1 is a reusable hole. With no
        /// hole, the free slot is lastActiveTile itself, the end of the used range.
        /// </summary>
        public static void UpdateFirstFreeActiveTile() {
			GameState.firstUnusedActiveTile = -1;
			for(int i = 0; i < GameState.lastActiveTile; i++)
				if(GameState.activeTiles[i].SystemIndex == -1) {
					GameState.firstUnusedActiveTile = i;
					break;
				}
			if(GameState.firstUnusedActiveTile == -1)
				GameState.firstUnusedActiveTile = GameState.lastActiveTile;
		}

        /// <summary>
        /// Linear search over the used range, matching system, entity and both coordinates.
        /// </summary>
        public static bool TileIsInActiveTiles(int systemIndex, int entityIndex, int x, int z) {
            for(int i = 0; i < GameState.lastActiveTile; i++) {
                ActiveTile activeTile = GameState.activeTiles[i];
                if(activeTile.SystemIndex == systemIndex && activeTile.EntityIndex == entityIndex && activeTile.X == x && activeTile.Z == z)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writing at the end grows the used range by one and keeps the free slot at the new end;
        /// writing into a hole leaves the end where it is.
        /// </summary>
        public static void AddTileToActiveTiles(int systemIndex, int entityIndex, int x, int z) {
            GameState.activeTiles[GameState.firstUnusedActiveTile] = new ActiveTile(systemIndex, entityIndex, x, z);
            if(GameState.firstUnusedActiveTile == GameState.lastActiveTile) {
                GameState.lastActiveTile++;
                GameState.firstUnusedActiveTile = GameState.lastActiveTile;
            } else {
                // A reused hole moves the free slot on to the next hole, or to the end.
                UpdateFirstFreeActiveTile();
            }
        }

        /// <summary>
        /// Sorts the used range and clears the dirty flag. With no tiles, the range passed is 0 to
        /// -1 and the sort returns without swapping.
        /// </summary>
        public static void SortActiveTiles() {
            SortActiveTilesBySystemThenEntity(0, GameState.lastActiveTile - 1);
            GameState.activeTilesDirty = false;
        }

        /// <summary>
        /// Recursive quicksort with the leftmost tile as pivot, ordered by the key SystemIndex ×
        /// 1000 + EntityIndex. System 2, entity 5 gives 2005 and sorts before system 3, entity 0 at
        /// 3000. The key keeps system-then-entity order only while entity indices stay below 1000,
        /// and tiles of the same entity end up in no particular order.
        /// </summary>
        public static void SortActiveTilesBySystemThenEntity(int leftMostIndex, int rightMostIndex) {
            int left = leftMostIndex;
			int right = rightMostIndex;
            ActiveTile pivotActiveTile = GameState.activeTiles[leftMostIndex];
			// Each cursor moves inward until it finds a tile on the wrong side of the pivot key;
			// that pair is swapped, and the loop ends once the cursors cross.
			while(left <= right) {
				while(GameState.activeTiles[left].SystemIndex * 1000 + GameState.activeTiles[left].EntityIndex < pivotActiveTile.SystemIndex * 1000 + pivotActiveTile.EntityIndex)
					left++;

				while(GameState.activeTiles[right].SystemIndex * 1000 + GameState.activeTiles[right].EntityIndex > pivotActiveTile.SystemIndex * 1000 + pivotActiveTile.EntityIndex)
					right--;

				if(left <= right) {
					var temporaryActiveTile = GameState.activeTiles[left];
					GameState.activeTiles[left] = GameState.activeTiles[right];
					GameState.activeTiles[right] = temporaryActiveTile;
					left++;
					right--;
				}
			}

			// The two recursive calls sort the part left of right and the part right of left.
			if(leftMostIndex < right)
				SortActiveTilesBySystemThenEntity(leftMostIndex, right);
			if(left < rightMostIndex)
				SortActiveTilesBySystemThenEntity(left, rightMostIndex);
		}

        /// <summary>
        /// The index wraps with modulo, so with four strings an index of 6 picks string 2.
        /// </summary>
        public static string GetRandomScrapString(int index) {
            return Constant.RANDOM_SCRAP_STRINGS[index % Constant.RANDOM_SCRAP_STRINGS.Length];
        }

        /// <summary>
        /// Planet types 5 to 8 repeat the colours of types 0 to 3, type 4 has its own colour, and
        /// unknown types fall back to 4.
        /// </summary>
        public static short GetSoilColour(byte planetType) {
			switch(planetType) {
				case 0:
					return 4;
				case 1:
					return 6;
				case 2:
					return 5;
				case 3:
					return 8;
				case 4:
					return 14;
				case 5:
					return 4;
				case 6:
					return 6;
				case 7:
					return 5;
				case 8:
					return 8;
			}

			return 4;
		}

        public static Transmission GetCurrentTransmission() {
            // Null when there is no list or it is empty; otherwise viewingTransmission has to
            // index a valid entry.
            return GameState.transmissions == null || GameState.transmissions.Count < 1 ? null : GameState.transmissions[GameState.viewingTransmission];
        }

        /// <summary>
        /// Empty seats have species 0 and so get frame 0.
        /// </summary>
        public static void UpdateCrewFrames() {
            for(int crewIndex = 0; crewIndex < 6; crewIndex++)
                GameState.crewFrames[crewIndex] = GetRandomFrame(GameState.crew[crewIndex, 0]);
        }

        /// <summary>
        /// Must run between flood searches, because FindFloodable skips cells already marked;
        /// floodFillResets counts how often a clear has happened.
        /// </summary>
        public static void ResetFloodFill() {
            for(int x = 0; x < 256; x++)
                for(int z = 0; z < 128; z++)
                    GameState.floodFillMap[x, z] = false;
            GameState.floodFillResets++;
        }

        /// <summary>
        /// Tries the neighbours in the order z − 1, x + 1, z + 1, x − 1. It first looks for
        /// matching ground with passable air, then for matching ground with blocked air, where the
        /// flood runs with overlookResources. Only the first match starts a flood; when nothing
        /// matches, nothing happens and lastFilledX and lastFilledZ keep their earlier values.
        /// </summary>
        public static void FindLocationToPlace(Entity entity, int x, int z, byte floodableType) {
            if(entity.GetGround(x, z - 1) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x, z - 1)))
                FindFloodable(entity, x, z - 1, false, floodableType);
            else if(entity.GetGround(x + 1, z) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x + 1, z)))
                FindFloodable(entity, x + 1, z, false, floodableType);
            else if(entity.GetGround(x, z + 1) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x, z + 1)))
                FindFloodable(entity, x, z + 1, false, floodableType);
            else if(entity.GetGround(x - 1, z) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x - 1, z)))
                FindFloodable(entity, x - 1, z, false, floodableType);
            else if(entity.GetGround(x, z - 1) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x, z - 1)))
                FindFloodable(entity, x, z - 1, true, floodableType);
            else if(entity.GetGround(x + 1, z) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x + 1, z)))
                FindFloodable(entity, x + 1, z, true, floodableType);
            else if(entity.GetGround(x, z + 1) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x, z + 1)))
                FindFloodable(entity, x, z + 1, true, floodableType);
            else if(entity.GetGround(x - 1, z) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x - 1, z)))
                FindFloodable(entity, x - 1, z, true, floodableType);
        }

        /// <summary>
        /// Recursive four-way flood over ground of floodableType, marking cells in floodFillMap so
        /// each cell is entered once. Reaching the cancel cell sets cancelFlood, after which every
        /// pending call returns at once. Normally the flood moves only through passable air; with
        /// overlookResources it also crosses blocked air but records only passable cells as the
        /// last filled position. The recorded cell is the one reached last in visiting order, not
        /// the one nearest the start.
        /// </summary>
        public static void FindFloodable(Entity entity, int x, int z, bool overlookResources, byte floodableType) {
            if((x == GameState.cancelFloodOnX && z == GameState.cancelFloodOnZ) || GameState.cancelFlood)
                GameState.cancelFlood = true;
            else if(entity.GetGround(x, z) == floodableType && (overlookResources || TileUtil.TileIsPassable(entity.GetAir(x, z))) && !GameState.floodFillMap[x, z]) {
                GameState.floodFillMap[x, z] = true;
                if(overlookResources) {
                    if(TileUtil.TileIsPassable(entity.GetAirRaw(x, z))) {
                        GameState.lastFilledX = x;
                        GameState.lastFilledZ = z;
                    }
                } else {
                    GameState.lastFilledX = x;
                    GameState.lastFilledZ = z;
                }
                FindFloodable(entity, x, z + 1, overlookResources, floodableType);
                FindFloodable(entity, x, z - 1, overlookResources, floodableType);
                FindFloodable(entity, x - 1, z, overlookResources, floodableType);
                FindFloodable(entity, x + 1, z, overlookResources, floodableType);
            }
        }

        /// <summary>
        /// Cycles the flag through 0 to 7, so a flag of 7 wraps to 0.
        /// </summary>
        public static void FlagSystem(System system) {
            system.flag++;
            if(system.flag > 7)
                system.flag = 0;
        }

        public static void FlagEntity(Entity entity) {
            entity.flag++;
            if(entity.flag > 7)
                entity.flag = 0;
        }

        /// <summary>
        /// Searches for a type-3 system after the current one, then wraps around from 0 to just
        /// before it, so the current system is never chosen. With 10 systems, the player in system
        /// 7 and type-3 systems at 2 and 5, the target becomes 2. When none is found, the target
        /// keeps its earlier value and the result is false.
        /// </summary>
        public static bool TargetNextWormhole() {
            var targetFound = false;

            for(int s = GameState.inSystem + 1; s < GameState.systemCount; s++)
                if(GameState.systems[s].type == 3) {
                    GameState.wormHoleTargetSystem = s;
                    targetFound = true;
                    break;
                }

            if(!targetFound)
                for(int s = 0; s < GameState.inSystem; s++)
                    if(GameState.systems[s].type == 3) {
                        GameState.wormHoleTargetSystem = s;
                        targetFound = true;
                        break;
                    }

            return targetFound;
        }
    }
}
