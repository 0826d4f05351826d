/*
 * Saves a small hand-made cosmos and the settings to files, reads them back, and checks that the
 * loaded state matches what was written. xUnit builds a new instance for each test, so every test
 * gets a fresh temporary folder as its working directory. Dispose moves back, deletes that folder
 * and clears the shared cosmos, inventory and settings. MakeCosmos fills GameState with two
 * systems, cargo, chits and a position; each test then saves through WriteUtil, wipes the fields
 * and loads through ReadUtil. The save Task is run with RunSynchronously, so the file is complete
 * before anything reads it.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Saves go to the "saves" folder under the working directory, so each test runs in a
    /// temporary one.
    /// </summary>
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the working
        /// directory before the constructor changes it.
        /// </summary>
        private readonly string workingDirectory = Directory.GetCurrentDirectory();
        /// <summary>
        /// Each instance creates its own temporary folder, which Dispose removes with its contents.
        /// </summary>
        private readonly string temporaryDirectory = Directory.CreateTempSubdirectory().FullName;
        private readonly bool obfuscatePlayerData = ProgramState.obfuscatePlayerData;

        public SaveTests()
        {
            Directory.SetCurrentDirectory(temporaryDirectory);
        }

        public void Dispose()
        {
            // The working directory is moved back first, so the temporary folder is no longer in
            // use when it is deleted.
            Directory.SetCurrentDirectory(workingDirectory);
            Directory.Delete(temporaryDirectory, true);
            GameState.systems = new System[0];
            GameState.systemCount = 0;
            GameState.inventory = new short[30, 4];
            InitialisationUtil.ResetSettings();
            // Kept as it was, since obfuscation makes other tests' saves far slower.
            ProgramState.obfuscatePlayerData = obfuscatePlayerData;
        }

        /// <summary>
        /// Two systems, the first with two entities whose maps hold tiles and names the obfuscated
        /// form shortens, and a player away from the start with cargo and chits.
        /// </summary>
        private static void MakeCosmos(string name)
        {
            var planet = new Entity("Rock Junk", 3, 1, 40, 90);
            planet.SetGroundRaw(5, 2, 98);
            planet.SetAirRaw(100, 60, 102);
            planet.lastPlayerX = 5;
            var scrap = new Entity("Scrap", 0, 0, 12, 300);
            GameState.systems = new[]
            {
                new System("Home", 1, 2, 0, 0) { e = 1, visited = true, entities = new[] { planet, scrap } },
                new System("Far Away", 2, 0, 4, 0) { w = 0, entities = new Entity[0] }
            };
            GameState.systemCount = 2;
            GameState.cosmosName = name;
            GameState.inventory = new short[30, 4];
            InventoryUtil.Give(GameState.inventory, 132, 10);
            InventoryUtil.Give(GameState.inventory, 3, 7);
            GameState.chits = 4321;
            GameState.inSystem = 1;
            GameState.inEntity = 0;
            GameState.bodyPosX = 17;
            GameState.bodyPosZ = 9;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavedCosmosLoadsBackTheSameAndIsListed(bool obfuscate)
        {
            ProgramState.obfuscatePlayerData = obfuscate;
            MakeCosmos("Karon Spiral");
            // Each system's serialised text is taken before saving, so the loaded systems can be
            // compared as strings.
            string[] systems = { GameState.systems[0].Serialise(), GameState.systems[1].Serialise() };
            // The inventory is cloned because the live array is replaced below, before loading.
            short[,] inventory = (short[,])GameState.inventory.Clone();

            WriteUtil.GetNewSaveThread().RunSynchronously();
            // Every saved field is wiped, so each value checked after loading must have come from
            // the file.
            GameState.systems = new System[0];
            GameState.systemCount = 0;
            GameState.inventory = new short[30, 4];
            // The chained assignment sets all four fields to 0.
            GameState.chits = GameState.inSystem = GameState.bodyPosX = GameState.bodyPosZ = 0;

            Assert.True(ReadUtil.LoadCosmos("Karon Spiral"));
            Assert.Equal(systems, new[] { GameState.systems[0].Serialise(), GameState.systems[1].Serialise() });
            Assert.Equal(2, GameState.systemCount);
            Assert.Equal(inventory, GameState.inventory);
            Assert.Equal((4321, 1, 17, 9), (GameState.chits, GameState.inSystem, GameState.bodyPosX, GameState.bodyPosZ));

            // Exactly one cosmos file may be listed in the temporary folder: the one just written.
            FileInfo cosmosFile = Assert.Single(ReadUtil.GetCosmoses());
            CosmosInfo cosmosInfo = ReadUtil.GetCosmosInfo(cosmosFile.FullName, cosmosFile.Name);
            Assert.Equal(("Karon Spiral", WriteUtil.VERSION), (cosmosInfo.PrettyName, cosmosInfo.Version));
        }

        [Fact]
        public void AReloadAfterAnEarlierBodyIsDestroyedOpensOnTheSameBody()
        {
            ProgramState.obfuscatePlayerData = false;
            MakeCosmos("Funnelled");
            Entity[] entities = GameState.systems[0].entities;
            // Slot 0 is null, like a destroyed body, so the ship's body and its target sit at
            // indices 1 and 2.
            GameState.systems[0].entities = new[] { null, entities[0], entities[1] };
            GameState.inSystem = 0;
            GameState.inEntity = 1;
            GameState.targetEntity = 2;

            WriteUtil.GetNewSaveThread().RunSynchronously();
            Assert.True(ReadUtil.LoadCosmos("Funnelled"));

            entities = GameState.systems[0].entities;
            // Whatever layout the entity array has after loading, the loaded indices must still
            // pick out the same two bodies.
            Assert.Equal(("Rock Junk", "Scrap"), (entities[GameState.inEntity].name, entities[GameState.targetEntity].name));
        }

        [Fact]
        public void DamagedSaveFailsToLoad()
        {
            ProgramState.obfuscatePlayerData = false;
            MakeCosmos("Broken");
            WriteUtil.GetNewSaveThread().RunSynchronously();

            // Cut off inside the first entity, as a save stopped part way would be.
            string path = WriteUtil.GetCosmosPath("Broken");
            string save = File.ReadAllText(path);
            // The 12 characters kept from the start of "entity:" cover its 7 letters plus 5 more,
            // so the file ends partway through the first entity.
            File.WriteAllText(path, save.Substring(0, save.IndexOf("entity:") + 12));

            Assert.False(ReadUtil.LoadCosmos("Broken"));
        }

        [Fact]
        public void SettingsWrittenAreReadBack()
        {
            InitialisationUtil.ResetSettings();
            ProgramState.musicMode = 0;
            ProgramState.beeperOn = false;
            ProgramState.obfuscatePlayerData = false;
            ProgramState.autosaveInterval = 123456;
            ProgramState.neutralInterfaceColour = 11;
            GameState.transitionCinematics = false;
            WriteUtil.SaveConfig();

            // The reset between saving and loading means the compared values are whatever
            // LoadConfig brings back from the file.
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();

            Assert.Equal(((byte)0, false, false, 123456, (byte)11, false),
                (ProgramState.musicMode, ProgramState.beeperOn, ProgramState.obfuscatePlayerData,
                 ProgramState.autosaveInterval, ProgramState.neutralInterfaceColour, GameState.transitionCinematics));
        }
    }
}
