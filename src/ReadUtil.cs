using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Game
{
    /// <summary>
    /// Reads saved cosmoses and the settings from the save folder, and the game's images and scenes.
    /// </summary>
    static class ReadUtil
    {
        public static bool GetAnyCosmos()
        {
            return GetCosmoses().Length > 0;
        }

        /// <summary>
        /// The save folder is made when missing, so a first run simply lists no cosmoses.
        /// </summary>
        public static FileInfo[] GetCosmoses()
        {
            return Directory.CreateDirectory(WriteUtil.SAVE_FOLDER).GetFiles("*" + WriteUtil.COSMOS_EXTENSION);
        }

        /// <summary>
        /// Reads only the plain first line WriteUtil writes; the name is the file's name. A file
        /// that is not a save is listed with no version or date, so that playing it is refused
        /// with the error beep instead of stopping the menu.
        /// </summary>
        public static CosmosInfo GetCosmosInfo(string fullFileName, string fileName)
        {
            try
            {
                string[] header = ReadHeader(File.ReadLines(fullFileName).First());

                return new CosmosInfo(Path.GetFileNameWithoutExtension(fileName), header[0],
                    ProgramUtil.GetPrettyDate(long.Parse(header[1])), ProgramUtil.ParseBool(header[2]));
            }
            catch (Exception)
            {
                return new CosmosInfo(Path.GetFileNameWithoutExtension(fileName), "", "", false);
            }
        }

        /// <summary>
        /// Version, save time, doggos and whether the lines after the header are obfuscated.
        /// </summary>
        private static string[] ReadHeader(string headerLine)
        {
            return headerLine.Substring("cosmos:".Length).Split(',');
        }

        /// <summary>
        /// Sorts the range from low to high, both included, newest save first, so the cosmos just
        /// saved is the one GameProcessor.Save highlights (index 0) back in the menu.
        /// </summary>
        public static CosmosInfo[] SortCosmosInfos(CosmosInfo[] cosmosInfos, int low, int high)
        {
            Array.Sort(cosmosInfos, low, high - low + 1,
                Comparer<CosmosInfo>.Create((a, b) => string.CompareOrdinal(b.PrettyDate, a.PrettyDate)));

            return cosmosInfos;
        }

        /// <summary>
        /// Reads back all that WriteUtil saves. Player data is set as it is read, which is why
        /// callers reset the player first; the systems replace the current ones only once every
        /// line has been read. A file that is missing or any line that does not parse gives false.
        /// </summary>
        public static bool LoadCosmos(string prettyFileName)
        {
            try
            {
                string[] lines = File.ReadAllLines(WriteUtil.GetCosmosPath(prettyFileName));
                string[] header = ReadHeader(lines[0]);
                bool obfuscated = ProgramUtil.ParseBool(header[3]);
                var systems = new List<System>();
                var entityIndex = 0;
                var captainsLogLine = 0;
                GameState.transmissions = new List<Transmission>();

                for (var i = 1; i < lines.Length; i++)
                {
                    string line = obfuscated ? ObfuscationUtil.Expand(ObfuscationUtil.Deobfuscate(lines[i])) : lines[i];
                    int separator = line.IndexOf(':');
                    string value = line.Substring(separator + 1);

                    // Each system line is followed by its own entities, in the order they fill it.
                    switch (line.Substring(0, separator))
                    {
                        case "player":         LoadPlayer(value.Split(',')); break;
                        case "headline":       GameState.headline = value; break;
                        case "addons":         GameState.addons = Array.ConvertAll(value.Split(','), byte.Parse); break;
                        case "shipComponents": GameState.shipComponents = Array.ConvertAll(value.Split(','), ProgramUtil.ParseBool); break;
                        case "collectibles":   GameState.collectibles = Array.ConvertAll(value.Split(','), byte.Parse); break;
                        case "crew":           GameState.crew = DeserialiseGrid(value, byte.Parse); break;
                        case "inventory":      GameState.inventory = DeserialiseGrid(value, short.Parse); break;
                        case "captainsLog":    GameState.captainsLog[captainsLogLine++] = value; break;
                        case "transmission":   GameState.transmissions.Add(new Transmission(value)); break;
                        case "system":         systems.Add(new System(value)); entityIndex = 0; break;
                        case "entity":         systems[systems.Count - 1].entities[entityIndex++] = new Entity(value); break;
                    }
                }

                GameState.systems = systems.ToArray();
                GameState.systemCount = systems.Count;
                GameState.cosmosName = prettyFileName;
                GameState.doggos = ProgramUtil.ParseBool(header[2]);
                GameState.playerDataObfuscated = obfuscated;

                // A cosmos from an earlier version is still played, but the player is told.
                if (ProgramUtil.IsVersionBefore(header[0], WriteUtil.VERSION))
                {
                    ProgramUtil.SetWarning(ProgramState.language.GetText("oldVersion"));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Field order must match the player line in WriteUtil.
        /// </summary>
        private static void LoadPlayer(string[] fields)
        {
            GameState.storyPoint           = int.Parse(fields[0]);
            GameState.visitedSystems       = int.Parse(fields[1]);
            GameState.rockBlasterHighScore = int.Parse(fields[2]);
            GameState.lintorianSystem      = int.Parse(fields[3]);
            GameState.beeboopSystem        = int.Parse(fields[4]);
            GameState.grogSystem           = int.Parse(fields[5]);
            GameState.cosmosClock          = long.Parse(fields[6]);
            GameState.chits                = int.Parse(fields[7]);
            GameState.bankChits            = int.Parse(fields[8]);
            GameState.fine                 = int.Parse(fields[9]);
            GameState.petroop              = int.Parse(fields[10]);
            GameState.maxPetroop           = int.Parse(fields[11]);
            GameState.convertFuelToPetroop = ProgramUtil.ParseBool(fields[12]);
            GameState.shields              = ProgramUtil.ParseBool(fields[13]);
            GameState.engineColour         = short.Parse(fields[14]);
            GameState.destructionCode      = byte.Parse(fields[15]);
            GameState.destructionCountdown = int.Parse(fields[16]);
            GameState.destructionSystemOn  = ProgramUtil.ParseBool(fields[17]);
            GameState.actionStations       = ProgramUtil.ParseBool(fields[18]);
            GameState.suppliedMineFlag     = ProgramUtil.ParseBool(fields[19]);
            GameState.suppliedRefineryFlag = ProgramUtil.ParseBool(fields[20]);
            GameState.location             = byte.Parse(fields[21]);
            GameState.perspective          = byte.Parse(fields[22]);
            GameState.cosmosPosX           = int.Parse(fields[23]);
            GameState.cosmosPosZ           = int.Parse(fields[24]);
            GameState.systemPosX           = int.Parse(fields[25]);
            GameState.systemPosZ           = int.Parse(fields[26]);
            GameState.bodyPosX             = int.Parse(fields[27]);
            GameState.bodyPosZ             = int.Parse(fields[28]);
            GameState.inSystem             = int.Parse(fields[29]);
            GameState.inEntity             = int.Parse(fields[30]);
            GameState.targetEntity         = int.Parse(fields[31]);
            GameState.flipSide             = ProgramUtil.ParseBool(fields[32]);
            GameState.room                 = byte.Parse(fields[33]);
        }

        /// <summary>
        /// Reads the "a,b;" rows WriteUtil writes; the first row gives the number of columns.
        /// </summary>
        private static T[,] DeserialiseGrid<T>(string serialisedGrid, Func<string, T> parse)
        {
            string[] rows = serialisedGrid.TrimEnd(';').Split(';');
            var grid = new T[rows.Length, rows[0].Split(',').Length];

            for (var row = 0; row < grid.GetLength(0); row++)
            {
                string[] values = rows[row].Split(',');
                for (var column = 0; column < grid.GetLength(1); column++)
                {
                    grid[row, column] = parse(values[column]);
                }
            }

            return grid;
        }

        /// <summary>
        /// Called once at start, after the languages are loaded. Every setting first takes its
        /// default, so without a settings file, or without a line for one, the default stays.
        /// </summary>
        public static void LoadConfig()
        {
            InitialisationUtil.ResetSettings();
            if (!File.Exists(WriteUtil.CONFIG_PATH))
            {
                return;
            }

            foreach (string line in File.ReadAllLines(WriteUtil.CONFIG_PATH))
            {
                string[] setting = line.Split(':', 2);
                switch (setting[0])
                {
                    case "language":                   InitialisationUtil.SwitchLanguage(setting[1]); break;
                    case "musicMode":                  ProgramState.musicMode = byte.Parse(setting[1]); break;
                    case "beeperOn":                   ProgramState.beeperOn = ProgramUtil.ParseBool(setting[1]); break;
                    case "refreshLinuxTerminalOnDraw": ProgramState.refreshLinuxTerminalOnDraw = ProgramUtil.ParseBool(setting[1]); break;
                    case "autosaveInterval":           ProgramState.autosaveInterval = int.Parse(setting[1]); break;
                    case "obfuscatePlayerData":        ProgramState.obfuscatePlayerData = ProgramUtil.ParseBool(setting[1]); break;
                    case "transitionCinematics":       GameState.transitionCinematics = ProgramUtil.ParseBool(setting[1]); break;
                    case "neutralInterfaceColour":     ProgramState.neutralInterfaceColour = byte.Parse(setting[1]); break;
                    case "actionInterfaceColour":      ProgramState.actionInterfaceColour = byte.Parse(setting[1]); break;
                    case "highlightCharacterMode":     ProgramState.highlightCharacterMode = ProgramUtil.ParseBool(setting[1]); break;
                    case "windowX":                    ProgramState.windowX = int.Parse(setting[1]); break;
                    case "windowY":                    ProgramState.windowY = int.Parse(setting[1]); break;
                }
            }
        }

        /// <summary>
        /// Reads res/NAME.csv, relative to the working directory: one line per pixel row of
        /// comma-separated colour codes, as MenuProcessor's dev editor writes them, each row ending
        /// in a comma and a blank cell meaning 16 (transparent). The result is indexed [x, y], as
        /// ImageDrawUtil.DrawImage and the dev editor read it.
        /// </summary>
        public static short[,] LoadImage(string name)
        {
            string[] rows = File.ReadAllLines("res/" + name + ".csv");
            int width = rows[0].Split(',').Length - 1;
            short[,] image = new short[width, rows.Length];

            for (int y = 0; y < rows.Length; y++)
            {
                string[] cells = rows[y].Split(',');
                for (int x = 0; x < width; x++)
                {
                    image[x, y] = string.IsNullOrWhiteSpace(cells[x]) ? Graphics2D.Transparent : short.Parse(cells[x]);
                }
            }

            return image;
        }

        /// <summary>
        /// Reads the lines of res/NAME.txt for ImageDrawUtil.DrawScene. A missing scene becomes a
        /// one-line scene of the errorLoadingScene text, so what is missing shows on screen.
        /// </summary>
        public static string[] LoadScene(string name)
        {
            string path = "res/" + name + ".txt";

            return File.Exists(path) ? File.ReadAllLines(path) : new[] { ProgramState.language.GetText("errorLoadingScene", name) };
        }

    }
}
