namespace Game
{
    /// <summary>
    /// Draws map tiles as single cells. A tile's glyph and colour come from
    /// Constant.AIR_CHARACTERS and AIR_FRONT_COLOURS, indexed by tile id for ground and air tiles
    /// alike. Lit tiles stand on the ground colour; unlit ones (the night side) are dimmed to dark
    /// grey on black.
    /// </summary>
    class TileDrawUtil
    {
        private const short DarkColour = 8;

        /// <summary>
        /// Road (192) and conduit (196) glyphs by which neighbours join them: bit 1 north, 2 east,
        /// 4 south, 8 west. Roads are double lines and conduits single, as the database's
        /// infrastructure page draws them; one joined to nothing keeps its own glyph.
        /// </summary>
        private const string RoadCharacters = "═║═╚║║╔╠═╝═╩╗╣╦╬";
        private const string ConduitCharacters = "││─└││┌├─┘─┴┐┤┬┼";

        /// <summary>
        /// Draws cell x, z of a map at drawX + x, drawY + z: the ground tile, then the air tile
        /// over it. worldX is the map column the cell came from (planets show one half of a wider
        /// map), used for neighbours and the fluid ripple. A cell with neither tile is space and is
        /// left for the background. Roads and conduits are built into the ground layer, and flat
        /// worlds hand their ground in as air, so both are joined to their neighbours.
        /// </summary>
        public static void DrawAirOnGround(Entity entity, byte air, byte ground, int drawX, int drawY, int x, int z, int worldX, bool lit, short groundColour)
        {
            if (ground == 192 || ground == 196)
            {
                Graphics2D.DrawCharacter(lit ? Constant.AIR_FRONT_COLOURS[ground] : DarkColour, lit ? groundColour : (short)0, GetConnectedCharacter(entity, ground, worldX, z), drawX + x, drawY + z);
            }
            else if (ground != 0)
            {
                DrawNormalGroundTile(ground, drawX + x, drawY + z, worldX, z, groundColour, lit);
            }

            if (air == 192 || air == 196)
            {
                Graphics2D.DrawCharacter(lit ? Constant.AIR_FRONT_COLOURS[air] : DarkColour, GetConnectedCharacter(entity, air, worldX, z), drawX + x, drawY + z);
            }
            else if (air != 0 && TileUtil.AirTileDrawsSpecial(air))
            {
                DrawSpecialAirTile(air, drawX + x, drawY + z, groundColour, lit);
            }
            else if (air != 0)
            {
                DrawNormalAirTile(air, drawX + x, drawY + z, worldX, z, lit);
            }
        }

        /// <summary>
        /// DrawAirOnGround for the menu's zoomed planet: cell x, y lands at (originX + x, originY +
        /// y) * zoom.
        /// </summary>
        public static void DrawScaledAirOnGround(Entity entity, byte air, byte ground, int originX, int originY, int x, int y, int worldX, bool lit, short groundColour, float zoom)
        {
            // The draw origin is shifted so that origin + cell comes out at the scaled position.
            DrawAirOnGround(entity, air, ground, (int)((originX + x) * zoom) - x, (int)((originY + y) * zoom) - y, x, y, worldX, lit, groundColour);
        }

        /// <summary>
        /// Draws the tile's glyph only, over whatever is behind it. A transparent tile, the clear
        /// oxorine over planets, stays transparent by night too, so the dimmed ground shows.
        /// </summary>
        public static void DrawNormalAirTile(byte tile, int x, int y, int tileX, int tileZ, bool lit)
        {
            Graphics2D.DrawCharacter(lit || Constant.AIR_FRONT_COLOURS[tile] == Graphics2D.Transparent ? Constant.AIR_FRONT_COLOURS[tile] : DarkColour, GetCharacter(tile, tileX, tileZ), x, y);
        }

        public static void DrawNormalGroundTile(byte tile, int x, int y, int tileX, int tileZ, short groundColour, bool lit)
        {
            Graphics2D.DrawCharacter(lit ? Constant.AIR_FRONT_COLOURS[tile] : DarkColour, lit ? groundColour : (short)0, GetCharacter(tile, tileX, tileZ), x, y);
        }

        /// <summary>
        /// Tiles that TileUtil.AirTileDrawsSpecial picks out (power, hazards, super-structures and
        /// the like) glow: their glyph turns white on the middle one of the three tile frames, by
        /// night as well as by day.
        /// </summary>
        public static void DrawSpecialAirTile(byte tile, int x, int y, short groundColour, bool lit)
        {
            Graphics2D.DrawCharacter(GameState.tileFrame == 1 ? (short)15 : Constant.AIR_FRONT_COLOURS[tile], lit ? groundColour : (short)0, Constant.AIR_CHARACTERS[tile], x, y);
        }

        /// <summary>
        /// The oxorine seas (15 and 17), which ships can cross, show a ripple that moves over the
        /// map as the fluid frames step: one cell in every 8 by 5 block. Clear oxorine (15) is
        /// transparent, so only the polluted sea shows it.
        /// </summary>
        private static char GetCharacter(byte tile, int tileX, int tileZ)
        {
            if ((tile == 15 || tile == 17) && (tileX + GameState.fluidFrameX) % 8 == 0 && (tileZ + GameState.fluidFrameZ) % 5 == 0)
            {
                return '~';
            }

            return Constant.AIR_CHARACTERS[tile];
        }

        /// <summary>
        /// Joins a road or conduit to the neighbours TileUtil says connect to it. Both layers are
        /// looked at, because flat worlds keep their roads in the ground layer.
        /// </summary>
        private static char GetConnectedCharacter(Entity entity, byte tile, int worldX, int z)
        {
            int mask = 0;
            int[,] steps = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 } };

            for (int i = 0; i < 4; i++)
            {
                byte nextAir = entity.GetAir(worldX + steps[i, 0], z + steps[i, 1]);
                byte nextGround = entity.GetGround(worldX + steps[i, 0], z + steps[i, 1]);
                bool joins = tile == 192
                    ? TileUtil.ConnectsRoad(nextAir) || TileUtil.ConnectsRoad(nextGround)
                    : TileUtil.ConnectsWire(nextAir) || TileUtil.ConnectsWire(nextGround);

                if (joins)
                {
                    mask |= 1 << i;
                }
            }

            return (tile == 192 ? RoadCharacters : ConduitCharacters)[mask];
        }
    }
}
