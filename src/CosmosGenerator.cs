using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Makes a new cosmos in one go: systems on a grid with their links, the bodies of each system
    /// with their surface maps, the collectibles, the player's start and the homeworlds, and then
    /// saves it. Its planet map makers also dress single planets, such as the menu's.
    /// </summary>
    static class CosmosGenerator
    {
        private const int SYSTEM_COUNT = 128;

        /// <summary>
        /// Grid cells are 12 columns by 6 rows apart, which looks square on screen, and lie within
        /// 10 cells of the home system at the centre of the galaxy.
        /// </summary>
        private const int CELL_WIDTH = 12;
        private const int CELL_DEPTH = 6;
        private const int GRID_RADIUS = 10;

        /// <summary>
        /// The tile table's "Any ground" id, used by Walk to lay a tile over whatever ground it
        /// meets.
        /// </summary>
        private const byte ANY_GROUND = 254;

        /// <summary>
        /// The minable raw elements a deposit is made of, tiles 2 to 14 without the gas 11.
        /// </summary>
        private static readonly byte[] MINERALS = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13, 14 };

        /// <summary>
        /// The collectibles that lie on a surface, the entity type of the body that hides each one
        /// (for planets, whether a water world of subtype 5 to 8) and the readout line for a
        /// cosmos without such a body. The golden record comes from debris and the pirate's flag
        /// from a pirate port instead.
        /// </summary>
        private static readonly (byte tile, byte hostType, bool water, string missingText)[] COLLECTIBLES =
        {
            (240, 3, true,  "generationNoUrchin"),
            (241, 4, false, "generationNoSocks"),
            (243, 1, false, "generationNoShip"),
            (244, 4, false, "generationNoRelic"),
            (245, 3, false, "generationNo437"),
            (246, 3, false, "generationNoScrolls"),
            (247, 3, true,  "generationNoBeandog"),
            (248, 3, false, "generationNoFossil"),
            (249, 3, true,  "generationNoTrash"),
            (250, 1, false, "generationNoBlade"),
            (251, 2, false, "generationNoRobuddy"),
            (252, 2, false, "generationNoFootprint")
        };

        /// <summary>
        /// The readout's body lines and the entity type each one counts.
        /// </summary>
        private static readonly (string text, byte type)[] READOUT =
        {
            ("generationReadoutRockyPlanets", 3),
            ("generationReadoutGasPlanets", 4),
            ("generationReadoutMoons", 2),
            ("generationReadoutAsteroids", 1),
            ("generationReadoutDebris", 5),
            ("generationReadoutSpaceStations", 7),
            ("generationReadoutShips", 6)
        };

        private static readonly Random random = new Random();

        /// <summary>
        /// The latest progress line first; MenuRenderer draws them from the bottom up.
        /// </summary>
        private static readonly string[] messages = new string[8];

        public static string[] GetMessages()
        {
            return messages;
        }

        /// <summary>
        /// Runs on WriteUtil.generationThread once GameState.cosmosName and GameState.doggos are
        /// set. The homeworlds come after the collectibles and go to systems that hold none, since
        /// nothing can be beamed up in them.
        /// </summary>
        public static void Start()
        {
            Array.Clear(messages);
            AddMessage("generateCosmosStart");

            AddMessage("generateSystems");
            var cells = new Dictionary<(int, int), int>();
            var parents = new List<int>();
            GenerateSystems(cells, parents);

            AddMessage("generateConnections");
            GenerateConnections(cells, parents);

            AddMessage("generateCollectibles");
            var holdsCollectible = new bool[GameState.systemCount];
            string missing = GenerateCollectibles(holdsCollectible);

            AddMessage("generatePlayer");
            GameUtil.ResetPlayer();

            AddMessage("generateHomeworlds");
            GenerateHomeworlds(holdsCollectible);

            AddMessage("generateCleanup");
            GameState.cosmosReadout = GetReadout() + missing;

            AddMessage("generateSaving");
            // Run here rather than started, so generation only ends once the cosmos is on disk.
            var saveThread = WriteUtil.GetNewSaveThread();
            WriteUtil.saveThread = saveThread;
            saveThread.RunSynchronously();
        }

        private static void AddMessage(string textKey)
        {
            Array.Copy(messages, 0, messages, 1, messages.Length - 1);
            messages[0] = ProgramState.language.GetText(textKey);
        }

        /// <summary>
        /// Grows the cosmos from the home system at the origin: each new system takes a free cell
        /// beside a random one already made, which becomes its parent, so every system can be
        /// reached from home along the parents' links.
        /// </summary>
        private static void GenerateSystems(Dictionary<(int, int), int> cells, List<int> parents)
        {
            var systems = new List<System>();
            void AddSystem(int cellX, int cellZ, int parent)
            {
                cells[(cellX, cellZ)] = systems.Count;
                parents.Add(parent);
                // A quarter of the systems are binaries (types 17 to 52), the rest single centres
                // (1 to 16).
                byte type = (byte)(random.Next(4) == 0 ? random.Next(17, 53) : random.Next(1, 17));
                systems.Add(new System(LanguageUtil.GeneratePlanetName(), type, 0, cellX * CELL_WIDTH, cellZ * CELL_DEPTH));
            }

            AddSystem(0, 0, -1);
            while (systems.Count < SYSTEM_COUNT)
            {
                int parent = random.Next(systems.Count);
                int cellX = systems[parent].x / CELL_WIDTH;
                int cellZ = systems[parent].z / CELL_DEPTH;
                // One step north, south, east or west.
                if (random.Next(2) == 0)
                {
                    cellX += random.Next(2) * 2 - 1;
                }
                else
                {
                    cellZ += random.Next(2) * 2 - 1;
                }

                if (cellX * cellX + cellZ * cellZ <= GRID_RADIUS * GRID_RADIUS && !cells.ContainsKey((cellX, cellZ)))
                {
                    AddSystem(cellX, cellZ, parent);
                }
            }

            foreach (System system in systems)
            {
                system.entities = GenerateEntities(system);
            }

            GameState.systems = systems.ToArray();
            GameState.systemCount = systems.Count;
        }

        /// <summary>
        /// Links each pair of side by side systems both ways, always between a system and its
        /// parent and otherwise one time in three. North is up the map, towards smaller z.
        /// </summary>
        private static void GenerateConnections(Dictionary<(int, int), int> cells, List<int> parents)
        {
            for (int i = 0; i < GameState.systemCount; i++)
            {
                System system = GameState.systems[i];
                int cellX = system.x / CELL_WIDTH;
                int cellZ = system.z / CELL_DEPTH;

                if (cells.TryGetValue((cellX + 1, cellZ), out int east) && (parents[east] == i || parents[i] == east || random.Next(3) == 0))
                {
                    system.e = east;
                    GameState.systems[east].w = i;
                }

                if (cells.TryGetValue((cellX, cellZ + 1), out int south) && (parents[south] == i || parents[i] == south || random.Next(3) == 0))
                {
                    system.s = south;
                    GameState.systems[south].n = i;
                }
            }
        }

        /// <summary>
        /// Bodies orbit 20 to 40 apart from 40 out. Black holes, worm holes and nebulae (types 1, 3
        /// and 7) hold no planets or moons, only rocks, debris, ships and a station, which in the
        /// outer rim is a pirate port. A system has one station at most.
        /// </summary>
        private static Entity[] GenerateEntities(System system)
        {
            bool starless = system.type == 1 || system.type == 3 || system.type == 7;
            var entities = new Entity[starless ? random.Next(5) : random.Next(2, 9)];
            int distance = 20;

            for (int i = 0; i < entities.Length; i++)
            {
                distance += random.Next(20, 41);
                int roll = random.Next(starless ? 40 : 100);
                byte type = roll < 12 ? (byte)1 : roll < 22 ? (byte)5 : roll < 27 ? (byte)6 : roll < 40 ? (byte)7 : roll < 70 ? (byte)3 : roll < 82 ? (byte)4 : (byte)2;
                if (type == 7 && system.hasStation)
                {
                    type = 5;
                }
                system.hasStation |= type == 7;

                entities[i] = MakeBody(system, type, GetRandomName(system, type), (byte)(random.Next(3) == 0 ? random.Next(5, 9) : random.Next(4)), distance,
                    random.Next(3) == 0, random.Next(6) == 0);
            }

            return entities;
        }

        private static string GetRandomName(System system, byte type)
        {
            switch (type)
            {
                case 1: return LanguageUtil.GeneratePlanetName() + " " + ProgramState.language.GetText("rocks");
                case 2: return LanguageUtil.GeneratePlanetName() + " " + ProgramState.language.GetText("minor");
                case 5: return LanguageUtil.GenerateMaterialName();
                case 6: return LanguageUtil.GenerateVesselName();
                case 7: return LanguageUtil.GenerateStationName(system);
                default: return LanguageUtil.GeneratePlanetName();
            }
        }

        /// <summary>
        /// Makes a body of the given type with its map: asteroid fields (1) and gas planets (4)
        /// get drifting rock, moons (2) and rocky planets (3) a surface with petroop stations, and
        /// stations (7) a hull. A planet's subtype of 5 to 8 makes it a water world. Other ships
        /// (6) are made as a ship factory makes them.
        /// </summary>
        private static Entity MakeBody(System system, byte type, string name, byte subType, int distance, bool vegetation, bool hives)
        {
            int angle = random.Next(36) * 10;
            if (type == 6)
            {
                return new Entity(name, type, 0, distance, angle, true, 0, 100, 100);
            }

            var entity = new Entity(name, type, type == 3 ? subType : (byte)0, distance, angle);
            switch (type)
            {
                case 1:
                case 4:
                    GenerateFieldMap(entity);
                    break;
                case 2:
                    GenerateBarrenPlanetMap(entity, false, false);
                    GeneratePlanetPetroopStations(entity, false);
                    break;
                case 3:
                    if (subType >= 5)
                    {
                        GenerateWaterWorldPlanetMap(entity, vegetation, hives);
                    }
                    else
                    {
                        GenerateBarrenPlanetMap(entity, vegetation, hives);
                    }
                    GeneratePlanetPetroopStations(entity, true);
                    break;
                case 7:
                    GenerateStationMap(entity);
                    break;
            }

            return entity;
        }

        /// <summary>
        /// A dry world of soil (rock on a moon) with fields of rock, craters, mineral deposits and
        /// ice at the poles; grass and trees with vegetation, alien hives with hives.
        /// </summary>
        public static void GenerateBarrenPlanetMap(Entity entity, bool vegetation, bool hives)
        {
            Fill(entity, entity.type == 3 ? (byte)99 : (byte)98);
            Walk(entity, 98, entity.GetWidth() / 16, 80, 99);

            // Crater rims are ovals twice as wide as deep, so they look round on screen.
            for (int crater = 0; crater < entity.GetWidth() / 32; crater++)
            {
                int centreX = random.Next(entity.GetWidth());
                int centreZ = random.Next(entity.GetEditableDepth());
                int radius = random.Next(2, 5);
                for (int degrees = 0; degrees < 360; degrees += 10)
                {
                    int x = centreX + (int)Math.Round(Math.Cos(degrees * Math.PI / 180) * radius * 2);
                    int z = centreZ + (int)Math.Round(Math.Sin(degrees * Math.PI / 180) * radius);
                    entity.SetGroundRaw((x + entity.GetWidth()) % entity.GetWidth(), Math.Clamp(z, 0, entity.GetEditableDepth() - 1), 93);
                }
            }

            AddSurface(entity, vegetation, hives);
            ShapeSphere(entity);
        }

        /// <summary>
        /// Lithrogen seas round islands of soil and rock, dressed like a barren world's land.
        /// </summary>
        public static void GenerateWaterWorldPlanetMap(Entity entity, bool vegetation, bool hives)
        {
            Fill(entity, 1);
            Walk(entity, 99, entity.GetWidth() / 16, 400, ANY_GROUND);
            Walk(entity, 98, entity.GetWidth() / 16, 40, 99);
            AddSurface(entity, vegetation, hives);
            ShapeSphere(entity);
        }

        /// <summary>
        /// Each side of a moon or planet is a disc, as BodyRenderer draws it inside its atmosphere:
        /// cells outside the oval of the side's width and depth are space (0).
        /// </summary>
        private static void ShapeSphere(Entity entity)
        {
            double radiusX = entity.GetEditableWidth() / 2.0;
            double radiusZ = entity.GetEditableDepth() / 2.0;

            for (int x = 0; x < entity.GetWidth(); x++)
            {
                for (int z = 0; z < entity.GetEditableDepth(); z++)
                {
                    double offsetX = (x % entity.GetEditableWidth() + 0.5 - radiusX) / radiusX;
                    double offsetZ = (z + 0.5 - radiusZ) / radiusZ;
                    if (offsetX * offsetX + offsetZ * offsetZ > 1)
                    {
                        entity.SetGroundRaw(x, z, 0);
                        entity.SetAirRaw(x, z, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Puts a fuel pump (tile 126), where ships buy petroop, on the near side, and on the far
        /// side too with bothSides. The menu shows only the near side.
        /// </summary>
        public static void GeneratePlanetPetroopStations(Entity entity, bool bothSides)
        {
            for (int side = 0; side < (bothSides ? 2 : 1); side++)
            {
                int x;
                int z;
                do
                {
                    x = side * entity.GetEditableWidth() + random.Next(entity.GetEditableWidth());
                    z = random.Next(entity.GetEditableDepth());
                }
                while (entity.GetGroundRaw(x, z) == 0);
                entity.SetAirRaw(x, z, 126);
            }
        }

        /// <summary>
        /// The ground of a surface, with the empty air of its type: oxorine (15) over a planet and
        /// nothing (0) elsewhere, as building and beaming leave it.
        /// </summary>
        private static void Fill(Entity entity, byte ground)
        {
            for (int x = 0; x < entity.GetWidth(); x++)
            {
                for (int z = 0; z < entity.GetEditableDepth(); z++)
                {
                    entity.SetGroundRaw(x, z, ground);
                    entity.SetAirRaw(x, z, entity.type == 3 ? (byte)15 : (byte)0);
                }
            }
        }

        /// <summary>
        /// Mineral deposits in the rock and ice caps at both poles; then grass and trees on the
        /// soil and a few hives, whose aliens roam and eat structures.
        /// </summary>
        private static void AddSurface(Entity entity, bool vegetation, bool hives)
        {
            for (int deposit = 0; deposit < entity.GetWidth() / 8; deposit++)
            {
                Walk(entity, MINERALS[random.Next(MINERALS.Length)], 1, 12, 98);
            }

            for (int x = 0; x < entity.GetWidth(); x++)
            {
                int capDepth = random.Next(1, 3);
                for (int z = 0; z < capDepth; z++)
                {
                    entity.SetGroundRaw(x, z, 102);
                    entity.SetGroundRaw(x, entity.GetEditableDepth() - 1 - z, 102);
                }
            }

            if (vegetation)
            {
                Walk(entity, 100, entity.GetWidth() / 8, 60, 99);
                Walk(entity, 101, entity.GetWidth() / 16, 20, 100);
            }

            for (int hive = hives ? random.Next(1, 4) : 0; hive > 0; hive--)
            {
                PlaceInAir(entity, 205);
            }
        }

        /// <summary>
        /// Open space or gas with drifting rock that holds minerals; a gas planet also has pockets
        /// of nitygen and plasnon to extract.
        /// </summary>
        private static void GenerateFieldMap(Entity entity)
        {
            Walk(entity, 98, entity.GetWidth() / 8, 30, ANY_GROUND);
            for (int deposit = 0; deposit < entity.GetWidth() / 16; deposit++)
            {
                Walk(entity, MINERALS[random.Next(MINERALS.Length)], 1, 8, 98);
            }

            if (entity.type == 4)
            {
                Walk(entity, 11, 4, 30, 0);
                Walk(entity, 16, 2, 30, 0);
            }
        }

        /// <summary>
        /// A station from above: an oval hull of plating round a hub of supports with the docking
        /// bay (tile 104) at its centre, the tile a ship arriving at the station starts over.
        /// </summary>
        private static void GenerateStationMap(Entity entity)
        {
            double halfWidth = entity.GetWidth() / 2.0;
            double halfDepth = entity.GetEditableDepth() / 2.0;

            for (int x = 0; x < entity.GetWidth(); x++)
            {
                for (int z = 0; z < entity.GetEditableDepth(); z++)
                {
                    double offsetX = (x + 0.5 - halfWidth) / halfWidth;
                    double offsetZ = (z + 0.5 - halfDepth) / halfDepth;
                    double distance = offsetX * offsetX + offsetZ * offsetZ;
                    if (distance <= 1)
                    {
                        entity.SetGroundRaw(x, z, distance < 0.2 ? (byte)132 : (byte)134);
                    }
                }
            }

            entity.SetGroundRaw(entity.GetWidth() / 2, entity.GetEditableDepth() / 2, Constant.TILE_GROUND_DOCK);
        }

        /// <summary>
        /// Lays the tile along random walks of the given number of steps, each from a random cell,
        /// over ground that is the over tile (every ground for ANY_GROUND). Walks wrap round the
        /// width, where a sphere's far side joins its near side, and stay within the depth.
        /// </summary>
        private static void Walk(Entity entity, byte tile, int walks, int steps, byte over)
        {
            for (int walk = 0; walk < walks; walk++)
            {
                int x = random.Next(entity.GetWidth());
                int z = random.Next(entity.GetEditableDepth());
                for (int step = 0; step < steps; step++)
                {
                    if (over == ANY_GROUND || entity.GetGroundRaw(x, z) == over)
                    {
                        entity.SetGroundRaw(x, z, tile);
                    }
                    x = (x + random.Next(-1, 2) + entity.GetWidth()) % entity.GetWidth();
                    z = Math.Clamp(z + random.Next(-1, 2), 0, entity.GetEditableDepth() - 1);
                }
            }
        }

        /// <summary>
        /// Sets the air tile on a random cell with ground under clear air.
        /// </summary>
        private static void PlaceInAir(Entity entity, byte tile)
        {
            int x;
            int z;
            do
            {
                x = random.Next(entity.GetWidth());
                z = random.Next(entity.GetEditableDepth());
            }
            while (entity.GetGroundRaw(x, z) == 0 || !TileUtil.TileIsPassable(entity.GetAirRaw(x, z)));

            entity.SetAirRaw(x, z, tile);
        }

        /// <summary>
        /// Hides each collectible on a random body of its kind outside the home system, and
        /// returns the readout lines of those that found none.
        /// </summary>
        private static string GenerateCollectibles(bool[] holdsCollectible)
        {
            string missing = "";
            foreach (var (tile, hostType, water, missingText) in COLLECTIBLES)
            {
                var hosts = new List<(int system, int entity)>();
                for (int s = 1; s < GameState.systemCount; s++)
                {
                    for (int e = 0; e < GameState.systems[s].entities.Length; e++)
                    {
                        Entity entity = GameState.systems[s].entities[e];
                        if (entity.type == hostType && (hostType != 3 || (entity.subType >= 5) == water))
                        {
                            hosts.Add((s, e));
                        }
                    }
                }

                if (hosts.Count == 0)
                {
                    missing += ProgramState.language.GetText(missingText);
                    continue;
                }

                var host = hosts[random.Next(hosts.Count)];
                PlaceInAir(GameState.systems[host.system].entities[host.entity], tile);
                holdsCollectible[host.system] = true;
            }

            return missing;
        }

        /// <summary>
        /// Makes the systems the story and the other species live in. Home is system 0 at the
        /// centre, with the homeworld as entity 0 and the 'Space Dock 1' station the opening
        /// transmission sends the player to as entity 1. The Grog share the free system farthest
        /// out, a black hole; the Lintorians and Beeboops get random free ones with a station.
        /// </summary>
        private static void GenerateHomeworlds(bool[] holdsCollectible)
        {
            var free = new List<int>();
            for (int s = 1; s < GameState.systemCount; s++)
            {
                if (!holdsCollectible[s])
                {
                    free.Add(s);
                }
            }

            int CellDistance(System system) => system.x / CELL_WIDTH * (system.x / CELL_WIDTH) + system.z / CELL_DEPTH * (system.z / CELL_DEPTH);
            int grog = free[0];
            foreach (int s in free)
            {
                grog = CellDistance(GameState.systems[s]) > CellDistance(GameState.systems[grog]) ? s : grog;
            }
            free.Remove(grog);
            GameState.grogSystem = grog;
            GameState.lintorianSystem = TakeRandom(free);
            GameState.beeboopSystem = TakeRandom(free);

            string home = GameState.doggos ? "Doggus" : "Cattus";
            System homeSystem = SetUpHomeworld(0, home, SystemType.Standard, home + " Prime", 3, true, 4);
            homeSystem.entities[1] = MakeBody(homeSystem, 7, "Space Dock 1", 0, 70, false, false);
            homeSystem.entities[2] = MakeBody(homeSystem, 2, home + " " + ProgramState.language.GetText("minor"), 0, 100, false, false);
            homeSystem.entities[3] = MakeBody(homeSystem, 1, home + " " + ProgramState.language.GetText("rocks"), 0, 130, false, false);
            homeSystem.visited = true;

            foreach (System system in new[]
            {
                SetUpHomeworld(GameState.lintorianSystem, "Lintor", Constant.SYSTEM_LINTORIAN, "Lintor Prime", (byte)random.Next(4), true, 2),
                SetUpHomeworld(GameState.beeboopSystem, "Beeboop", Constant.SYSTEM_BEEBOOP, "Beep bop", 4, false, 2)
            })
            {
                system.entities[1] = MakeBody(system, 7, LanguageUtil.GenerateStationName(system), 0, 70, false, false);
            }

            // The Grog build energy funnels: each world has the 5 by 5 structure a finished funnel
            // (216) leaves, its other cells parts of it (218).
            System grogoth = SetUpHomeworld(grog, "Grogoth", 1, "Grog α", (byte)random.Next(4), false, 2);
            grogoth.entities[1] = MakeBody(grogoth, 3, "Grog ß", (byte)random.Next(4), 70, false, false);
            foreach (Entity grogworld in grogoth.entities)
            {
                int cornerX = random.Next(grogworld.GetEditableWidth() - 5);
                int cornerZ = random.Next(grogworld.GetEditableDepth() - 5);
                for (int x = 0; x < 5; x++)
                {
                    for (int z = 0; z < 5; z++)
                    {
                        grogworld.SetGroundRaw(cornerX + x, cornerZ + z, 99);
                        grogworld.SetAirRaw(cornerX + x, cornerZ + z, 218);
                    }
                }
                grogworld.SetAirRaw(cornerX + 2, cornerZ + 2, 216);
            }
        }

        /// <summary>
        /// Renames and retypes the system and gives it a new set of entityCount bodies, entity 0
        /// the homeworld planet, for the caller to fill.
        /// </summary>
        private static System SetUpHomeworld(int index, string name, byte type, string homeworld, byte subType, bool vegetation, int entityCount)
        {
            System system = GameState.systems[index];
            system.name = name;
            system.type = type;
            system.entities = new Entity[entityCount];
            system.entities[0] = MakeBody(system, 3, homeworld, subType, 40, vegetation, false);

            return system;
        }

        private static int TakeRandom(List<int> indexes)
        {
            int index = indexes[random.Next(indexes.Count)];
            indexes.Remove(index);

            return index;
        }

        /// <summary>
        /// Counts what the cosmos ended up with, worm holes being systems of type 3.
        /// </summary>
        private static string GetReadout()
        {
            var counts = new int[256];
            int wormHoles = 0;
            foreach (System system in GameState.systems)
            {
                wormHoles += system.type == 3 ? 1 : 0;
                foreach (Entity entity in system.entities)
                {
                    counts[entity.type]++;
                }
            }

            string readout = ProgramState.language.GetText("generationReadoutTitle") +
                ProgramState.language.GetText("generationReadoutSystems", GameState.systemCount) +
                ProgramState.language.GetText("generationReadoutWormholes", wormHoles);
            foreach (var (text, type) in READOUT)
            {
                readout += ProgramState.language.GetText(text, counts[type]);
            }

            return readout;
        }
    }
}
