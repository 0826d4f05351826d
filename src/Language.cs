using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The text tables of one language, filled in by a subclass such as DefaultLanguage. An id the
    /// language does not have comes back as the id itself, so a missing text shows up on screen
    /// rather than stopping the game.
    /// </summary>
    abstract class Language
    {
        protected readonly Dictionary<byte, string> colour = new Dictionary<byte, string>();
        protected readonly Dictionary<byte, string> tile = new Dictionary<byte, string>();
        protected readonly Dictionary<byte, string> tileInfo = new Dictionary<byte, string>();
        protected readonly Dictionary<byte, string> tileStatus = new Dictionary<byte, string>();
        protected readonly Dictionary<byte, string> centre = new Dictionary<byte, string>();
        protected readonly Dictionary<string, string> text = new Dictionary<string, string>();

        /// <summary>
        /// Database pages, one row per page and one column per line.
        /// </summary>
        public string[,] database;
        public string[,] pirateDatabase;

        /// <summary>
        /// With arguments the text is used as a composite format string; without, it is returned
        /// as it is, so texts with named placeholders such as {amount} can be filled by the caller.
        /// </summary>
        public string GetText(string key, params object[] args)
        {
            string found = Find(text, key);
            return args.Length == 0 ? found : string.Format(found, args);
        }

        public string GetTileName(byte tileId) => Find(tile, tileId);

        public string GetTileInfo(byte tileId) => Find(tileInfo, tileId);

        public string GetTileStatusName(byte status) => Find(tileStatus, status);

        public string GetColourName(byte colourCode) => Find(colour, colourCode);

        public string GetCentreName(byte centreType) => Find(centre, centreType);

        private static string Find<T>(Dictionary<T, string> table, T key)
        {
            return table.TryGetValue(key, out string found) ? found : key.ToString();
        }
    }
}
