/*
 * Represents a star system with a name, type, flag, position, four int fields n, s, e and w, and
 * its entities, and converts it to and from a comma-separated line. One constructor builds a fresh
 * system; the other parses a serialised line. Serialise writes the same twelve fields in the order
 * the parser reads them, after a "system:" prefix. It then appends each non-null entity's own
 * serialised text.
 */
using System;

namespace Game
{
    class System
    {
        public bool    visited;
        public bool    hasStation;
        public byte    type;
        public byte    flag;
        public byte    spaceColour;
        public int     x;
        public int     z;
        public int     n;
        public int     s;
        public int     e;
        public int     w;
        public string  name;
        public Entity[] entities;

        public System(string name, byte type, byte flag, int x, int z)
        {
            this.name = name;
            this.type = type;
            this.flag = flag;
            this.x    = x;
            this.z    = z;

            // n, s, e and w all start at -1, and entities stays null in this constructor.
            n = s = e = w = -1;
        }

        public System(string serialisedSystem)
        {
            string[] systemFragments = serialisedSystem.Split(',');

            // Fewer than twelve fields throws IndexOutOfRangeException, which is caught. Fields
            // parsed before the gap keep their values and the rest stay default; for example, nine
            // fields set everything up to entities and leave flag, visited and spaceColour at
            // defaults. A malformed number still throws FormatException.
            try
            {
                name        = systemFragments[0];
                type        = byte.Parse(systemFragments[1]);
                x           = int.Parse(systemFragments[2]);
                z           = int.Parse(systemFragments[3]);
                n           = int.Parse(systemFragments[4]);
                s           = int.Parse(systemFragments[5]);
                e           = int.Parse(systemFragments[6]);
                w           = int.Parse(systemFragments[7]);
                // Creates an array of that many null slots; no entity is parsed here.
                entities    = new Entity[int.Parse(systemFragments[8])];
                flag        = byte.Parse(systemFragments[9]);
                visited     = ProgramUtil.ParseBool(systemFragments[10]);
                spaceColour = byte.Parse(systemFragments[11]);
            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        public string Serialise()
        {
            int    entCount   = 0;
            string entityData = "";

            // Null slots are skipped, so entCount counts only real entities and can be lower than
            // entities.Length.
            foreach (var entity in entities)
                if (entity != null)
                {
                    entityData += entity.Serialise();
                    entCount++;
                }

            // Booleans are written as lowercase true or false, and the entity text follows after a
            // newline.
            return
                "system:"            +
                name                 + "," +
                type                 + "," +
                x                    + "," +
                z                    + "," +
                n                    + "," +
                s                    + "," +
                e                    + "," +
                w                    + "," +
                entCount             + "," +
                flag                 + "," +
                (visited ? "true" : "false") + "," +
                spaceColour
                + "\n"
                + entityData;
        }

        /// <summary>
        /// Replaces type with the entry indexed by the current type in
        /// Constant.SYSTEM_CENTRE_DECAY_RESULT.
        /// </summary>
        public void Downgrade()
        {
            type = Constant.SYSTEM_CENTRE_DECAY_RESULT[type];
        }
    }
}
