/*
 * Builds a random 20×20 maze level into the shared GameState grids, then places items, adds
 * special tiles and paints a minimap. A digger cursor (diggerX, diggerZ) random-walks from the
 * centre two cells at a time, clearing cells to 0; it sometimes carves 3×3 rooms when the walk
 * reverses and marks corridor doors in a side grid when it runs straight. After the walk, door
 * marks are rechecked and counted, then full sweeps repeat until the goal, the level's point quota
 * and one key per door are placed. Marks are then merged into the wall grid, floors, ceilings and
 * the minimap texture are filled, geometry is rebuilt and the state is switched to play.
 */
using System;

namespace Game.MazeBase
{
    internal class MazeBaseGenerationUtil
    {
        /// <summary>
        /// Set by AttemptToPlaceGoal; together with placedPoints and placedKeys it decides when the
        /// placement loop in CreateNewMap may stop.
        /// </summary>
        private static bool goalPlaced;
        /// <summary>
        /// Side grid for door (26) and goal (25) marks, kept apart from wall3dTiles so the dig and
        /// clean checks still see those cells as open (0); the placers skip any marked cell, and
        /// the marks are merged into the wall grid after placement.
        /// </summary>
        private static byte[,] temporaryTiles;
        private static int placedPoints;
        /// <summary>
        /// Counted only after CleanDoor has dropped marks that no longer fit; the key quota must
        /// reach this number.
        /// </summary>
        private static int placedDoors;
        private static int placedKeys;
        /// <summary>
        /// Shared cursor, moved by the walk in CreateNewMap, by Dig (which resets it to 10,10 on a
        /// ring cell) and by AttemptToDigRoom, and read by the baddy and door placers.
        /// </summary>
        private static int diggerX;
        private static int diggerZ;

        /// <summary>
        /// Single generator behind every random choice made during generation.
        /// </summary>
        private static readonly Random random;

        static MazeBaseGenerationUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Resets the counters, then runs the phases in an order the later ones rely on: walk, door
        /// cleaning, item placement, tubes, merging marks, wall fixes, floors and ceilings,
        /// minimap, geometry.
        /// </summary>
        public static void CreateNewMap()
        {
            goalPlaced = false;
            placedPoints = 0;
            placedKeys = 0;
            // Clears the key count the HUD shows, since keys only count towards the current map's
            // doors.
            MazeBaseGameState.keys = 0;

            // Grids and the entity array are reallocated for each map, so tiles and entities from
            // the previous level are dropped.
            GameState.wall3dTiles = new short[20, 20];
            temporaryTiles = new byte[20, 20];
            GameState.floor3dTiles = new short[20, 20];
            GameState.ceiling3dTiles = new short[20, 20];
            GameState.entities3d = new Entity3D[128];

            // The player starts on 10,10, the same cell the digger starts from and the cell
            // reopened after placement.
            GameState.player3dX = GameState.player3dZ = 10;
            GameState.player3dDirection = 0;
            GameUtil.UpdateCamera();

            for (int i = 0; i < 20; i++)
            {
                for (int k = 0; k < 20; k++)
                {
                    // The outer ring gets 30 and the interior 24; Dig refuses ring cells, so the
                    // walk never opens the ring.
                    if (i == 0 || i == 19 || k == 0 || k == 19)
                    {
                        GameState.wall3dTiles[i, k] = 30;
                    }
                    else
                    {
                        GameState.wall3dTiles[i, k] = 24;
                    }

                    temporaryTiles[i, k] = 0;
                    GameState.floor3dTiles[i, k] = 0;
                    GameState.ceiling3dTiles[i, k] = 0;
                }
            }

            byte direction;
            byte lastDirection = 0;
            diggerX = 10;
            diggerZ = 10;
            Dig(); // initial

            // Each iteration picks a direction (0: +Z, 1: +X, 2: −Z, 3: −X) and advances two cells
            // only when both cells ahead hold the same value, so it tunnels through two uncut
            // cells or follows an already cut corridor; a mixed pair, or being too near the edge,
            // sends the digger back to the centre. Example: at 10,10 heading 1 with cells 11,10
            // and 12,10 both 24, it clears both and ends at 12,10.
            for (int i = 0; i < MazeBaseConstant.MAP_DIG_ITERATIONS; i++)
            {
                direction = (byte)random.Next(4);

                switch (direction)
                {
                    case 0:
                        // diggerZ < 18 keeps diggerZ + 2 at 19 or less, so the lookahead stays
                        // inside the array.
                        if (diggerZ < 18 && GameState.wall3dTiles[diggerX, diggerZ + 1] == GameState.wall3dTiles[diggerX, diggerZ + 2])
                        {
                            diggerZ += 1;
                            Dig(); // onto the straight
                            diggerZ += 1;
                            Dig(); // and once more

                            // Direction 2 is the reverse of 0, so rooms are tried when the walk
                            // turns back on itself; repeating the same direction means a straight
                            // run, where a door may go. The other three cases follow the same
                            // pairing.
                            if (lastDirection == 2)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 0)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = 10;
                            diggerZ = 10;
                        }
                        break;
                    case 1:
                        if (diggerX < 18 && GameState.wall3dTiles[diggerX + 1, diggerZ] == GameState.wall3dTiles[diggerX + 2, diggerZ])
                        {
                            diggerX += 1;
                            Dig(); // onto the straight
                            diggerX += 1;
                            Dig(); // and once more

                            if (lastDirection == 3)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 1)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = 10;
                            diggerZ = 10;
                        }
                        break;
                    case 2:
                        // diggerZ > 1 keeps diggerZ − 2 at 0 or more.
                        if (diggerZ > 1 && GameState.wall3dTiles[diggerX, diggerZ - 1] == GameState.wall3dTiles[diggerX, diggerZ - 2])
                        {
                            diggerZ -= 1;
                            Dig(); // onto the straight
                            diggerZ -= 1;
                            Dig(); // and once more

                            if (lastDirection == 0)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 2)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = 10;
                            diggerZ = 10;
                        }
                        break;
                    case 3:
                        if (diggerX > 1 && GameState.wall3dTiles[diggerX - 1, diggerZ] == GameState.wall3dTiles[diggerX - 2, diggerZ])
                        {
                            diggerX -= 1;
                            Dig(); // onto the straight
                            diggerX -= 1;
                            Dig(); // and once more

                            if (lastDirection == 1)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 3)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = 10;
                            diggerZ = 10;
                        }
                        break;
                }

                // Baddies are seeded during the walk only from level 1 up; on level 0 the one
                // baddy is placed beside the goal instead.
                if (MazeBaseGameState.level > 0)
                {
                    AttemptToPlaceBaddies();
                }

                // Remembered so the next step can tell a reversal (room) from a straight repeat
                // (door).
                lastDirection = direction;
            }

            // Counted afresh here from the marks that survive CleanDoor, not from the walk.
            placedDoors = 0;

            // Later steps of the walk may have opened a marked door's side walls, so each mark is
            // rechecked against the final corridor shape before it is counted.
            for (int i = 1; i < 19; i++)
            {
                for (int k = 1; k < 19; k++)
                {
                    CleanDoor(i, k);

                    if (temporaryTiles[i, k] == 26)
                    {
                        placedDoors++;
                    }
                }
            }

            // Keep placing until we've got the stuff we require

            while (!goalPlaced || placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level] || placedKeys < placedDoors)
            {
                // Each pass sweeps the interior once, calling all four placers per cell; passes
                // repeat until the loop test holds. Warp cores are attempted on every pass, so
                // they keep accumulating and taking open cells while the other quotas are unmet.
                for (int i = 1; i < 19; i++)
                {
                    for (int k = 1; k < 19; k++)
                    {
                        AttemptToPlaceGoal(i, k);
                        AttemptToPlacePoints(i, k);
                        AttemptToPlaceKeys(i, k);
                        AttemptToPlaceWarpCores(i, k);
                    }
                }
            }

            // Anything leftover can be put into the map

            AttemptToPlaceJefferiesTubes();

            // A mark is copied only where the wall cell is still open, turning door marks into 26
            // and the goal mark into 25 for the passes below.
            for (int i = 0; i < 20; i++)
            {
                for (int k = 0; k < 20; k++)
                {
                    if (GameState.wall3dTiles[i, k] == 0 && temporaryTiles[i, k] != 0)
                    {
                        GameState.wall3dTiles[i, k] = temporaryTiles[i, k];
                    }
                }
            }

            // Reopens the start cell whatever a placer or the merge may have written there.
            GameState.wall3dTiles[10, 10] = 0; // just to make sure

            // Fix walls near goals

            for (int i = 1; i < 19; i++)
            {
                for (int k = 1; k < 19; k++)
                {
                    // Neighbours of a goal tile (25) holding 28 or 30 become 24. Example: a goal
                    // at 1,7 beside the ring cell 0,7 (30) leaves 0,7 as 24.
                    if (GameState.wall3dTiles[i, k] == 25)
                    {
                        if (GameState.wall3dTiles[i - 1, k] == 28 || GameState.wall3dTiles[i - 1, k] == 30)
                        {
                            GameState.wall3dTiles[i - 1, k] = 24;
                        }

                        if (GameState.wall3dTiles[i + 1, k] == 28 || GameState.wall3dTiles[i + 1, k] == 30)
                        {
                            GameState.wall3dTiles[i + 1, k] = 24;
                        }

                        if (GameState.wall3dTiles[i, k - 1] == 28 || GameState.wall3dTiles[i, k - 1] == 30)
                        {
                            GameState.wall3dTiles[i, k - 1] = 24;
                        }

                        if (GameState.wall3dTiles[i, k + 1] == 28 || GameState.wall3dTiles[i, k + 1] == 30)
                        {
                            GameState.wall3dTiles[i, k + 1] = 24;
                        }
                    }
                }
            }

            // Assign floors and ceilings

            for (int i = 0; i < 20; i++)
            {
                for (int k = 0; k < 20; k++)
                {
                    // Everything except 24 and 30 gets a floor and ceiling; cells whose ceiling is
                    // already set, the warp cores (3) and tubes (1), are skipped and keep the
                    // floor 6 their placer gave them.
                    if (GameState.wall3dTiles[i, k] != 24 && GameState.wall3dTiles[i, k] != 30)
                    {
                        if (GameState.ceiling3dTiles[i, k] == 0)
                        {
                            // The floor value is level + 1 for levels 0 to 4; any other level
                            // leaves the floor at 0.
                            switch (MazeBaseGameState.level)
                            {
                                case 0:
                                    GameState.floor3dTiles[i, k] = 1;
                                    break;
                                case 1:
                                    GameState.floor3dTiles[i, k] = 2;
                                    break;
                                case 2:
                                    GameState.floor3dTiles[i, k] = 3;
                                    break;
                                case 3:
                                    GameState.floor3dTiles[i, k] = 4;
                                    break;
                                case 4:
                                    GameState.floor3dTiles[i, k] = 5;
                                    break;
                            }
                        }

                        if (GameState.ceiling3dTiles[i, k] == 0)
                        {
                            GameState.ceiling3dTiles[i, k] = random.Next(2) == 0 ? (short)1 : (short)2;
                        }
                    }
                }
            }

            // "Render" walls to texture

            for (int i = 0; i < 20; i++)
            {
                for (int k = 0; k < 20; k++)
                {
                    // Paints the minimap into texture 16: tile i,k lands at bitmap row 25 − i,
                    // column k + 6, so 0,0 goes to 25,6 and 19,19 to 6,25; 24 and 28 share one
                    // value, and every unlisted code, 0 and 30 included, gets brightWhite.
                    switch (GameState.wall3dTiles[i, k])
                    {
                        case 24:
                        case 28:
                            Resource.textures[16].bitmap[25 - i, k + 6] = 0;
                            break;
                        case 25:
                            Resource.textures[16].bitmap[25 - i, k + 6] = 1;
                            break;
                        case 26:
                            Resource.textures[16].bitmap[25 - i, k + 6] = 4;
                            break;
                        case 29:
                            Resource.textures[16].bitmap[25 - i, k + 6] = 5;
                            break;
                        default:
                            Resource.textures[16].bitmap[25 - i, k + 6] = Colour.brightWhite;
                            break;
                    }
                }
            }

            // Point pickups are painted over their tiles and the player over everything, so both
            // show above the tile colours.
            foreach (Entity3D entity in GameState.entities3d)
            {
                if (entity != null && entity.type == MazeBaseConstant.ENT_POINTS)
                {
                    Resource.textures[16].bitmap[25 - entity.tileX, entity.tileZ + 6] = 10;
                }
            }

            Resource.textures[16].bitmap[25 - GameState.player3dX, GameState.player3dZ + 6] = 6;
            // Geometry is rebuilt from the finished wall grid, and only then does the state switch
            // to play.
            GeometryUtil.CalculateGeometry(ref MazeBaseGameState.geometry);
            MazeBaseGameState.state = MazeBaseConstant.STATE_GAME;
        }

        /// <summary>
        /// Clears the digger's cell, except on the outer ring (0 or 19 on either axis), where it
        /// clears nothing and sends the digger back to 10,10; callers then carry on from the reset
        /// position.
        /// </summary>
        private static void Dig()
        {
            if (diggerX == 0 || diggerX == 19 || diggerZ == 0 || diggerZ == 19)
            {
                diggerX = 10;
                diggerZ = 10;
            }
            else
            {
                GameState.wall3dTiles[diggerX, diggerZ] = 0;
            }
        }

        /// <summary>
        /// One time in ten, and only outside the central band 5..15 on both axes, clears the 3×3
        /// block around the digger; the cursor ends where it started unless a Dig on the ring
        /// resets it partway.
        /// </summary>
        private static void AttemptToDigRoom()
        {
            if (random.Next(10) == 0)
            {
                if (diggerX <= 15 && diggerX >= 5 && diggerZ <= 15 && diggerZ >= 5)
                {
                    return;
                }

                //digger position
                //X   Z
                //X d X

                if (diggerX > 0)
                {
                    diggerX = diggerX - 1;
                    Dig();

                    if (diggerZ > 0)
                    {
                        diggerZ = diggerZ - 1;
                        Dig();
                        diggerZ = diggerZ + 1;
                    }

                    if (diggerZ < 19)
                    {
                        diggerZ = diggerZ + 1;
                        Dig();
                        diggerZ = diggerZ - 1;
                    }

                    diggerX = diggerX + 1;
                }

                if (diggerX < 19)
                {
                    diggerX = diggerX + 1;
                    Dig();

                    if (diggerZ > 0)
                    {
                        diggerZ = diggerZ - 1;
                        Dig();
                        diggerZ = diggerZ + 1;
                    }

                    if (diggerZ < 19)
                    {
                        diggerZ = diggerZ + 1;
                        Dig();
                        diggerZ = diggerZ - 1;
                    }

                    diggerX = diggerX - 1;
                }

                if (diggerZ > 0)
                {
                    diggerZ = diggerZ - 1;
                    Dig();
                    diggerZ = diggerZ + 1;
                }

                if (diggerZ < 19)
                {
                    diggerZ = diggerZ + 1;
                    Dig();
                    diggerZ = diggerZ - 1;
                }
            }
        }

        /// <summary>
        /// One time in a hundred, adds a baddy on the digger's cell if no entity already sits
        /// there; it does nothing while either coordinate is 10.
        /// </summary>
        private static void AttemptToPlaceBaddies()
        {
            if (random.Next(100) == 0 && diggerX != 10 && diggerZ != 10)
            {
                foreach (Entity3D entity in GameState.entities3d)
                {
                    if (entity != null)
                    {
                        if (entity.tileX == diggerX && entity.tileZ == diggerZ)
                        {
                            return;
                        }
                    }
                }

                MiniGameUtil.AddEntity(MazeBaseConstant.ENT_BADDY, diggerX, diggerZ);
            }
        }

        /// <summary>
        /// Only after HALF_MAP_DIG_ITERATIONS, half the time and outside the central band, it marks
        /// the cell 26 in temporaryTiles when it sits in a one-cell corridor: 24 on both sides
        /// along one axis and 0 on both sides along the other.
        /// </summary>
        private static void AttemptToPlaceDoor(int iterations)
        {
            if (iterations > MazeBaseConstant.HALF_MAP_DIG_ITERATIONS && random.Next(2) == 0)
            {
                if (diggerX <= 15 && diggerX >= 5 && diggerZ <= 15 && diggerZ >= 5)
                {
                    return;
                }

                //X X      X X  
                // d    or  d   
                //X X      X X  

                if ((GameState.wall3dTiles[diggerX - 1, diggerZ] == 24 && GameState.wall3dTiles[diggerX + 1, diggerZ] == 24 && GameState.wall3dTiles[diggerX, diggerZ - 1] == 0 && GameState.wall3dTiles[diggerX, diggerZ + 1] == 0) || (GameState.wall3dTiles[diggerX, diggerZ - 1] == 24 && GameState.wall3dTiles[diggerX, diggerZ + 1] == 24 && GameState.wall3dTiles[diggerX - 1, diggerZ] == 0 && GameState.wall3dTiles[diggerX + 1, diggerZ] == 0))
                {
                    temporaryTiles[diggerX, diggerZ] = 26;
                }
            }
        }

        /// <summary>
        /// Keeps a door mark if either corridor pattern from AttemptToPlaceDoor still holds on the
        /// final grid; the mark is cleared only when both fail.
        /// </summary>
        private static void CleanDoor(int i, int k)
        {
            if (temporaryTiles[i, k] == 26)
            {
                if (GameState.wall3dTiles[i - 1, k] != 24 || GameState.wall3dTiles[i + 1, k] != 24 || GameState.wall3dTiles[i, k - 1] != 0 || GameState.wall3dTiles[i, k + 1] != 0)
                {
                    if (GameState.wall3dTiles[i, k - 1] != 24 || GameState.wall3dTiles[i, k + 1] != 24 || GameState.wall3dTiles[i - 1, k] != 0 || GameState.wall3dTiles[i + 1, k] != 0)
                    {
                        temporaryTiles[i, k] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// One chance in ten per open, unmarked cell; placedPoints carries the count across sweeps
        /// and caps it at the level's POINTS_PER_LEVEL entry.
        /// </summary>
        private static void AttemptToPlacePoints(int i, int k)
        {
            if (GameState.wall3dTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && random.Next(10) == 0 && placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level])
            {
                MiniGameUtil.AddEntity(MazeBaseConstant.ENT_POINTS, i, k);
                placedPoints++;
            }
        }

        /// <summary>
        /// Keys go only on open, unmarked cells from 6 to 14 on both axes, never on row or column
        /// 10, with a one-in-three chance, until there is one per counted door.
        /// </summary>
        private static void AttemptToPlaceKeys(int i, int k)
        {
            if (GameState.wall3dTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && i < 15 && i > 5 && k < 15 && k > 5 && i != 10 && k != 10 && random.Next(3) == 0 && placedKeys < placedDoors)
            {
                MiniGameUtil.AddEntity(MazeBaseConstant.ENT_KEY, i, k);
                placedKeys++;
            }
        }

        /// <summary>
        /// Half the time, turns an open cell whose eight neighbours are also open, and which holds
        /// no entity, into 29 with floor 6 and ceiling 3. Because 29 is written straight into the
        /// wall grid, later checks see it as not open, so two cores never touch, even diagonally.
        /// </summary>
        private static void AttemptToPlaceWarpCores(int i, int k)
        {
            if (i > 0 && i < 19 && k > 0 && k < 19 && random.Next(2) == 0)
            {
                //need 3x3 of empty space in case it's the level's warp core

                if (GameState.wall3dTiles[i - 1, k - 1] == 0 &&
                    GameState.wall3dTiles[i, k - 1] == 0 &&
                    GameState.wall3dTiles[i + 1, k - 1] == 0 &&
                    GameState.wall3dTiles[i - 1, k] == 0 &&
                    GameState.wall3dTiles[i, k] == 0 &&
                    GameState.wall3dTiles[i + 1, k] == 0 &&
                    GameState.wall3dTiles[i - 1, k + 1] == 0 &&
                    GameState.wall3dTiles[i, k + 1] == 0 &&
                    GameState.wall3dTiles[i + 1, k + 1] == 0)
                {
                    foreach (Entity3D entity in GameState.entities3d)
                    {
                        if (entity != null)
                        {
                            if (entity.tileX == i && entity.tileZ == k)
                            {
                                return;
                            }
                        }
                    }

                    GameState.wall3dTiles[i, k] = 29;
                    GameState.floor3dTiles[i, k] = 6;
                    GameState.ceiling3dTiles[i, k] = 3;
                }
            }
        }

        /// <summary>
        /// Each 24 cell has one chance in JEFFERIES_TUBE_CHANCE to become 28, with floor 6 and
        /// ceiling 1, when it has 24 on both sides along one axis and the other axis is open as
        /// tested below. Ring cells (30) don't count as side walls, so cells beside the ring can
        /// qualify only along the other axis.
        /// </summary>
        private static void AttemptToPlaceJefferiesTubes()
        {
            //has to be placed between two walls

            for (int i = 1; i < 19; i++)
            {
                for (int k = 1; k < 19; k++)
                {
                    if (GameState.wall3dTiles[i, k] == 24)
                    {
                        bool wallLeft = GameState.wall3dTiles[i - 1, k] == 24;
                        bool wallRight = GameState.wall3dTiles[i + 1, k] == 24;
                        bool wallBehind = GameState.wall3dTiles[i, k - 1] == 24;
                        bool wallInFront = GameState.wall3dTiles[i, k + 1] == 24;

                        bool nonWallLeft = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i - 1, k]);
                        bool nonWallRight = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i + 1, k]);
                        bool nonWallBehind = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i, k - 1]);
                        bool nonWallInFront = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i, k + 1]);

                        // Doors are still only marked in temporaryTiles at this point.
                        bool doorLeft = MiniGameUtil.WallIsDoor(temporaryTiles[i - 1, k]);
                        bool doorRight = MiniGameUtil.WallIsDoor(temporaryTiles[i + 1, k]);
                        bool doorBehind = MiniGameUtil.WallIsDoor(temporaryTiles[i, k - 1]);
                        bool doorInFront = MiniGameUtil.WallIsDoor(temporaryTiles[i, k + 1]);

                        //has to be no doors nearby				

                        if (random.Next(MazeBaseConstant.JEFFERIES_TUBE_CHANCE) == 0)
                        {
                            // True when at least one of the two cells is passable and each
                            // passable one is not a door; two impassable cells give false.
                            // Example: a passable non-door behind and an impassable cell in front
                            // give true.
                            bool openBehindOrInFront = (nonWallBehind && !doorBehind && nonWallInFront && !doorInFront) || (!nonWallBehind && nonWallInFront && !doorInFront) || (!nonWallInFront && nonWallBehind && !doorBehind);
                            bool openLeftOrRight = (nonWallLeft && !doorLeft && nonWallRight && !doorRight) || (!nonWallLeft && nonWallRight && !doorRight) || (!nonWallRight && nonWallLeft && !doorLeft);

                            if ((wallLeft && wallRight && openBehindOrInFront) || (wallBehind && wallInFront && openLeftOrRight))
                            {
                                GameState.wall3dTiles[i, k] = 28;
                                GameState.floor3dTiles[i, k] = 6;
                                GameState.ceiling3dTiles[i, k] = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Until one goal exists, an open, unmarked cell outside the central band has one chance in
        /// five to get goal mark 25 in temporaryTiles if it is a dead end with 24 on at least three
        /// sides.
        /// </summary>
        private static void AttemptToPlaceGoal(int i, int k)
        {
            //one dead end

            if (!goalPlaced && random.Next(5) == 0 && GameState.wall3dTiles[i, k] == 0 && temporaryTiles[i, k] == 0)
            {
                if (i <= 15 && i >= 5 && k <= 15 && k >= 5)
                {
                    return;
                }

                if (
                    (GameState.wall3dTiles[i - 1, k] == 24 && GameState.wall3dTiles[i + 1, k] == 24 && GameState.wall3dTiles[i, k + 1] == 24) ||
                    (GameState.wall3dTiles[i - 1, k] == 24 && GameState.wall3dTiles[i + 1, k] == 24 && GameState.wall3dTiles[i, k - 1] == 24) ||
                    (GameState.wall3dTiles[i, k - 1] == 24 && GameState.wall3dTiles[i, k + 1] == 24 && GameState.wall3dTiles[i + 1, k] == 24) ||
                    (GameState.wall3dTiles[i, k - 1] == 24 && GameState.wall3dTiles[i, k + 1] == 24 && GameState.wall3dTiles[i - 1, k] == 24))
                {
                    temporaryTiles[i, k] = 25;
                    goalPlaced = true;

                    // On level 0 a baddy goes on the goal's one open side; the branches test
                    // opposite pairs, so a cell with 24 on all four sides gets none. Example: 24
                    // at k−1, i−1 and i+1 with k+1 open puts the baddy at i,k+1.
                    if (MazeBaseGameState.level == 0)
                    {
                        if (GameState.wall3dTiles[i, k - 1] == 24 && GameState.wall3dTiles[i, k + 1] != 24)
                        {
                            MiniGameUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i, k + 1);
                        }
                        else if (GameState.wall3dTiles[i, k - 1] != 24 && GameState.wall3dTiles[i, k + 1] == 24)
                        {
                            MiniGameUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i, k - 1);
                        }
                        else if (GameState.wall3dTiles[i - 1, k] == 24 && GameState.wall3dTiles[i + 1, k] != 24)
                        {
                            MiniGameUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i + 1, k);
                        }
                        else if (GameState.wall3dTiles[i - 1, k] != 24 && GameState.wall3dTiles[i + 1, k] == 24)
                        {
                            MiniGameUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i - 1, k);
                        }
                    }
                }
            }
        }
    }
}
