using System;

namespace Game
{
    /// <summary>
    /// A body or vessel in a system: its orbit, ratings and a tile map holding a ground layer and
    /// an air layer, saved as one comma-separated line.
    /// </summary>
    class Entity
    {
        public bool    visited;
        public bool    hasChargedEnergyFunnel;
        public byte    type;
        public byte    subType;
        public byte    flag;
        public byte    ratingScience;
        public byte    ratingTourism;
        public byte    ratingProduction;
        public int     distance;
        public int     angle;
        public int     x;
        public int     z;
        public int     varB;
        public int     varC;
        public int     lastPlayerX;
        public int     lastPlayerZ;
        public long    absentTime;
        public string  name;

        /// <summary>
        /// The body a type 6 vessel is flying to; it is not saved, so a loaded vessel picks a new
        /// one.
        /// </summary>
        public Entity  target;

        /// <summary>
        /// The ground layer fills rows 0 to editable depth - 1 and the air layer the same number
        /// of rows below it, so superstructure patterns can be matched across both in one array.
        /// </summary>
        private byte[,] map;
        private int     editableWidth;

        public Entity(string name, byte type, byte subType, int distance, int angle)
        {
            this.name     = name;
            this.type     = type;
            this.subType  = subType;
            this.distance = distance;
            this.angle    = angle;

            CreateMap();
        }

        public Entity(string name, byte type, byte subType, int distance, int angle, bool visited,
                      byte ratingScience, byte ratingTourism, byte ratingProduction)
            : this(name, type, subType, distance, angle)
        {
            this.visited          = visited;
            this.ratingScience    = ratingScience;
            this.ratingTourism    = ratingTourism;
            this.ratingProduction = ratingProduction;
        }

        /// <summary>
        /// This parses the field list without the "entity:" prefix that Serialise writes; that
        /// prefix has to be removed first. The map is sized from the type before it is read.
        /// </summary>
        public Entity(string serialisedEntity)
        {
            // The map is the last field and holds commas itself, so it is kept whole.
            string[] entityFragments = serialisedEntity.Split(',', 19);

            name                   = entityFragments[0];
            type                   = byte.Parse(entityFragments[1]);
            subType                = byte.Parse(entityFragments[2]);
            distance               = int.Parse(entityFragments[3]);
            angle                  = int.Parse(entityFragments[4]);
            x                      = int.Parse(entityFragments[5]);
            z                      = int.Parse(entityFragments[6]);
            flag                   = byte.Parse(entityFragments[7]);
            visited                = ProgramUtil.ParseBool(entityFragments[8]);
            varB                   = int.Parse(entityFragments[9]);
            varC                   = int.Parse(entityFragments[10]);
            ratingScience          = byte.Parse(entityFragments[11]);
            ratingTourism          = byte.Parse(entityFragments[12]);
            ratingProduction       = byte.Parse(entityFragments[13]);
            hasChargedEnergyFunnel = ProgramUtil.ParseBool(entityFragments[14]);
            absentTime             = long.Parse(entityFragments[15]);
            lastPlayerX            = int.Parse(entityFragments[16]);
            lastPlayerZ            = int.Parse(entityFragments[17]);

            CreateMap();
            map = ProgramUtil.DeserialiseMap(entityFragments[18], map.GetLength(0), map.GetLength(1));
        }

        /// <summary>
        /// Sizes match the tile offsets BodyProcessor adds to the ship's position per type: types
        /// 2 and 3 are spheres whose second half is the far side shown with flipSide, so only half
        /// their width is editable at once.
        /// </summary>
        private void CreateMap()
        {
            int width;
            int depth;

            switch (type)
            {
                case 1:  width = 64;  editableWidth = 64;  depth = 32; break;
                case 2:  width = 128; editableWidth = 64;  depth = 32; break;
                case 3:  width = 256; editableWidth = 128; depth = 64; break;
                case 4:  width = 128; editableWidth = 128; depth = 64; break;
                default: width = 32;  editableWidth = 32;  depth = 16; break;
            }

            map = new byte[width, depth * 2];
        }

        public int GetWidth()
        {
            return map.GetLength(0);
        }

        public int GetEditableWidth()
        {
            return editableWidth;
        }

        public int GetEditableDepth()
        {
            return map.GetLength(1) / 2;
        }

        public byte[,] GetMap()
        {
            return map;
        }

        /// <summary>
        /// The raw accessors do no bounds check: a column outside the map throws, and a ground row
        /// past the editable depth reads the air layer.
        /// </summary>
        public byte GetGroundRaw(int x, int z)
        {
            return map[x, z];
        }

        public void SetGroundRaw(int x, int z, byte tile)
        {
            map[x, z] = tile;
        }

        public byte GetAirRaw(int x, int z)
        {
            return map[x, z + GetEditableDepth()];
        }

        public void SetAirRaw(int x, int z, byte tile)
        {
            map[x, z + GetEditableDepth()] = tile;
        }

        /// <summary>
        /// The checked accessors let callers probe neighbours past the edges: cells outside the
        /// map read as 0 and writes to them are dropped.
        /// </summary>
        public byte GetGround(int x, int z)
        {
            return IsInMap(x, z) ? GetGroundRaw(x, z) : (byte)0;
        }

        public byte GetAir(int x, int z)
        {
            return IsInMap(x, z) ? GetAirRaw(x, z) : (byte)0;
        }

        public void SetAir(int x, int z, byte tile)
        {
            if (IsInMap(x, z))
            {
                SetAirRaw(x, z, tile);
            }
        }

        private bool IsInMap(int x, int z)
        {
            return x >= 0 && x < GetWidth() && z >= 0 && z < GetEditableDepth();
        }

        /// <summary>
        /// True when no ground or air tile is left, e.g. a type 7 body mined out.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (byte tile in map)
            {
                if (tile != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rating type 0 is science, 1 tourism and 2 production. Each rating stays within 0 to
        /// 255, so a change past either end stops there.
        /// </summary>
        public void ModifyRating(byte ratingType, short amount)
        {
            switch (ratingType)
            {
                case 0: ratingScience    = (byte)Math.Clamp(ratingScience + amount, 0, 255);    break;
                case 1: ratingTourism    = (byte)Math.Clamp(ratingTourism + amount, 0, 255);    break;
                case 2: ratingProduction = (byte)Math.Clamp(ratingProduction + amount, 0, 255); break;
            }
        }

        /// <summary>
        /// Both map layers are written together as the last field, so the line ends with the
        /// map's trailing comma before the newline.
        /// </summary>
        public string Serialise()
        {
            // Field order must match the parsing constructor.
            return
                "entity:"                                   +
                name                                        + "," +
                type                                        + "," +
                subType                                     + "," +
                distance                                    + "," +
                angle                                       + "," +
                x                                           + "," +
                z                                           + "," +
                flag                                        + "," +
                (visited ? "true" : "false")                + "," +
                varB                                        + "," +
                varC                                        + "," +
                ratingScience                               + "," +
                ratingTourism                               + "," +
                ratingProduction                            + "," +
                (hasChargedEnergyFunnel ? "true" : "false") + "," +
                absentTime                                  + "," +
                lastPlayerX                                 + "," +
                lastPlayerZ                                 + "," +
                ProgramUtil.SerialiseMap(map, map.GetLength(0), map.GetLength(1))
                + "\n";
        }
    }
}
