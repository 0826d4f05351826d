/*
 * Runs CosmosGenerator.Start once and checks what it leaves in the static GameState. It checks
 * that the system links form a two-way network reachable from system 0, that the special systems
 * carry their fixed names, and that the readout lists counts matching the generated entities. A
 * second test builds single planet maps and checks their disc shape and that every tile used has a
 * name. Start writes a save, so it runs inside a temporary working directory, and the systems it
 * creates are cleared at the end.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game
{
    public class GeneratorTests
    {
        [Fact]
        public void StartMakesALinkedCosmosWithHomeworldsAndAMatchingReadout()
        {
            // Start saves the cosmos, so it runs in a folder of its own.
            string workingDirectory = Directory.GetCurrentDirectory();
            // The original directory is restored in finally even if Start throws, and the
            // temporary folder is then deleted together with the save.
            string temporaryDirectory = Directory.CreateTempSubdirectory().FullName;
            Directory.SetCurrentDirectory(temporaryDirectory);
            try
            {
                GameState.cosmosName = "Generator test";
                // Start fills GameState.systems, the special system indices and cosmosReadout; the
                // rest of the test reads them after the directory has been restored.
                CosmosGenerator.Start();
            }
            finally
            {
                Directory.SetCurrentDirectory(workingDirectory);
                Directory.Delete(temporaryDirectory, true);
            }

            System[] systems = GameState.systems;
            Assert.Equal(GameState.systemCount, systems.Length);

            // Every link is answered by the opposite link, and every system is reached from home.
            var reached = new HashSet<int> { 0 };
            // A breadth-first search starting from system 0.
            var toVisit = new Queue<int>(reached);
            while (toVisit.Count > 0)
            {
                int i = toVisit.Dequeue();
                System system = systems[i];
                // Each outgoing link is paired with the letter of the link that must point back;
                // -1 means no link in that direction.
                foreach (var (link, back) in new[] { (system.n, 's'), (system.s, 'n'), (system.e, 'w'), (system.w, 'e') })
                {
                    if (link == -1)
                    {
                        continue;
                    }
                    System linked = systems[link];
                    // The nested conditional picks the neighbour's opposite link. For example, if
                    // system i's n link is j, then j.s must equal i.
                    Assert.Equal(i, back == 'n' ? linked.n : back == 's' ? linked.s : back == 'e' ? linked.e : linked.w);
                    if (reached.Add(link))
                    {
                        toVisit.Enqueue(link);
                    }
                }
            }
            // The set holds distinct systems, so it matches the array length only when every
            // system is connected to system 0.
            Assert.Equal(systems.Length, reached.Count);

            Assert.Equal("Cattus Prime", systems[0].entities[0].name);
            Assert.Equal("Space Dock 1", systems[0].entities[1].name);
            Assert.Equal("Lintor Prime", systems[GameState.lintorianSystem].entities[0].name);
            Assert.Equal("Beep bop", systems[GameState.beeboopSystem].entities[0].name);
            Assert.Equal("Grogoth", systems[GameState.grogSystem].name);

            // The array is sized 256 so that any type value up to 255 has a slot; it is indexed
            // directly by entity.type.
            var counts = new int[256];
            int wormHoles = 0;
            foreach (System system in systems)
            {
                // Systems of type 3 are the ones counted for the wormhole line.
                wormHoles += system.type == 3 ? 1 : 0;
                foreach (Entity entity in system.entities)
                {
                    counts[entity.type]++;
                }
            }
            Language language = ProgramState.language;
            // Each readout line is rebuilt from the language text with the counted value, and must
            // appear somewhere in cosmosReadout.
            foreach (string line in new[]
            {
                language.GetText("generationReadoutSystems", systems.Length),
                language.GetText("generationReadoutWormholes", wormHoles),
                language.GetText("generationReadoutRockyPlanets", counts[3]),
                language.GetText("generationReadoutGasPlanets", counts[4]),
                language.GetText("generationReadoutMoons", counts[2]),
                language.GetText("generationReadoutAsteroids", counts[1]),
                language.GetText("generationReadoutDebris", counts[5]),
                language.GetText("generationReadoutSpaceStations", counts[7]),
                language.GetText("generationReadoutShips", counts[6])
            })
            {
                Assert.Contains(line, GameState.cosmosReadout);
            }

            // Clears the static cosmos so that later tests do not see it.
            GameState.systems = new System[0];
            GameState.systemCount = 0;
        }

        [Fact]
        public void PlanetMapsAreDiscsOfNamedTiles()
        {
            var barren = new Entity("Barren", EntityType.Planet, EntitySubtype.None, 50, 135);
            CosmosGenerator.GenerateBarrenPlanetMap(barren, true, true);
            var water = new Entity("Water", EntityType.Planet, 5, 50, 135);
            CosmosGenerator.GenerateWaterWorldPlanetMap(water, true, true);
            // Stations are added after the water map is generated, so their tiles are also covered
            // by the name checks.
            CosmosGenerator.GeneratePlanetPetroopStations(water, true);

            var grounds = new HashSet<byte>();
            foreach (Entity planet in new[] { barren, water })
            {
                // Both layers are read over the full width, but only over the editable depth.
                for (int x = 0; x < planet.GetWidth(); x++)
                {
                    for (int z = 0; z < planet.GetEditableDepth(); z++)
                    {
                        byte ground = planet.GetGroundRaw(x, z);
                        byte air = planet.GetAirRaw(x, z);
                        // Each side is a disc: ground at its centre and space at its corners.
                        bool centre = x % 128 == 64 && z == 32;
                        // x % 128 treats each 128-column stretch as one side. On a 256-column map
                        // the centres fall at x 64 and 192 and the corners at x 0 and 128.
                        bool corner = x % 128 == 0 && z == 0;
                        // Each assertion is an implication written as !a || b.
                        Assert.True(!centre || ground != 0);
                        Assert.True(!corner || ground == 0);
                        // A tile with no name would come back as its number, so this inequality
                        // requires every tile used to have a name.
                        Assert.NotEqual(ground.ToString(), ProgramState.language.GetTileName(ground));
                        Assert.NotEqual(air.ToString(), ProgramState.language.GetTileName(air));
                        // Only the water world's ground tiles are collected, for the check that
                        // follows the loops.
                        if (planet == water)
                        {
                            grounds.Add(ground);
                        }
                    }
                }
            }

            // The water world has its lithrogen seas.
            Assert.Contains((byte)1, grounds);
        }
    }
}
