/*
 * Builds the 3D map from GameState's 20x20 tile grids. CalculateGeometry replaces the passed
 * Map3D, walks every tile, skips tiles MiniGameUtil reports as unexposed, and turns each wall code
 * into nodes and faces through the private Add helpers. It then adds one billboard per non-null
 * entity. Each helper gets geometry.lastNode as nodeStart and joins faces by nodeStart plus an
 * offset, so its own nodes must take the indexes from nodeStart upward. Tile (x, z) maps to map
 * coordinates centred on (2x, 2z), two units per side.
 */
namespace Game
{
    class GeometryUtil
    {
        public static void CalculateGeometry(ref Map3D geometry)
        {
            // Raised here and cleared before each of the three returns below; a new early return
            // must clear it too or the flag stays set.
            GameState.recalculating3dGeometry = true;
            // The Map3D passed by ref is discarded and replaced, so nodes from an earlier rebuild
            // never carry over.
            geometry = new Map3D(1024, 1024, true, true);
            // Counts helper calls, not tiles: a case that calls two or three helpers adds two or
            // three.
            GameState.tileCount3d = 0;
            bool nodeOverflow = false;
            int x = 0;
            int z = 0;
            // Loop counters live outside the for so the overflow warning can report the tile where
            // the limit was hit; both have stepped once past it when the loops end.
            for (; x < 20 && !nodeOverflow; x++)
            {
                z = 0;
                for (; z < 20 && !nodeOverflow; z++)
                {
                    // The limit is tested only before a tile, so a tile starting at 1023 still
                    // adds all its nodes (four for a wall tile, six for a shop corner), and the
                    // overflow is caught at the next tile.
                    if (geometry.lastNode < 1024)
                    {
                        #region Cull Tiles
                        // Tiles that fail this test add no nodes and do not count toward the
                        // limit.
                        if (!MiniGameUtil.WallIsExposed(x, z))
                        {
                            continue;
                        
                        }
                        #endregion
                        // The map-coordinate arguments x*2-1 and x*2+1 are a tile's low and high
                        // edges, so tile (3, 4) spans x 5..7 and z 7..9. Any code without a case,
                        // such as 0, adds nothing.
                        switch (GameState.wall3dTiles[x, z])
                        {
                            case 1:
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 9, 1);
                                break;
                            case 2:
                                AddStationShopCorner(ref geometry, x * 2 - 1, z * 2 - 1, geometry.lastNode, 3, 6, 2);
                                break;
                            case 3:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 - 1, z * 2 + 1, geometry.lastNode, 2);
                                break;
                            case 4:
                                AddStationWall(ref geometry, x * 2 + 1, z * 2 - 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 0);
                                break;
                            case 5:
                                AddStationShopCorner(ref geometry, x * 2 - 1, z * 2 + 1, geometry.lastNode, 3, 7, 1);
                                break;
                            case 6:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 + 1, z * 2 - 1, geometry.lastNode, 2);
                                break;
                            case 7:
                                AddStationWall(ref geometry, x * 2 + 1, z * 2 - 1, x * 2 - 1, z * 2 + 1, geometry.lastNode, 0);
                                break;
                            case 8:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 0);
                                break;
                            case 9:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 + 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 2);
                                break;
                            case 10:
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 4, 2);
                                break;
                            case 11:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 + 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 0);
                                break;
                            case 12:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 + 1, z * 2 - 1, geometry.lastNode, 0);
                                break;
                            case 13:
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 1, 0);
                                break;
                            case 14:
                                AddStationShopCorner(ref geometry, x * 2 + 1, z * 2 - 1, geometry.lastNode, 3, 6, 3);
                                break;
                            case 15:
                                AddStationWall(ref geometry, x * 2 + 1, z * 2 - 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 2);
                                break;
                            case 16:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 - 1, z * 2 + 1, geometry.lastNode, 0);
                                break;
                            case 17:
                                AddStationShopCorner(ref geometry, x * 2 + 1, z * 2 + 1, geometry.lastNode, 3, 13, 0);
                                break;
                            case 18:
                                // Case 18 adds three pieces, and each call reads geometry.lastNode
                                // afresh, so each piece starts after the previous one's nodes;
                                // tileCount3d rises by three.
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 5, 3);
                                // Runs along the x centre line of tile x+1, from z 2z-2 to 2z+2, a
                                // span of four units.
                                AddStationWall(ref geometry, x * 2 + 2, z * 2 - 2, x * 2 + 2, z * 2 + 2, geometry.lastNode, 8);
                                // Half a unit inside the tile's high x edge: for x = 3 it sits at
                                // x 6.5, from z 2z-1 to 2z+1.
                                AddStationWall(ref geometry, x * 2 + 1 - 0.5f, z * 2 - 1, x * 2 + 1 - 0.5f, z * 2 + 1, geometry.lastNode, 1);
                                break;
                            case 24:
                                    // Texture 16 where x is a multiple of 5 and z is even, 14
                                    // elsewhere: (5, 2) and (0, 0) get 16, (5, 3) gets 14.
                                    AddWallTile(ref geometry, x, z, geometry.lastNode, (byte)(x % 5 == 0 && z % 2 == 0? 16: 14));
                                break;
                            case 25:
                                    AddBillboardTile(ref geometry, x, z, geometry.lastNode, 15);
                                break;

                            case 26:
                                AddWallTile(ref geometry, x, z, geometry.lastNode, 17);
                                break;
                            case 27:
                                AddWallTile(ref geometry, x, z, geometry.lastNode, 18);
                                break;
                            case 28:
                                AddWallTile(ref geometry, x, z, geometry.lastNode, 19);
                                break;
                            case 29:
                                AddWallTile(ref geometry, x, z, geometry.lastNode, 20);
                                // The billboard's node comes after the wall's four, and
                                // tileCount3d rises by two for this tile.
                                AddBillboardTile(ref geometry, x, z, geometry.lastNode, 21);
                                break;
                            case 30:
                                AddWallTile(ref geometry, x, z, geometry.lastNode, 22);
                                break;



                            case 21:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 + 1, x * 2 + 1, z * 2 + 1, geometry.lastNode, 10);
                                break;
                            case 22:
                                AddStationWall(ref geometry, x * 2 - 1, z * 2 - 1, x * 2 + 1, z * 2 - 1, geometry.lastNode, 10);
                                break;
                            case 19:
                                AddStationShopCorner(ref geometry, x * 2 + 1, z * 2 + 1, geometry.lastNode, 3, 7, 0);
                                break;
                            case 23:
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 12, 2);
                                break;
                            case 20:
                                AddStationShop(ref geometry, x, z, geometry.lastNode, 3, 11, 0);
                                break;
                        }

                    }
                    else
                    {
                        nodeOverflow = true;
                    }
                }
            }
            if (nodeOverflow)
            {
                // Geometry built so far stays in the caller's Map3D, but no entities are added
                // after a tile overflow.
                ProgramUtil.SetWarning(ProgramState.language.GetText("errorNodeOverflow", x - 1, z - 1));
                GameState.recalculating3dGeometry = false;
                return;
            }


            // Index into GameState.entities3d counting null slots too; the break comes before the
            // increment, so on overflow it names the entity that did not fit.
            int e = 0;
            foreach (Entity3D entity in GameState.entities3d)
            {
                if (entity != null)
                {
                    if (geometry.lastNode < 1024)
                    {
                        #region Map Tiles 3d - Entities

                        // Stores the index its billboard node will take, the same value the helper
                        // gets as nodeStart, tying the entity to that node.
                        entity.node = geometry.lastNode;
                        AddBillboardTile(ref geometry, entity.tileX, entity.tileZ, geometry.lastNode, MiniGameUtil.GetEntityTextureId(entity));

                        #endregion
                    }
                    else
                    {
                        nodeOverflow = true;
                        break;
                    }
                }
                e++;
            }

            if (nodeOverflow)
            {
                // Unlike the tile warning, GetText gets no arguments here and the entity index is
                // appended.
                ProgramUtil.SetWarning(ProgramState.language.GetText("errorNodeOverflow") + "E: " + e.ToString());
                GameState.recalculating3dGeometry = false;
                return;
            }
            GameState.recalculating3dGeometry = false;
        }

        /// <summary>
        /// Adds a one-tile square, corners at (x*2+-1, z*2+-1), in order NW, NE, SE and SW,
        /// clockwise from the low corner. A side gets a face only when the neighbour in that
        /// direction is in range, has a wall value of at least 0, and has floor; the x&lt;19 and
        /// z&lt;19 checks keep the neighbour lookups inside the 20x20 arrays.
        /// </summary>
        private static void AddWallTile(ref Map3D geometry, int x, int z, int nodeStart, byte texture)
        {
            // All four corners are added even when no side gets a face, so every wall tile uses
            // four node indexes and nodeStart+0..3 stay aligned.
            geometry.AddNode(x * 2 - 1, z * 2 - 1, x, z);
            geometry.AddNode(x * 2 + 1, z * 2 - 1, x, z);
            geometry.AddNode(x * 2 + 1, z * 2 + 1, x, z);
            geometry.AddNode(x * 2 - 1, z * 2 + 1, x, z);
            if (z > 0 && GameState.wall3dTiles[x, z - 1] > -1 && GameState.floor3dTiles[x, z - 1] > 0)
                geometry.AddFace(nodeStart + 0, nodeStart + 1, texture);
            if (x < 19 && GameState.wall3dTiles[x + 1, z] > -1 && GameState.floor3dTiles[x + 1, z] > 0)
                geometry.AddFace(nodeStart + 1, nodeStart + 2, texture);
            if (z < 19 && GameState.wall3dTiles[x, z + 1] > -1 && GameState.floor3dTiles[x, z + 1] > 0)
                geometry.AddFace(nodeStart + 2, nodeStart + 3, texture);
            if (x > 0 && GameState.wall3dTiles[x - 1, z] > -1 && GameState.floor3dTiles[x - 1, z] > 0)
                geometry.AddFace(nodeStart + 3, nodeStart + 0, texture);
            // Counted even when all four side tests fail and no face is added.
            GameState.tileCount3d++;
        }
        /// <summary>
        /// Two segments crossing at the tile centre: nodes 0 and 1 run along x from 2x-1 to 2x+1,
        /// nodes 2 and 3 along z from 2z+1 to 2z-1.
        /// </summary>
        private static void AddCrossTile(ref Map3D geometry, int x, int z, int nodeStart, byte texture)
        {
            geometry.AddNode(x * 2 - 1, z * 2, x, z);
            geometry.AddNode(x * 2 + 1, z * 2, x, z);
            geometry.AddNode(x * 2, z * 2 + 1, x, z);
            geometry.AddNode(x * 2, z * 2 - 1, x, z);
            // Each segment is added in both node orders, four faces in all, with no neighbour
            // checks.
            geometry.AddFace(nodeStart + 0, nodeStart + 1, texture);
            geometry.AddFace(nodeStart + 1, nodeStart + 0, texture);
            geometry.AddFace(nodeStart + 2, nodeStart + 3, texture);
            geometry.AddFace(nodeStart + 3, nodeStart + 2, texture);
            GameState.tileCount3d++;
        }
        /// <summary>
        /// One node at the tile centre (2x, 2z) and a one-node face; the entity pass records
        /// nodeStart as the entity's node.
        /// </summary>
        private static void AddBillboardTile(ref Map3D geometry, int x, int z, int nodeStart, byte texture)
        {
            geometry.AddNode(x * 2, z * 2, x, z);
            geometry.AddFace(nodeStart, texture);
            GameState.tileCount3d++;
        }
        /// <summary>
        /// Same four corners as a wall tile, but every side gets faces in both node orders with no
        /// neighbour checks, eight faces in all. The side whose index equals direction gets
        /// texture2: 0 is low z, 1 high x, 2 high z, 3 low x. Case 13 puts texture 1 on the low z
        /// side and 3 elsewhere; a direction above 3 gives texture1 all round.
        /// </summary>
        private static void AddStationShop(ref Map3D geometry, int x, int z, int nodeStart, byte texture1, byte texture2, byte direction)
        {
            geometry.AddNode(x * 2 - 1, z * 2 - 1, x, z);
            geometry.AddNode(x * 2 + 1, z * 2 - 1, x, z);
            geometry.AddNode(x * 2 + 1, z * 2 + 1, x, z);
            geometry.AddNode(x * 2 - 1, z * 2 + 1, x, z);
            geometry.AddFace(nodeStart, nodeStart + 1, direction == 0 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 1, nodeStart + 2, direction == 1 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 2, nodeStart + 3, direction == 2 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 3, nodeStart, direction == 3 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 1, nodeStart, direction == 0 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 2, nodeStart + 1, direction == 1 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 3, nodeStart + 2, direction == 2 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 0, nodeStart + 3, direction == 3 ? texture2 : texture1);
            GameState.tileCount3d++;
        }
        /// <summary>
        /// Takes a corner point in map coordinates, not a tile index; its tile is the coordinate
        /// halved and truncated toward zero, so 7 gives 3 and -1 gives 0.
        /// </summary>
        private static void AddStationShopCorner(ref Map3D geometry, double x, double z, int nodeStart, byte texture1, byte texture2, byte direction)
        {
            int tileX = (int)(x / 2);
            int tileZ = (int)(z / 2);
            // A diamond two units out from the point: west, low z, east, high z, in that order, so
            // faces 0-1 to 3-0 are its edges, and direction picks the texture2 edge as in
            // AddStationShop.
            geometry.AddNode(x - 2, z, tileX, tileZ);
            geometry.AddNode(x, z - 2, tileX, tileZ);
            geometry.AddNode(x + 2, z, tileX, tileZ);
            geometry.AddNode(x, z + 2, tileX, tileZ);
            // Nodes 4 and 5 form a diagonal through the point: directions 0 and 2 run it from
            // (x+1, z-1) to (x-1, z+1), other directions from (x+1, z+1) to (x-1, z-1).
            if (direction == 0 || direction == 2)
            {
                geometry.AddNode(x + 1, z - 1, tileX, tileZ);
                geometry.AddNode(x - 1, z + 1, tileX, tileZ);
            }
            else
            {
                geometry.AddNode(x + 1, z + 1, tileX, tileZ);
                geometry.AddNode(x - 1, z - 1, tileX, tileZ);
            }
            geometry.AddFace(nodeStart, nodeStart + 1, direction == 0 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 1, nodeStart + 2, direction == 1 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 2, nodeStart + 3, direction == 2 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 3, nodeStart, direction == 3 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 1, nodeStart, direction == 0 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 2, nodeStart + 1, direction == 1 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 3, nodeStart + 2, direction == 2 ? texture2 : texture1);
            geometry.AddFace(nodeStart + 0, nodeStart + 3, direction == 3 ? texture2 : texture1);
            // The diagonal always uses texture 7, in both node orders, giving six nodes and ten
            // faces per corner.
            geometry.AddFace(nodeStart + 4, nodeStart + 5, 7);
            geometry.AddFace(nodeStart + 5, nodeStart + 4, 7);
            GameState.tileCount3d++;
        }
        /// <summary>
        /// A single segment added in both node orders; each end's tile is its own coordinate halved
        /// and truncated, so ends at x 5 and 7 fall in tiles 2 and 3.
        /// </summary>
        private static void AddStationWall(ref Map3D geometry, double fromX, double fromZ, double toX, double toZ, int nodeStart, byte texture)
        {
            
            geometry.AddNode(fromX, fromZ, (int)(fromX / 2), (int)(fromZ / 2));
            geometry.AddNode(toX, toZ, (int)(toX / 2), (int)(toZ / 2));
            geometry.AddFace(nodeStart, nodeStart + 1, texture);
            geometry.AddFace(nodeStart + 1, nodeStart, texture);
            GameState.tileCount3d++;
        }
    }
}
