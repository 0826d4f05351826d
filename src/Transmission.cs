/*
 * Message text, optionally tied to a system, an entity and body coordinates, with a seen flag and
 * a frame byte; any index not given defaults to -1. It round-trips through a comma-separated
 * string. ToString escapes commas and colons in the text as <comma/> and <colon/>. The parsing
 * constructor splits on commas and unescapes the text in Initialise.
 */
using System;

namespace Game
{
    class Transmission
    {
        public bool   seen;
        public byte   frame;
        public int    systemIndex;
        public int    entityIndex;
        public int    bodyX;
        public int    bodyZ;
        public int    lineCount;
        public string text;

        public Transmission(string transmissionString)
        {
            // Text written by ToString has no raw commas, so it arrives whole in the seventh
            // field; any first field other than true, in any letter case, reads as false.
            string[] memberStrings = transmissionString.Split(",");

            Initialise
                (
                    memberStrings[0].ToLower().Equals("true"),
                    byte.Parse(memberStrings[1]),
                    int.Parse(memberStrings[2]),
                    int.Parse(memberStrings[3]),
                    int.Parse(memberStrings[4]),
                    int.Parse(memberStrings[5]),
                    memberStrings[6]
                );
        }

        public Transmission(byte frame, string text)
        {
            Initialise(false, frame, -1, -1, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, string text)
        {
            Initialise(false, frame, systemIndex, -1, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, int entityIndex, string text)
        {
            Initialise(false, frame, systemIndex, entityIndex, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text)
        {
            Initialise(false, frame, systemIndex, entityIndex, bodyX, bodyZ, text);
        }

        private void Initialise(bool seen,
                                byte frame,
                                int systemIndex,
                                int entityIndex,
                                int bodyX,
                                int bodyZ,
                                string text)
        {
            this.seen       = seen;
            this.frame      = frame;
            this.systemIndex = systemIndex;
            this.entityIndex = entityIndex;
            this.bodyX       = bodyX;
            this.bodyZ       = bodyZ;
            // Only the stored text is unescaped; the parameter text stays unchanged for the line
            // count below.
            this.text       = text.Replace("<comma/>", ",").Replace("<colon/>", ":");
            // Counts <br/> separators rather than lines: "A<br/>B" gives 1, "A<br/>B<br/>" gives
            // 2, and text with none gives 0, which is raised to 1 below.
            lineCount = text.Split("<br/>").Length - 1;
            if (lineCount < 1)
                lineCount = 1;
        }

        /// <summary>
        /// Inverse of the parsing constructor: fields in the order it reads them, with the text
        /// re-escaped so its commas cannot split the record.
        /// </summary>
        public override string ToString()
        {
            return (seen ? "true" : "false") + "," +
                   frame + "," +
                   systemIndex + "," +
                   entityIndex + "," +
                   bodyX + "," +
                   bodyZ + "," +
                   text.Replace(",", "<comma/>").Replace(":", "<colon/>");
        }
    }
}
