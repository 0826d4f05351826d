using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Game
{
    /// <summary>
    /// Writes the cosmos being played and the settings into the save folder, and holds the save
    /// and generation tasks that the menu and the game start and poll.
    /// </summary>
    static class WriteUtil
    {
        /// <summary>
        /// Saves and settings sit beside the "res" folder, relative to the working directory.
        /// </summary>
        public const string SAVE_FOLDER = "saves";
        public const string COSMOS_EXTENSION = ".cosmos";
        public const string CONFIG_PATH = SAVE_FOLDER + "/config.txt";

        /// <summary>
        /// Written into every save so a cosmos from an earlier version can be told apart when it
        /// is loaded; it matches the version the menu shows.
        /// </summary>
        public const string VERSION = "v0.96";

        /// <summary>
        /// Both tasks exist from the start without running, so their Status can be polled before
        /// the first save or generation; a finished task is replaced, since a Task starts once.
        /// </summary>
        public static Task saveThread = GetNewSaveThread();
        public static Task generationThread = new Task(CosmosGenerator.Start);

        public static Task GetNewSaveThread()
        {
            return new Task(SaveCosmos);
        }

        public static string GetCosmosPath(string prettyName)
        {
            return Path.Combine(SAVE_FOLDER, prettyName + COSMOS_EXTENSION);
        }

        /// <summary>
        /// The first line is always plain so the play menu can list a cosmos without reading the
        /// rest: version, save time, side and whether the lines after it are obfuscated. Each
        /// later line is "key:value"; systems come last, each followed by its entities.
        /// </summary>
        private static void SaveCosmos()
        {
            var lines = new List<string>
            {
                "player:" + string.Join(",", new object[]
                {
                    GameState.storyPoint, GameState.visitedSystems, GameState.rockBlasterHighScore,
                    GameState.lintorianSystem, GameState.beeboopSystem, GameState.grogSystem,
                    GameState.cosmosClock, GameState.chits, GameState.bankChits, GameState.fine,
                    GameState.petroop, GameState.maxPetroop, GameState.convertFuelToPetroop,
                    GameState.shields, GameState.engineColour, GameState.destructionCode,
                    GameState.destructionCountdown, GameState.destructionSystemOn,
                    GameState.actionStations, GameState.suppliedMineFlag, GameState.suppliedRefineryFlag,
                    GameState.location, GameState.perspective, GameState.cosmosPosX, GameState.cosmosPosZ,
                    GameState.systemPosX, GameState.systemPosZ, GameState.bodyPosX, GameState.bodyPosZ,
                    GameState.inSystem, GetSavedEntityIndex(GameState.inEntity),
                    GetSavedEntityIndex(GameState.targetEntity), GameState.flipSide,
                    GameState.room
                }),
                "headline:" + GameState.headline,
                "addons:" + string.Join(",", GameState.addons),
                "shipComponents:" + string.Join(",", GameState.shipComponents),
                "collectibles:" + string.Join(",", GameState.collectibles),
                "crew:" + SerialiseGrid(GameState.crew),
                "inventory:" + SerialiseGrid(GameState.inventory)
            };

            foreach (var logLine in GameState.captainsLog)
            {
                lines.Add("captainsLog:" + logLine);
            }

            foreach (var transmission in GameState.transmissions)
            {
                lines.Add("transmission:" + transmission);
            }

            for (var i = 0; i < GameState.systemCount; i++)
            {
                lines.AddRange(GameState.systems[i].Serialise().TrimEnd('\n').Split('\n'));
            }

            // Lines are collapsed and obfuscated one at a time; no rule spans a line break, so the
            // result is the same as for the whole text and each string stays short.
            var obfuscate = ProgramState.obfuscatePlayerData;
            if (obfuscate)
            {
                lines = lines.ConvertAll(line => ObfuscationUtil.Obfuscate(ObfuscationUtil.Collapse(line)));
            }

            lines.Insert(0, "cosmos:" + VERSION + "," + ProgramUtil.GetUnixTimestamp() + "," + GameState.doggos + "," + obfuscate);

            Directory.CreateDirectory(SAVE_FOLDER);
            File.WriteAllLines(GetCosmosPath(GameState.cosmosName), lines);
        }

        /// <summary>
        /// An entity index of the current system as it reads back: System.Serialise leaves the
        /// empty slots out, so each one before the index moves it up a place. -1 stays -1.
        /// </summary>
        private static int GetSavedEntityIndex(int index)
        {
            return index - GameState.systems[GameState.inSystem].entities.Take(index).Count(entity => entity == null);
        }

        /// <summary>
        /// Rows are written as "a,b;", the form ObfuscationUtil.Collapse shortens, so empty slots
        /// collapse.
        /// </summary>
        private static string SerialiseGrid<T>(T[,] grid)
        {
            var serialisedGrid = "";

            for (var row = 0; row < grid.GetLength(0); row++)
            {
                for (var column = 0; column < grid.GetLength(1); column++)
                {
                    serialisedGrid += grid[row, column] + (column < grid.GetLength(1) - 1 ? "," : ";");
                }
            }

            return serialisedGrid;
        }

        /// <summary>
        /// Writes the options the menu changes; ReadUtil.LoadConfig reads them back by key.
        /// </summary>
        public static void SaveConfig()
        {
            Directory.CreateDirectory(SAVE_FOLDER);
            File.WriteAllLines(CONFIG_PATH, new[]
            {
                "language:" + ProgramState.languageName,
                "musicMode:" + ProgramState.musicMode,
                "beeperOn:" + ProgramState.beeperOn,
                "refreshLinuxTerminalOnDraw:" + ProgramState.refreshLinuxTerminalOnDraw,
                "autosaveInterval:" + ProgramState.autosaveInterval,
                "obfuscatePlayerData:" + ProgramState.obfuscatePlayerData,
                "transitionCinematics:" + GameState.transitionCinematics,
                "neutralInterfaceColour:" + ProgramState.neutralInterfaceColour,
                "actionInterfaceColour:" + ProgramState.actionInterfaceColour,
                "highlightCharacterMode:" + ProgramState.highlightCharacterMode,
                "windowX:" + ProgramState.windowX,
                "windowY:" + ProgramState.windowY
            });
        }

        public static void DeleteCosmos(string prettyName)
        {
            File.Delete(GetCosmosPath(prettyName));
        }
    }
}
