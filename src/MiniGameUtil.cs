/*
 * Holds the game logic shared by the Spacejack card game and the MazeBase 3D maze. Spacejack
 * helpers reset the static SpacejackGameState fields, pick idle animation frames and total hands
 * with each possible ace value. Maze helpers read and change the shared GameState: its 20 by 20
 * wall and floor tile grids, its entity array, the player's tile and direction, and the camera
 * derived from them. PositionPlayer and the movement helpers depend on those grids already being
 * filled.
 */
using System;
using Game.Spacejack;
using static Game.MiniGameConstant;
using static Game.Spacejack.SpacejackGameState;

namespace Game
{
    internal class MiniGameUtil
    {

        // Gametype agnostic functions
        public static byte GetCardValue(byte card)
        {
            // Aces count as 1 here and jacks, queens and kings as 10; for example HEARTS_KING 12
            // gives 13, capped to 10.
            var value = (card % 13) + 1;

            return (byte)(value > 10 ? 10 : value);
        }

        #region Spacejack Functions
        /// <summary>
        /// Puts every Spacejack field back to its starting value, allocates empty deck and hand
        /// arrays, and picks fresh frames for the three other players.
        /// </summary>
        public static void ResetSpacejack()
        {
            mode = 0;

            dealCounter = 0;
            pot = 0;

            playerBottomFold = false;
            playerLeftFold = false;
            playerTopFold = false;
            playerRightFold = false;

            // A bet of -1 marks a player who has not bet yet this round.
            playerBottomBet = -1;
            playerLeftBet = -1;
            playerTopBet = -1;
            playerRightBet = -1;

            lastHighestBet = 1;
            lastCard = 0;

            playerBottomLastCard = 0;
            playerLeftLastCard = 0;
            playerTopLastCard = 0;
            playerRightLastCard = 0;

            cardsInPlay = new bool[CARDS_IN_DECK];
            cards = new Card[CARDS_IN_DECK];
            playerBottomHand = new Card[5];
            playerLeftHand = new Card[5];
            playerTopHand = new Card[5];
            playerRightHand = new Card[5];

            playerBetting = 0;
            playerWon = 4;

            // Players 1 to 3 are left, top and right; the bottom player gets no frame.
            Fidget(1);
            Fidget(2);
            Fidget(3);
        }
        #endregion

        #region MazeBase Functions
        /// <summary>
        /// Resets the camera, sets up an 80 by 40 3D view centred on the screen and returns the
        /// maze to state 0; with a screen 120 wide the view starts at column 20.
        /// </summary>
        public static void ResetMazeBase()
        {
            GameState.camera3dAngleY = 0;
            GameState.camera3dY = 0;

            Graphics3D.SetUp(80, 40,
                (ProgramState.screenWidth - 80) / 2, (ProgramState.screenHeight - 40) / 2);

            GameState.fov = 67.08161217501922;
            // fovOverlap is fov plus 10 and doubleFov is twice fov.
            GameState.fovOverlap = 77.08161217501922;
            GameState.doubleFov = 134.16322435003843;

            MazeBase.MazeBaseGameState.state = 0;
        }

        /// <summary>
        /// Stores a random frame for the named player's slot; any other player number changes
        /// nothing.
        /// </summary>
        public static void Fidget(byte player)
        {
            switch (player)
            {
                // The argument passed for the left player depends on GameState.doggos.
                case 1: leftFrame = GameUtil.GetRandomFrame(GameState.doggos ? (byte)7 : (byte)1); break;
                case 2: topFrame = GameUtil.GetRandomFrame(4); break;
                case 3: rightFrame = GameUtil.GetRandomFrame(2); break;
            }
        }

        /// <summary>
        /// Tries all 16 ways to count the four aces as 11 or 1 and returns every resulting total,
        /// duplicates included.
        /// </summary>
        public static int[] GetTotalsWithAces(Card[] hand)
        {
            var totals = new int[16];

            for (byte i = 0; i < 16; i++)
            {
                // Bit 0 controls the ace of spades, bit 1 hearts, bit 2 diamonds and bit 3 clubs;
                // a clear bit counts that ace as 11. With ace of hearts and a king, the totals
                // include both 21 and 11.
                totals[i] = GetTotal(hand, (i & 0b0010) == 0, (i & 0b0100) == 0, (i & 0b1000) == 0, (i & 0b0001) == 0);
            }

            return totals;
        }

        /// <summary>
        /// Sums the hand's non-empty slots, counting each ace whose flag is set as 11 and every
        /// other card by GetCardValue.
        /// </summary>
        private static int GetTotal(Card[] hand, bool heartsAceHigh, bool diamondsAceHigh, bool clubsAceHigh, bool spadesAceHigh)
        {
            var total = 0;

            foreach (Card card in hand)
            {
                if (card != null)
                {
                    if ((heartsAceHigh && card.face == HEARTS_ACE) ||
                        (diamondsAceHigh && card.face == DIAMONDS_ACE) ||
                        (clubsAceHigh && card.face == CLUBS_ACE) ||
                        (spadesAceHigh && card.face == SPADES_ACE))
                    {
                        total += 11;
                    }
                    else
                    {
                        total += GetCardValue(card.face);
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Returns the first total with the smallest distance from goal, above or below; with
        /// totals 22 and 12 and goal 21 it returns 22. An empty array gives 0.
        /// </summary>
        public static int GetClosestTotal(int[] totals, int goal)
        {
            var closestTotal = 0;
            var lowestDelta = Int32.MaxValue;

            foreach (int total in totals)
            {
                var delta = Math.Abs(total - goal);

                if (delta < lowestDelta)
                {
                    closestTotal = total;
                    lowestDelta = delta;
                }
            }

            return closestTotal;
        }

        /// <summary>
        /// An empty array gives Int32.MaxValue.
        /// </summary>
        public static int GetLowestTotal(int[] totals)
        {
            var lowestTotal = Int32.MaxValue;

            foreach (int total in totals)
            {
                if (total < lowestTotal)
                {
                    lowestTotal = total;
                }
            }

            return lowestTotal;
        }

        /// <summary>
        /// Appends at entityCount3d, so slots cleared by RemoveEntity are not reused.
        /// </summary>
        public static void AddEntity(byte type, int x, int z)
        {
            GameState.entities3d[GameState.entityCount3d] = new Entity3D((short)x, (short)z, type);
            GameState.entityCount3d += 1;
        }

        /// <summary>
        /// Clears every entity on the tile but leaves entityCount3d unchanged, so the other
        /// entities keep their indexes.
        /// </summary>
        public static void RemoveEntity(int x, int z)
        {
            for (var i = 0; i < GameState.entities3d.Length; i++)
            {
                var entity = GameState.entities3d[i];

                if (entity != null && entity.tileX == x && entity.tileZ == z)
                {
                    // Preserving indexes
                    GameState.entities3d[i] = null;
                }
            }
        }
        #endregion

        #region Tile Functions
        /// <summary>
        /// Only wall values 0 and 27 can be walked through, and 27 is the value OpenDoor writes, so
        /// an opened door is passable.
        /// </summary>
        public static bool WallIsPassable(short wall)
        {
            switch (wall)
            {
                case 0: case 27: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Values 26 and 27 are doors; only 27 is passable.
        /// </summary>
        public static bool WallIsDoor(short wall)
        {
            switch (wall)
            {
                case 26: case 27: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Every floor value is passable, so TileIsPassable rests on the wall grid alone.
        /// </summary>
        public static bool FloorIsPassable(short floor)
        {
            return true;
        }

        /// <summary>
        /// Indexes the grids directly, so x and z must lie inside them.
        /// </summary>
        public static bool TileIsPassable(int x, int z)
        {
            return WallIsPassable(GameState.wall3dTiles[x, z]) && FloorIsPassable(GameState.floor3dTiles[x, z]);
        }

        public static bool TileIsBlocked(int x, int z)
        {
            return !TileIsPassable(x, z);
        }

        /// <summary>
        /// Values 0, 25 and 27 can be seen through.
        /// </summary>
        public static bool TileIsTransparent(short tile)
        {
            switch (tile)
            {
                case 0: case 25: case 27: return true;
                default: return false;
            }
        }

        /// <summary>
        /// One tile is 8 camera units and each of the eight directions is 45 degrees; tile 3 facing
        /// direction 2 gives camera position 24 and angle 90.
        /// </summary>
        public static void UpdateCamera()
        {
            GameState.camera3dX = 8.0 * GameState.player3dX;
            GameState.camera3dZ = 8.0 * GameState.player3dZ;
            GameState.camera3dAngleY = GameState.player3dDirection * 45;
        }

        /// <summary>
        /// A wall counts as exposed when any of its four neighbours inside the 20 by 20 grid is
        /// transparent or a door.
        /// </summary>
        public static bool WallIsExposed(int x, int z)
        {
            if (x > 0 && (TileIsTransparent(GameState.wall3dTiles[x-1, z]) || WallIsDoor(GameState.wall3dTiles[x-1, z])))
            {
                return true;
            }

            if (x < 19 && (TileIsTransparent(GameState.wall3dTiles[x+1, z]) || WallIsDoor(GameState.wall3dTiles[x+1, z])))
            {
                return true;
            }

            if (z > 0 && (TileIsTransparent(GameState.wall3dTiles[x, z-1]) || WallIsDoor(GameState.wall3dTiles[x, z-1])))
            {
                return true;
            }

            if (z < 19 && (TileIsTransparent(GameState.wall3dTiles[x, z+1]) || WallIsDoor(GameState.wall3dTiles[x, z+1])))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks the tile as an open door, then switches faces anchored at that tile from texture
        /// 17 to 18.
        /// </summary>
        public static void OpenDoor(int x, int z)
        {
            GameState.wall3dTiles[x, z] = 27;

            foreach (var face in MazeBase.MazeBaseGameState.geometry.faces)
            {
                // A face is matched only by the tile of its first node.
                if (face != null && MazeBase.MazeBaseGameState.geometry.nodes[face.nodeIndexA].tileX == x &&
                    MazeBase.MazeBaseGameState.geometry.nodes[face.nodeIndexA].tileZ == z)
                {
                    if (face.textureIndex == 17)
                    {
                        face.textureIndex = 18;
                    }
                }
            }
        }
        #endregion

        #region Entity Functions
        /// <summary>
        /// Copies the entity's position into its geometry node at a quarter of its value.
        /// </summary>
        public static void UpdateEntity(Entity3D entity)
        {
            var node = MazeBase.MazeBaseGameState.geometry.nodes[entity.node];

            node.x = entity.realX / 4.0;
            node.z = entity.realZ / 4.0;
        }

        /// <summary>
        /// Directions 0 to 7 run clockwise from +z: 0 is +z, 2 is +x, 4 is −z and 6 is −x. A
        /// blocked target leaves the entity where it is, and any other value does nothing.
        /// </summary>
        public static void AttemptToMoveEntityInDirection(Entity3D entity, byte direction)
        {
            switch (direction)
            {
                case 0:
                    if (TileIsPassable(entity.tileX, entity.tileZ+1))
                    {
                        entity.tileZ += 1;
                    }
                    break;
                case 1:
                    // A diagonal step needs both side tiles and the target tile passable, so
                    // entities cannot cut past a wall corner.
                    if (TileIsPassable(entity.tileX, entity.tileZ+1) &&
                        TileIsPassable(entity.tileX+1, entity.tileZ) &&
                        TileIsPassable(entity.tileX+1, entity.tileZ+1))
                    {
                        entity.tileX += 1;
                        entity.tileZ += 1;
                    }
                    break;
                case 2:
                    if (TileIsPassable(entity.tileX+1, entity.tileZ))
                    {
                        entity.tileX += 1;
                    }
                    break;
                case 3:
                    if (TileIsPassable(entity.tileX, entity.tileZ-1) &&
                        TileIsPassable(entity.tileX+1, entity.tileZ) &&
                        TileIsPassable(entity.tileX+1, entity.tileZ-1))
                    {
                        entity.tileX += 1;
                        entity.tileZ -= 1;
                    }
                    break;
                case 4:
                    if (TileIsPassable(entity.tileX, entity.tileZ-1))
                    {
                        entity.tileZ -= 1;
                    }
                    break;
                case 5:
                    if (TileIsPassable(entity.tileX, entity.tileZ-1) &&
                        TileIsPassable(entity.tileX-1, entity.tileZ) &&
                        TileIsPassable(entity.tileX-1, entity.tileZ-1))
                    {
                        entity.tileX -= 1;
                        entity.tileZ -= 1;
                    }
                    break;
                case 6:
                    if (TileIsPassable(entity.tileX-1, entity.tileZ))
                    {
                        entity.tileX -= 1;
                    }
                    break;
                case 7:
                    if (TileIsPassable(entity.tileX, entity.tileZ+1) &&
                        TileIsPassable(entity.tileX-1, entity.tileZ) &&
                        TileIsPassable(entity.tileX-1, entity.tileZ+1))
                    {
                        entity.tileX -= 1;
                        entity.tileZ += 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Entity types 0, 1 and 2 have their own textures; any other type gets texture 15.
        /// </summary>
        public static byte GetEntityTextureId(Entity3D entity)
        {
            switch (entity.type)
            {
                case 0: return 23;
                case 1: return 24;
                case 2: return 26;
                default: return 15;
            }
        }
        #endregion

        #region Player Functions
        /// <summary>
        /// Clamps both coordinates into 0 to 19 before updating the camera, so x = 25 gives 19 and
        /// x = -3 gives 0.
        /// </summary>
        public static void PositionPlayer(int x, int z)
        {
            GameState.player3dX = x;

            if (GameState.player3dX < 0)
            {
                GameState.player3dX = 0;
            }

            if (GameState.player3dX >= 20)
            {
                GameState.player3dX = 19;
            }

            GameState.player3dZ = z;

            if (GameState.player3dZ < 0)
            {
                GameState.player3dZ = 0;
            }

            if (GameState.player3dZ >= 20)
            {
                GameState.player3dZ = 19;
            }

            UpdateCamera();
        }
        #endregion

    }
}
