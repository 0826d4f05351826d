using System;

namespace Game
{
    /// <summary>
    /// Tile placement, removal and classification helpers for entity maps, which keep a ground
    /// layer and an air layer per cell.
    /// </summary>
    class TileUtil
    {
        private static readonly Random random;

        static TileUtil()
        {
            // Set things up
            random = new Random();
        }
        
        /// <summary>
        /// Records the position for a later superstructure check, then picks the layer from the
        /// tile type, so callers do not choose it.
        /// </summary>
        public static void AddTile(Entity entity, int tileX, int tileZ, byte type)
        {
            // Inform tile logic it's worth checking for a superstructure now
            GameState.checkForSuperStructureX = tileX;
            GameState.checkForSuperStructureZ = tileZ;

            // Place the tile in the relevant layer
            if (TileUtil.TileIsGround(type))
            {
                entity.SetGroundRaw(tileX, tileZ, type);
            }
            else
            {
                entity.SetAirRaw(tileX, tileZ, type);
            }
        }

        /// <summary>
        /// Removes the topmost tile at a cell, optionally crediting cargo to the inventory with a
        /// running "received" message that counts repeats of the same resource.
        /// </summary>
        public static void DeconstructTile(Entity entity, int tileX, int tileZ, bool giveResourcesToPlayer)
        {
            // Inform tile logic it's worth checking for a superstructure now
            GameState.checkForSuperStructureX = tileX;
            GameState.checkForSuperStructureZ = tileZ;

            // Inspect tile for attributes
            byte groundTile = entity.GetGroundRaw(tileX, tileZ);

            // Remove from ship
            if (entity.type == 7)
            {
                // Give to player if a resource and requested
                if (giveResourcesToPlayer && IsCargo(groundTile))
                {
                    // This inventory-and-message block recurs in each branch below; a change to
                    // one copy should be made in all of them.
                    InventoryUtil.Give(GameState.inventory, groundTile);
                    
                    // Set up a message to the player about their discovery
                    if (ProgramState.lastMessageResource == groundTile)
                        ProgramState.messageQuantity++;
                    else
                    {
                        // Clearing to 0 here is overwritten by the assignment below it; only the
                        // reset of the count to 1 has an effect.
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 1;
                    }

                    ProgramState.lastMessageResource = groundTile;
                    ProgramUtil.SetMessage(ProgramState.language.GetText("received", ProgramState.language.GetTileName(groundTile) + " (x" + ProgramState.messageQuantity + ")"));
                }
                
                // Entity type 7 keeps only a ground layer here: its air layer is neither read nor
                // cleared, and the superstructure and active-tile steps below are skipped.
                entity.SetGroundRaw(tileX, tileZ, 0);
                return;
            }
            else
            {
                byte airTile = entity.GetAirRaw(tileX, tileZ);

                // If the air tile is passable then it's safe to remove it, else allow the code to run through to removing the ground tile.
                // Some entity types cannot be left with an empty ground tile, so a switch handles those cases first.
                if (TileUtil.TileIsPassable(airTile))
                {
                    // With a passable air tile the ground tile is what goes. Types 2 and 3 get a
                    // replacement ground tile of 98 or 99 instead of an empty cell, and do nothing
                    // when the ground is already passable.
                    switch (entity.type)
                    {
                        // Handle entity types that need a ground tile put back
                        case 2:
                            // Nothing to remove if the ground tile is passable
                            if (TileUtil.TileIsPassable(groundTile))
                                break;

                            // Give to player if a resource and requested
                            if (giveResourcesToPlayer && IsCargo(groundTile))
                            {
                                InventoryUtil.Give(GameState.inventory, groundTile);
                                
                                // Set up a message to the player about their discovery
                                if (ProgramState.lastMessageResource == groundTile)
                                    ProgramState.messageQuantity++;
                                else
                                {
                                    ProgramState.lastMessageResource = 0;
                                    ProgramState.messageQuantity = 1;
                                }

                                ProgramState.lastMessageResource = groundTile;
                                ProgramUtil.SetMessage(ProgramState.language.GetText("received", ProgramState.language.GetTileName(groundTile) + " (x" + ProgramState.messageQuantity + ")"));
                            }
                            
                            // Make a new ground tile
                            AddTile(entity, tileX, tileZ, 98);
                            break;
                            
                        case 3:
                            // Nothing to remove if the ground tile is passable
                            if (TileUtil.TileIsPassable(groundTile))
                                break;

                            // Give to player if a resource and requested
                            if (giveResourcesToPlayer && IsCargo(groundTile))
                            {
                                InventoryUtil.Give(GameState.inventory, groundTile);
                                
                                // Set up a message to the player about their discovery
                                if (ProgramState.lastMessageResource == groundTile)
                                    ProgramState.messageQuantity++;
                                else
                                {
                                    ProgramState.lastMessageResource = 0;
                                    ProgramState.messageQuantity = 1;
                                }

                                ProgramState.lastMessageResource = groundTile;
                                ProgramUtil.SetMessage(ProgramState.language.GetText("received", ProgramState.language.GetTileName(groundTile) + " (x" + ProgramState.messageQuantity + ")"));
                            }

                            // Make a new ground tile
                            AddTile(entity, tileX, tileZ, 99);
                            break;
                            
                        // Other entity types always clear the ground, even when it is already
                        // passable, and cargo is credited only when it is present.
                        default:
                            // Give to player if a resource and requested
                            if (giveResourcesToPlayer && IsCargo(groundTile))
                            {
                                InventoryUtil.Give(GameState.inventory, groundTile);
                                
                                // Set up a message to the player about their discovery
                                if (ProgramState.lastMessageResource == groundTile)
                                    ProgramState.messageQuantity++;
                                else
                                {
                                    ProgramState.lastMessageResource = 0;
                                    ProgramState.messageQuantity = 1;
                                }

                                ProgramState.lastMessageResource = groundTile;
                                ProgramUtil.SetMessage(ProgramState.language.GetText("received", ProgramState.language.GetTileName(groundTile) + " (x" + ProgramState.messageQuantity + ")"));
                            }

                            // Clear the ground tile
                            AddTile(entity, tileX, tileZ, 0);
                            break;
                    }
                }
                else if (airTile >= 0xF0)
                {
                    // Air tiles at 0xF0 and above are never removed here; only a warning is shown.
                    ProgramUtil.SetMessage(ProgramState.language.GetText("collectibleWarning"));
                }
                else
                {
                    // Give to player if a resource and requested
                    if (giveResourcesToPlayer && IsCargo(airTile))
                    {
                        InventoryUtil.Give(GameState.inventory, airTile);
                        
                        // Set up a message to the player about their discovery
                        if (ProgramState.lastMessageResource == airTile)
                            ProgramState.messageQuantity++;
                        else
                        {
                            ProgramState.lastMessageResource = 0;
                            ProgramState.messageQuantity = 1;
                        }

                        ProgramState.lastMessageResource = airTile;
                        ProgramUtil.SetMessage(ProgramState.language.GetText("received", ProgramState.language.GetTileName(airTile) + " (x" + ProgramState.messageQuantity + ")"));
                    }

                    // Type 3 entities refill removed air with 15, which TileIsPassable accepts,
                    // while every other type refills with 0.
                    if (entity.type != 3)
                    {
                        // #159: Replace an exterior roof on spaceship or entity with a hull so no holes in the hull appear
                        if (airTile == 113 || airTile == 87)
                            entity.SetGroundRaw(tileX, tileZ, 98);

                        // Remove the tile, clearing the whole area for superstructures
                        switch (airTile)
                        {
                            // These structures cover a 5x5 area centred on the tile, so the whole
                            // area is cleared, and any charged funnel charge is lost. SetAir
                            // rather than SetAirRaw is used for the neighbouring cells, which can
                            // fall outside the tile's own position.
                            case 212: // Verse Portal
                            case 213: // Particle Accelerator
                            case 215: // Terraformer
                            case 216: // Energy Funnel
                            case 217:
                                entity.hasChargedEnergyFunnel = false;
                                for (int x = tileX-2; x <= tileX+2; x++)
                                        for (int z = tileZ-2; z <= tileZ+2; z++)
                                                entity.SetAir(x, z, 0);
                                break;

                            // Type 214 covers only a 3x3 area.
                            case 214:
                                for (int x = tileX-1; x <= tileX+1; x++)
                                        for (int z = tileZ-1; z <= tileZ+1; z++)
                                                entity.SetAir(x, z, 0);
                                break;

                            default:
                                entity.SetAirRaw(tileX, tileZ, 0);
                                break;
                        }
                    }
                    else
                    {
                        // #159: Replace an exterior roof on spaceship or entity with a hull so no holes in the hull appear
                        if (airTile == 113 || airTile == 87)
                            entity.SetGroundRaw(tileX, tileZ, 99);

                        // Remove the tile, clearing the whole area for superstructures
                        switch (airTile)
                        {
                            case 212: // Verse Portal
                            case 213: // Particle Accelerator
                            case 215: // Terraformer
                            case 216: // Energy Funnel
                            case 217:
                                entity.hasChargedEnergyFunnel = false;
                                for (int x = tileX-2; x <= tileX+2; x++)
                                        for (int z = tileZ-2; z <= tileZ+2; z++)
                                                entity.SetAir(x, z, 15);
                                break;

                            case 214:
                                for (int x = tileX-1; x <= tileX+1; x++)
                                        for (int z = tileZ-1; z <= tileZ+1; z++)
                                                entity.SetAir(x, z, 15);
                                break;

                            default:
                                entity.SetAirRaw(tileX, tileZ, 15);
                                break;
                        }
                    }
                }

                // Switch off tile updating loop if required
                if (TileUtil.AirTileTypeIsActive(airTile))
                    GameState.activeTilesDirty = true;
            }
        }

        /// <summary>
        /// True for any tile that either TileIsMinable or TileIsExtractable accepts.
        /// </summary>
        public static bool TileIsMinableOrExtractable(byte type)
        {
            // Determine if a certain tile is minable or extractable
            return TileUtil.TileIsMinable(type) || TileUtil.TileIsExtractable(type);
        }

        public static bool TileIsMinable(byte type)
        {
            if (type == 2 || type == 3 || type == 4 || type == 5 || type == 6 || type == 7 || type == 8 || type == 9 || type == 10 || type == 12 || type == 13 || type == 14)
                return true;

            return false;
        }

        public static bool TileIsExtractable(byte type)
        {
            if (type == 1 || type == 11 || type == 15 || type == 16 || type == 204)
                return true;
            
            return false;
        }

        /// <summary>
        /// Type 15, the refill used for type 3 entities, counts as clear, so removed cells stay
        /// walkable.
        /// </summary>
        public static bool TileIsPassable(byte type)
        {
            // These tiles are considered clear for movement
            if (type == 0 || type == 15 || type == 218 || type == 17)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true for every type not listed, unknown values included, so AddTile puts them in
        /// the ground layer.
        /// </summary>
        public static bool TileIsGround(byte type)
        {
            // This method should exclude those tiles that can be treated as air levels
            if ((type >= 32 && type <= 47) || type == 64 || type == 65 || type == 94 || type == 95 || type == 103 ||
                (type >= 105 && type <= 108) || (type >= 110 && type <= 113) || (type >= 121 && type <= 125) ||
                (type >= 128 && type <= 144) || type == 204 || (type >= 212 && type <= 217))
                return false;

            return true;
        }

        public static bool RequiresGround(byte type)
        {
            if (type == 192 || type == 196 || type == 109)
                return false;

            return true;
        }

        public static bool ConnectsRoad(byte type)
        {
            // Tiles that trigger road auto-tiling
            if ((type >= 89 && type <= 92) || type == 103 || type == 105 || type == 106 || type == 107 || type == 108 || type == 111 || type == 192 || (type >= 121 && type <= 124))
                return true;

            return false;
        }

        public static bool ConnectsWire(byte type)
        {
            // Tiles that trigger wire auto-tiling
            if ((type >= 88 && type <= 92) || (type >= 105 && type <= 108) || (type >= 110 && type <= 113) || (type >= 122 && type <= 125) || type == 196)
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the pattern matches the map with its corner at (x, z); any cell that
        /// falls outside the map fails the match.
        /// </summary>
        public static bool CheckForSuperStructure(byte[,] map, byte[,] pattern, int x, int z)
        {
            // Pattern shapes have fixed size known to programmer
            int lenX = map.GetLength(0);
            int lenZ = map.GetLength(1);
            
            int w = pattern.GetLength(0);
            int h = pattern.GetLength(1);

            for (int wi = 0; wi < w; wi++)
            {
                for (int hi = 0; hi < h; hi++)
                {
                    // Fix a boundary condition
                    if (x + wi < 0 || x + wi >= lenX || z + hi < 0 || z + hi >= lenZ)
                    {
                        return false;
                    }
                    
                    // Looking for a match somewhere on the block pattern against the map
                    bool match = false;
                    // The pattern is read as [hi, wi] but the map as [x + wi, z + hi], so a
                    // pattern that is not square is transposed against the map and can index out
                    // of range.
                    if (pattern[hi,wi] == 254)
                    {
                        // Special case 1
                        if (map[x + wi,z + hi] == 98 || map[x + wi,z + hi] == 99)
                            match = true;
                    }
                    else if (pattern[hi,wi] == 255)
                    {
                        // Special case 2
                        if (TileIsPassable(map[x + wi,z + hi]) || map[x + wi,z + hi] == 127 || map[x + wi,z + hi] == 97)
                            match = true;
                    }
                    else if (map[x + wi,z + hi] == pattern[hi,wi])
                    {
                        match = true;
                    }

                    if (!match)
                        return false;
                }
            }

            // All the checks passed
            return true;
        }

        /// <summary>
        /// Makes one random attempt per call: 98 becomes 99, and 99 or 100 becomes 101. Any other
        /// ground is left unchanged.
        /// </summary>
        public static void AddTreeToEntity(Entity entity)
        {
            // Grow trees on a random tile that presents a valid ground
            int tryX = random.Next(entity.GetWidth());
            int tryZ = random.Next(entity.GetEditableDepth());
            if (entity.GetGroundRaw(tryX, tryZ) == 98)
                entity.SetGroundRaw(tryX, tryZ, 99);
            else if (entity.GetGroundRaw(tryX, tryZ) == 99)
                entity.SetGroundRaw(tryX, tryZ, 101);
            else if (entity.GetGroundRaw(tryX, tryZ) == 100)
                entity.SetGroundRaw(tryX, tryZ, 101);
        }

        /// <summary>
        /// Like AddTreeToEntity but stops at 100, so repeated calls step a tile from 98 to 99 to
        /// 100.
        /// </summary>
        public static void AddGrassToEntity(Entity entity)
        {
            // Grow grass on a random tile that presents a valid ground
            int tryX = random.Next(entity.GetWidth());
            int tryZ = random.Next(entity.GetEditableDepth());
            if (entity.GetGroundRaw(tryX, tryZ) == 98)
                entity.SetGroundRaw(tryX, tryZ, 99);
            else if (entity.GetGroundRaw(tryX, tryZ) == 99)
                entity.SetGroundRaw(tryX, tryZ, 100);
        }

        public static void ClearActiveTile(int activeTileIndex)
        {
            // All -1 values mark the slot as free.
            GameState.activeTiles[activeTileIndex] = new ActiveTile(-1, -1, -1, -1);
        }

        public static bool AirTileTypeIsActive(byte tile)
        {
            if ((tile >= 105 && tile <= 108) || (tile >= 110 && tile <= 113) || tile == 121 || tile == 124 || tile == 204 || tile == 205 || tile == 213 || tile == 217)
                return true;

            return false;
        }

        /// <summary>
        /// The first match found, scanning x from the left and z within each column over the 5x5
        /// area, is replaced. A charged funnel supplies 127 with no scan and without using the
        /// charge.
        /// </summary>
        public static bool UseResource(Entity entity, int x, int z, byte resource, byte replaceWith)
        {
            // Pull charge from funnel if one has been supercharged
            if (resource == 127 && entity.hasChargedEnergyFunnel)
                return true;

            // Look in a 5x5 space for a given resource
            for (int xx = x-2; xx <= x+2; xx++)
            {
                for (int zz = z-2; zz <= z+2; zz++)
                {
                    if (entity.GetAir(xx,zz) == resource)
                    {
                        entity.SetAirRaw(xx, zz, replaceWith);
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool IsCargo(byte tile)
        {
            if (tile >= 1 && tile <= 17)
                return true;

            if ((tile >= 32 && tile <= 47) || tile == 64 || tile == 65)
                return true;

            if (tile == 96 || tile == 97 || (tile >= 128 && tile <= 144))
                return true;

            return false;
        }

        public static bool TileCanBeToggled(byte tile)
        {
            if ((tile >= 87 && tile <= 92) || (tile >= 105 && tile <= 108) || tile == 112 || tile == 113)
                return true;

            return false;
        }

        public static bool AirTileDrawsSpecial(byte tile)
        {
            if (tile == 16 || tile == 17 || tile == 35 || tile == 93 || 
                tile == 97 || (tile >= 104 && tile <= 108) || tile == 112 || tile == 
                113 || tile == 127 || tile == 131 || tile == 140 || tile == 142 || 
                tile == 192 || tile == 196 || (tile >= 204 && tile <= 205) || (tile >= 212 && tile <= 217))
                return true;

            return false;
        }

        public static bool TileIsAdjacentToGround(Entity entity, int x, int z, byte groundTile)
        {
            if (entity.GetGround(x - 1, z) == groundTile ||
                entity.GetGround(x + 1, z) == groundTile ||
                entity.GetGround(x, z - 1) == groundTile ||
                entity.GetGround(x, z + 1) == groundTile)
                return true;

            return false;
        }

        public static bool TileIsAdjacentToAir(Entity entity, int x, int z, byte airTile)
        {
            if (entity.GetAir(x - 1, z) == airTile ||
                entity.GetAir(x + 1, z) == airTile ||
                entity.GetAir(x, z - 1) == airTile ||
                entity.GetAir(x, z + 1) == airTile)
                return true;

            return false;
        }

        public static byte FindSuperStructure(Entity entity, int x, int z)
        {
            // Air patterns are checked on the same map offset by the editable depth, so the air
            // layer sits below the ground rows in that array.
            byte[,] map = entity.GetMap();

            // Look for Verse Portals: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR, x, z + entity.GetEditableDepth()))
            {
                return 212;
            }

            // Look for Particle Accelerators: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR, x, z + entity.GetEditableDepth()))
            {
                return 213;
            }

            // Look for Ship Factories: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR, x, z + entity.GetEditableDepth()))
            {
                return 214;
            }

            // Look for Terraformer: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_TERRAFORMER_AIR, x, z + entity.GetEditableDepth()))
            {
                return 215;
            }

            // Look for Energy Funnel: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_AIR, x, z + entity.GetEditableDepth()))
            {
                return 216;
            }

            // Look for Orb of Verse: ground pattern at x, z and air pattern at x, (z + editable depth)
            if (TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_ORB_GROUND, x, z) 
                && TileUtil.CheckForSuperStructure(map, Constant.SUPER_STRUCTURE_ORB_AIR, x, z + entity.GetEditableDepth()))
            {
                // The first structure that matches wins, so the order of these checks matters when
                // patterns overlap. A return of 0 means no match was found.
                return 206;
            }

            // Null pattern
            return 0;
        }
    }
}
