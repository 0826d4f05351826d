namespace Game
{
    /// <summary>
    /// What the play menu lists for one saved cosmos. PrettyDate is written as yyyy-MM-dd
    /// HH:mm:ss, so it sorts by time as text.
    /// </summary>
    class CosmosInfo
    {
        public string PrettyName { get; }
        public string Version { get; }
        public string PrettyDate { get; }
        public bool   Doggos { get; }

        public CosmosInfo(string prettyName, string version, string prettyDate, bool doggos)
        {
            PrettyName = prettyName;
            Version    = version;
            PrettyDate = prettyDate;
            Doggos     = doggos;
        }
    }
}
