/*
 * Renders a 3D view into a private pixel buffer that is twice the size of the character area in
 * each direction, then packs each 2x2 block of pixels into one block-drawing character. Render3D
 * drives a frame: it clears the buffers, projects each map node to a view angle and distance,
 * turns each face into per-column vertical spans held in one of three depth buffers, paints floor
 * and ceiling rows, draws the spans over them, and finally packs the buffer for output. Each depth
 * buffer holds one nearest span per pixel column, keyed by the span's top row. Every drawing step
 * writes through SetPixel. SetUp must run before any other call, because all arrays here are
 * allocated there and read through the shared static fields.
 */
using System;

namespace Game
{
    class Graphics3D
    {
        /// <summary>
        /// Width of the pixel buffer, twice the width passed to SetUp; it is also the number of
        /// entries in each depth buffer.
        /// </summary>
        public static int screenWidth;
        /// <summary>
        /// Height of the pixel buffer, twice the height passed to SetUp, so each output character
        /// row covers two pixel rows.
        /// </summary>
        public static int screenHeight;
        /// <summary>
        /// Centre column of the pixel buffer, equal to the width given to SetUp; the output loops
        /// use it as the count of character columns.
        /// </summary>
        public static int midScreenX;
        /// <summary>
        /// Horizon row: floor rows are painted below it and ceiling rows above it; the output loops
        /// also use it as the count of character rows.
        /// </summary>
        public static int midScreenY;
        /// <summary>
        /// Character-grid position where the view starts; it is added to every cell position the
        /// output methods draw.
        /// </summary>
        public static int offsetX;
        public static int offsetY;
        /// <summary>
        /// One entry per pixel column for textures whose buffer type is neither 1 nor 2. Distance
        /// is the span's top row, so a smaller value means a taller, nearer span, and 1023 marks an
        /// empty column.
        /// </summary>
        public static BufferedShard[] depthBuffer;
        /// <summary>
        /// Column spans of textures with buffer type 1, kept separate so DrawWalls can layer them
        /// over the main buffer.
        /// </summary>
        public static BufferedShard[] alphaDepthBuffer;
        /// <summary>
        /// Column spans of textures with buffer type 2, layered against the alpha spans by distance
        /// in DrawWalls.
        /// </summary>
        public static BufferedShard[] betaDepthBuffer;
        /// <summary>
        /// Colour per pixel, indexed [column, row]; Graphics2D.Transparent marks pixels that
        /// nothing has drawn this frame.
        /// </summary>
        private static short[,] screenBuffer;

        /**
         * Allocates space for buffers, sets up screen dimensions & offsets.
         */
        public static void SetUp(int width, int height, int offX, int offY)
        {
            // Doubling gives two pixels per output cell in each direction, which the
            // DrawScreenBuffer variants fold back into one character.
            screenWidth = width * 2;
            screenHeight = height * 2;
            screenBuffer = new short[screenWidth, screenHeight];
            // With a width of 40, screenWidth is 80 and midScreenX is 40.
            midScreenX = screenWidth / 2;
            midScreenY = screenHeight / 2;
            offsetX = offX;
            offsetY = offY;
            // The depth buffers are indexed by column only, so each can hold only a single span
            // per column.
            depthBuffer = new BufferedShard[screenWidth];
            alphaDepthBuffer = new BufferedShard[screenWidth];
            betaDepthBuffer = new BufferedShard[screenWidth];
        }

        /**
         * The engine. Obfuscated and highly inscrutable.
         */
        public static void Render3D(Map3D geometry, bool backgroundPlanet)
        {
            // A null map returns before clearing, so nothing is drawn and the buffers keep the
            // previous frame.
            if (geometry == null)
            {
                return;
            }
            // Clearing must come first, so every column starts empty at distance 1023 and every
            // pixel starts transparent before this frame's geometry is added.
            ClearBuffers();
            SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());

            if (backgroundPlanet)
            {
                SpaceDrawUtil.DrawBackgroundPlanet();
            }

            // index counts every entry, null or not, so the loop stops after geometry.lastNode
            // entries; when lastNode is zero or less, the first entry is still processed.
            int index = 0;
            // create neat vertex array
            foreach (Node3D node in geometry.nodes)
            {
                if (node != null)
                {
                    // Map coordinates are scaled by 4 into camera space; node heights are scaled
                    // by the same factor later.
                    double nodeX = node.x * 4;
                    double nodeZ = node.z * 4;
                    //calculate the angle of the node relative to playa
                    node.angleToNode = AngleTo3D(new Coordinates3D(nodeX, nodeZ));

                    //calculate the real distance from the playa
                    //interestingly it won't bork with sqrt, but it bloats the CPU a bit
                    //perhaps some work can be done in reducing calcs on this
                    node.horizontalScale =
                        Math.Sin((180 + node.angleToNode) * Constant.DEGREES_TO_RADIANS);
                    // horizontalScale above equals -sin(angleToNode), so the projected column
                    // midScreenX - horizontalScale*doubleFov equals midScreenX +
                    // sin(angle)*doubleFov: an angle of 0 lands at the centre, and an angle of 30
                    // lands half of doubleFov to the right.
                    double distFromCamera = Math.Sqrt((GameState.camera3dX - nodeX) * (GameState.camera3dX - nodeX) +
                                                      (GameState.camera3dZ - nodeZ) * (GameState.camera3dZ - nodeZ));
                    // The straight-line distance is multiplied by the cosine of horizontalScale
                    // taken as radians, a factor between cos 1 (about 0.54) and 1.
                    node.distance = distFromCamera * Math.Cos(node.horizontalScale);
                }

                index++;
                // The loop ends after lastNode entries, so trailing slots of the array are
                // ignored.
                if (index >= geometry.lastNode)
                {
                    break;
                }
            }

            // render faces
            index = 0;
            // Null faces still advance index, so lastFace counts slots, not faces.
            foreach (Face3D face3d in geometry.faces)
            {
                if (face3d == null)
                {
                    index++;
                    if (index >= geometry.lastFace)
                    {
                        break;
                    }

                    continue;
                }

                // A nodeIndexB of -1 marks a face made of one node, drawn as a small box.
                if (face3d.nodeIndexB == -1)
                {
                    // single node solid colour 3D point / small square
                    Node3D a = geometry.nodes[face3d.nodeIndexA];
                    // pointX is the projected column from the node pass, truncated to a whole
                    // pixel.
                    double pointX = (int) (midScreenX - a.horizontalScale * GameState.doubleFov);
                    double pointAngle = ProgramUtil.WrapValue(a.angleToNode);
                    // Only nodes within fovOverlap degrees of straight ahead are kept; the bands
                    // near both 0 and 360 are tested, so the wrapped angle counts on either side
                    // of the seam.
                    if (pointAngle > -GameState.fovOverlap && pointAngle < GameState.fovOverlap ||
                        pointAngle > 360 - GameState.fovOverlap && pointAngle < 360 + GameState.fovOverlap)
                    {
                        //calculate the physical size of the points on screen based on the horizontal plane alone
                        double pointWidth = Math.Cos(a.horizontalScale) *
                                            (GameState.doubleFov * GameState.fov / a.distance / 20);
                        // The height comes from the projected distance; with fov 40 and distance
                        // 10 it is 8, giving a box from midScreenY-16 to midScreenY+16.
                        double pointNormalHeight = 2 * GameState.fov / a.distance;
                        // The box is symmetric about midScreenY, so the Y flip in
                        // AddFaceToShardBuffer makes both Y values equal. The point is then stored
                        // as a flat span over pointX±pointWidth with a top row of
                        // midScreenY-2*height. (a.y*4 - camera3dY)*2 becomes its vertical offset.
                        AddFaceToShardBuffer(Resource.textures[face3d.textureIndex].bufferType,
                            face3d.textureIndex,
                            (int) (pointX - pointWidth), (int) (midScreenY - pointNormalHeight * 2),
                            (int) (pointX + pointWidth), (int) (midScreenY + pointNormalHeight * 2),
                            (int) ((a.y * 4 - GameState.camera3dY) * 2));
                    }
                }
                else
                {
                    // A two-node face is a vertical wall segment between the projected columns of
                    // A and B.
                    Node3D a = geometry.nodes[face3d.nodeIndexA];
                    Node3D b = geometry.nodes[face3d.nodeIndexB];
                    double screenAX = (int) (midScreenX - a.horizontalScale * GameState.doubleFov);
                    double screenBX = (int) (midScreenX - b.horizontalScale * GameState.doubleFov);

                    //hide problem lines that sometimes go off
                    if (screenAX < screenBX)
                    {
                        // Only faces whose A column lies strictly left of B's reach this point; a
                        // face whose A column is at or right of B's is dropped.
                        double angleLineA = a.angleToNode;
                        double angleLineB = b.angleToNode;
                        // When the two angles are more than 180 apart, 360 is added to the smaller
                        // one, which puts the midpoint on the short arc: A=350 and B=10 give B=370
                        // and a midpoint of 360 rather than 180.
                        if (angleLineA < angleLineB - 180)
                        {
                            angleLineA += 360;
                        }

                        if (angleLineB < angleLineA - 180)
                        {
                            angleLineB += 360;
                        }

                        // Visibility is tested on the midpoint only. A segment whose middle is
                        // inside fovOverlap is drawn even if its ends are outside, and one whose
                        // middle is outside is culled.
                        double angleLine = ProgramUtil.WrapValue((angleLineA + angleLineB) / 2);

                        {
                            if (angleLine > -GameState.fovOverlap && angleLine < GameState.fovOverlap ||
                                angleLine > 360 - GameState.fovOverlap && angleLine < 360 + GameState.fovOverlap)
                            {
                                //get heights from actual map distance rather than sin scaled distance
                                double nodeNormalHeightA = 2 * GameState.fov / a.distance;
                                // Each end gets a height from its own distance. After the Y flip,
                                // the top row runs from midScreenY-2*heightA at A's column to
                                // midScreenY-2*heightB at B's column, so depth slopes along the
                                // wall.
                                double nodeNormalHeightB = 2 * GameState.fov / b.distance;

                                //our screen X positions and heights
                                double nodeAXPos = (int) screenAX;
                                double nodeBXPos = (int) screenBX;

                                // The span's vertical offset comes from node A's height alone.
                                AddFaceToShardBuffer(Resource.textures[face3d.textureIndex].bufferType,
                                    face3d.textureIndex,
                                    (int) nodeAXPos, (int) (midScreenY - nodeNormalHeightA * 2),
                                    (int) nodeBXPos, (int) (midScreenY + nodeNormalHeightB * 2),
                                    (int) ((a.y * 4 - GameState.camera3dY) * 2));
                            }
                        }
                    }
                }

                index++;
                if (index >= geometry.lastFace)
                {
                    break;
                }
            }

            // Order matters: floor and ceiling are painted first, walls overwrite them column by
            // column, and only then is the buffer packed into characters.
            DrawFloorAndCeiling();
            DrawWalls();
            DrawScreenBuffer(GameState.detail3dLevel);
        }

        /**
         * Clears the screen buffer and the depth buffers back to stock despot.
         */
        public static void ClearBuffers()
        {
            // 1023 is the empty-column distance that DrawWalls tests against; a real span must
            // have a smaller top row to replace it.
            for (int x = 0; x < screenWidth; x++)
            {
                depthBuffer[x] = new BufferedShard(1023, 0, 0, 0);
                alphaDepthBuffer[x] = new BufferedShard(1023, 0, 0, 0);
                betaDepthBuffer[x] = new BufferedShard(1023, 0, 0, 0);

                for (int y = 0; y < screenHeight; y++)
                {
                    // Resetting to Transparent lets the output methods skip cells that nothing
                    // drew into this frame.
                    screenBuffer[x, y] = Graphics2D.Transparent;
                }
            }
        }

        public static void DrawScreenBuffer(byte detailLevel)
        {
            // Level 1 selects the shaded box characters, level 2 the chunky mode, and any other
            // value the normal half-block mode.
            switch (detailLevel)
            {
                case 1:
                    DrawScreenBufferAliased();
                    break;
                case 2:
                    DrawScreenBufferChunkyDetail();
                    break;
                default:
                    DrawScreenBufferNormalDetail();
                    break;
            }
        }

        /**
         * Draws the final screen buffer with box-aliasing enabled.
         * This actually looks really bloody nice.
         */
        public static void DrawScreenBufferAliased()
        {
            // The table is indexed by a 4-bit pattern from 0 to 15, so it must hold at least 16
            // characters.
            char[] aliasDetail3DChars = Constant.ALIAS_DETAIL_3D_CHARACTERS;

            // The loops run over output cells; each cell reads the 2x2 pixel block at (2x, 2y).
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int twoXX = x * 2;
                    int twoYY = y * 2;

                    short zeroZero = screenBuffer[twoXX, twoYY];
                    short zeroOne = screenBuffer[twoXX, twoYY + 1];
                    short oneZero = screenBuffer[twoXX + 1, twoYY];
                    short oneOne = screenBuffer[twoXX + 1, twoYY + 1];

                    // A fully transparent block draws nothing, so the cell keeps whatever was
                    // already output there.
                    if (zeroZero == Graphics2D.Transparent && zeroOne == Graphics2D.Transparent && oneZero == Graphics2D.Transparent && oneOne == Graphics2D.Transparent)
                    {
                        continue;
                    }

                    // Partly covered blocks fill their gaps with the wipe colour, so the
                    // comparisons below see real colours.
                    if (zeroZero == Graphics2D.Transparent)
                    {
                        zeroZero = ProgramState.wipeColour;
                    }

                    if (zeroOne == Graphics2D.Transparent)
                    {
                        zeroOne = ProgramState.wipeColour;
                    }

                    if (oneZero == Graphics2D.Transparent)
                    {
                        oneZero = ProgramState.wipeColour;
                    }

                    if (oneOne == Graphics2D.Transparent)
                    {
                        oneOne = ProgramState.wipeColour;
                    }

                    // Bit 8 means the top pair is equal, 4 the bottom pair, 2 the left pair and 1
                    // the right pair. A uniform block gives 15; a top half of one colour over a
                    // bottom half of another gives 12.
                    uint charStatus = 0;
                    if (zeroZero == oneZero)
                    {
                        charStatus += 8;
                    }

                    if (zeroOne == oneOne)
                    {
                        charStatus += 4;
                    }

                    if (zeroZero == zeroOne)
                    {
                        charStatus += 2;
                    }

                    if (oneZero == oneOne)
                    {
                        charStatus += 1;
                    }

                    // Only the top-left and bottom-right colours are passed, so a block with three
                    // or four distinct colours shows just those two.
                    Graphics2D.DrawCharacterRaw(zeroZero, oneOne, aliasDetail3DChars[charStatus],
                        x + offsetX, y + offsetY);
                }
            }
        }

        /**
         * Draws the final screen buffer in the normal screen buffer mode.
         */
        public static void DrawScreenBufferNormalDetail()
        {
            // The bottom-right pixel of each block is never read; the character is chosen from the
            // top-left, bottom-left and top-right pixels.
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int twoXX = x * 2;
                    int twoYY = y * 2;
                    short zeroZero = screenBuffer[twoXX, twoYY];
                    short zeroOne = screenBuffer[twoXX, twoYY + 1];
                    short oneZero = screenBuffer[twoXX + 1, twoYY];
                    // The cell is skipped only when all three read pixels are transparent.
                    if (!(zeroZero == Graphics2D.Transparent && zeroOne == Graphics2D.Transparent && oneZero == Graphics2D.Transparent))
                    {
                        if (zeroZero == Graphics2D.Transparent)
                        {
                            zeroZero = ProgramState.wipeColour;
                        }

                        if (zeroOne == Graphics2D.Transparent)
                        {
                            zeroOne = ProgramState.wipeColour;
                        }

                        if (oneZero == Graphics2D.Transparent)
                        {
                            oneZero = ProgramState.wipeColour;
                        }

                        // If the left column and top row both match, a full block is drawn. If
                        // only the left column matches, the cell gets a left half block against
                        // the top-right colour. If only the top row matches, it gets an upper half
                        // block against the bottom-left colour. If all differ, it falls back to
                        // the left half block.
                        if (zeroZero == zeroOne)
                        {
                            if (zeroZero == oneZero)
                            {
                                Graphics2D.DrawCharacterRaw(zeroZero, '█', x + offsetX, y + offsetY);
                            }
                            else
                            {
                                Graphics2D.DrawCharacterRaw(zeroZero, oneZero, '▌', x + offsetX, y + offsetY);
                            }
                        }
                        else
                        {
                            if (zeroZero == oneZero)
                            {
                                Graphics2D.DrawCharacterRaw(zeroZero, zeroOne, '▀', x + offsetX, y + offsetY);
                            }
                            else
                            {
                                Graphics2D.DrawCharacterRaw(zeroZero, oneZero, '▌', x + offsetX, y + offsetY);
                            }
                        }
                    }
                }
            }
        }

        /**
         * Draws the final screen buffer in the downsampled blocky "chunky" mode.
         */
        private static void DrawScreenBufferChunkyDetail()
        {
            // Only the left pixel column of each block is read, so horizontal detail is halved;
            // each cell is either a full block or an upper half block split between its top and
            // bottom pixels.
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int twoXX = x * 2;
                    int twoYY = y * 2;

                    short zeroZero = screenBuffer[twoXX, twoYY];
                    short zeroOne = screenBuffer[twoXX, twoYY + 1];

                    if (!(zeroZero == Graphics2D.Transparent && zeroOne == Graphics2D.Transparent))
                    {
                        if (zeroZero == Graphics2D.Transparent)
                        {
                            zeroZero = ProgramState.wipeColour;
                        }

                        if (zeroOne == Graphics2D.Transparent)
                        {
                            zeroOne = ProgramState.wipeColour;
                        }


                        if (zeroZero == zeroOne)
                        {
                            Graphics2D.DrawCharacterRaw(zeroZero, '█', x + offsetX, y + offsetY);
                        }
                        else
                        {
                            Graphics2D.DrawCharacterRaw(zeroZero, zeroOne, '▀', x + offsetX, y + offsetY);
                        }
                    }
                }
            }
        }

        /**
         * Sets a single pixel with a colour to the buffer.
         */
        public static void SetPixel(short colour, int screenX, int screenY)
        {
            // Off-screen coordinates are dropped silently, and Transparent never overwrites a
            // stored colour.
            if (screenX < 0 || screenX >= screenWidth || screenY < 0 || screenY >= screenHeight || colour == Graphics2D.Transparent)
            {
                return;
            }

            screenBuffer[screenX, screenY] = colour;
        }

        /**
         * Draws a straight line between two points. Mostly axis only but does handle the odd 45 degree.
         */
        public static void DrawLine(short colour, int startX, int startY, int endX, int endY)
        {
            if (startX == endX)
            {
                // Equal endpoints draw a single pixel.
                if (startY == endY)
                {
                    SetPixel(colour, startX, startY);
                    return;
                }

                // Axis-aligned runs go only toward larger coordinates and exclude the end: startY
                // 3 to endY 6 sets rows 3, 4 and 5, and an end below the start sets nothing.
                for (int lineY = startY; lineY < endY; lineY++)
                {
                    SetPixel(colour, startX, lineY);
                }
            }
            else if (startY == endY)
            {
                for (int lineX = startX; lineX < endX; lineX++)
                {
                    SetPixel(colour, lineX, startY);
                }
            }
            else
            {
                // Swapping makes spanX positive, so stepping always runs left to right.
                if (endX < startX)
                {
                    int lineStartX = endX;
                    endX = startX;
                    startX = lineStartX;
                    int lineStartY = endY;
                    endY = startY;
                    startY = lineStartY;
                }

                double spanX = endX - startX;
                double spanY = endY - startY;

                // When spanY is positive and larger, the line steps by row. With a negative spanY
                // the x-stepping branch is taken, which sets one pixel per column.
                if (spanX < spanY)
                {
                    for (int lineY = startY; lineY < endY; lineY++)
                    {
                        // Each row maps to its column by linear interpolation: from (0,0) to
                        // (2,4), row 2 gives column 1.
                        SetPixel(colour, (int) (startX + spanX * (lineY - startY) / spanY), lineY);
                    }

                    return;
                }

                for (int lineX = startX; lineX < endX; lineX++)
                {
                    SetPixel(colour, lineX, (int) (startY + spanY * (lineX - startX) / spanX));
                }
            }
        }

        /**
         * Takes a face and draws it to the linear buffer using the Z axis (distance along Y axis) calculations.
         * Needed to find specific textures and render them correctly later.
         * Finds the left end first, and fills all the space between left and right.
         */
        public static void AddFaceToShardBuffer(byte bufferType, int textureIndex,
            int screenXStart, int screenYStart, int screenXEnd,
            int screenYEnd, int worldY)
        {
            // bufferType 1 selects the alpha buffer, 2 the beta buffer, and any other value the
            // main depth buffer.
            BufferedShard[] shardBuffer = depthBuffer;
            if (bufferType == 1)
            {
                shardBuffer = alphaDepthBuffer;
            }
            else if (bufferType == 2)
            {
                shardBuffer = betaDepthBuffer;
            }

            //reverse the Y to get some depth to elements
            screenYEnd = screenHeight - screenYEnd;

            // Handle drawing a dot.
            if (screenXStart == screenXEnd)
            {
                // After the flip, a box symmetric about midScreenY has equal Y values: with
                // screenHeight 80, rows 30 and 50 become 30 and 30. When X and Y both match, the
                // column is replaced without a depth comparison.
                if (screenYStart == screenYEnd)
                {
                    if (screenXStart >= 0 && screenXStart < screenWidth)
                    {
                        shardBuffer[screenXStart] = new BufferedShard(screenYEnd, 0, textureIndex, worldY);
                    }
                }
                else
                {
                    // A zero-width face with differing Y values keeps the flipped end as its top
                    // row and is stored only if it is nearer than the column's current span.
                    if (screenXStart >= 0 && screenXStart < screenWidth &&
                        screenYEnd < shardBuffer[screenXStart].Distance)
                    {
                        shardBuffer[screenXStart] = new BufferedShard(screenYEnd, 0, textureIndex, worldY);
                    }
                }

                return;
            }

            // Handle doing a horizontal line like as if it were just a big ol' wide shard
            if (screenYStart == screenYEnd)
            {
                //just draw a shard and find the left/right side to draw from
                for (int x = screenXStart; x < screenXEnd; x++)
                {
                    // Flat spans cover columns start to end-1 and replace only strictly farther
                    // spans. textureX spreads 0..31 across the width: start 10, end 14 and column
                    // 12 give (2/4)*32 = 16.
                    if (x >= 0 && x < screenWidth && screenYEnd < shardBuffer[x].Distance)
                    {
                        //work out distance from the shard origin
                        double shardWidth = screenXEnd - screenXStart;
                        int textureX = (int) ((x - screenXStart) / shardWidth * 32);
                        shardBuffer[x] = new BufferedShard(screenYEnd, textureX, textureIndex, worldY);
                    }
                }

                return;
            }

            //this is a diagonal line, so work out the height change between the sides
            double screenXX = screenXEnd - screenXStart;
            // From here the top row is interpolated between the start Y and the flipped end Y,
            // giving a sloped depth across the wall.
            double screenYY = screenYEnd - screenYStart;

            // An end column left of the start column stores nothing. Columns outside the buffer
            // are skipped one by one rather than clipping the range.
            for (int x = screenXStart; x < screenXEnd; x++)
            {
                if (x < 0 || x >= screenWidth)
                {
                    continue;
                }

                //too complex a calculation to put into array index
                int distance = (int) (screenYStart + screenYY * (x - screenXStart) / screenXX);
                // Ties keep the existing span, so among equally near faces the one added first
                // stays.
                if (distance >= shardBuffer[x].Distance)
                {
                    continue;
                }

                double shardWidth = screenXEnd - screenXStart;
                int textureX = (int) ((x - screenXStart) / shardWidth * 32);
                shardBuffer[x] = new BufferedShard(distance, textureX, textureIndex, worldY);
            }
        }

        /**
         * Draws all the vertical planes from the linear buffer.
         * I know it's technically called Shard, but they look like planes to me.
         * Draws the nearest plane first no matter what type it is, then sorts by alpha vs beta type.
         */
        public static void DrawWalls()
        {
            // Each column draws its main span first. The alpha and beta spans follow only where
            // they are nearer (smaller top row) than the main span, the farther of the two first,
            // so the nearer one paints over it.
            for (int x = 0; x < screenWidth; x++)
            {
                //check the normal planes
                if (depthBuffer[x].Distance < 1023)
                {
                    // Only columns that received a span, with a distance below the 1023 empty
                    // mark, are drawn.
                    DrawTextureShard(ref depthBuffer, x);
                }

                //do Texture.typdeCode alpha and beta in order based on distance
                if (alphaDepthBuffer[x].Distance < betaDepthBuffer[x].Distance)
                {
                    //Beta
                    if (betaDepthBuffer[x].Distance < 1023 && betaDepthBuffer[x].Distance < depthBuffer[x].Distance)
                    {
                        // Alpha is nearer in this branch, so beta goes first and alpha is painted
                        // over it.
                        DrawTextureShard(ref betaDepthBuffer, x);
                    }

                    //Alpha
                    if (alphaDepthBuffer[x].Distance < 1023 && alphaDepthBuffer[x].Distance < depthBuffer[x].Distance)
                    {
                        DrawTextureShard(ref alphaDepthBuffer, x);
                    }
                }
                else
                {
                    //Alpha
                    if (alphaDepthBuffer[x].Distance < 1023 && alphaDepthBuffer[x].Distance < depthBuffer[x].Distance)
                    {
                        // On a tie, or when beta is nearer, alpha is painted first and beta over
                        // it.
                        DrawTextureShard(ref alphaDepthBuffer, x);
                    }

                    //Beta
                    if (betaDepthBuffer[x].Distance < 1023 && betaDepthBuffer[x].Distance < depthBuffer[x].Distance)
                    {
                        DrawTextureShard(ref betaDepthBuffer, x);
                    }
                }
            }
        }

        /**
         * Draws a 3D mesh plane from any depthBuffer.
         */
        public static void DrawTextureShard(ref BufferedShard[] buffer, int screenX)
        {
            // The span runs from its top row to the mirror row screenHeight minus that, symmetric
            // about midScreenY, with each end clamped: with screenHeight 80 and Distance 30, rows
            // 30 to 49 are drawn.
            BufferedShard shard = buffer[screenX];
            int shardTopY = CapShardHeight(shard.Distance);
            int shardBottomY = CapShardHeight(screenHeight - shard.Distance);
            // The whole span is shifted up the screen by its stored height offset.
            int shardOffsetY = shard.Height;
            // A span at the horizon, with Distance equal to midScreenY, collapses to one pixel
            // painted colour 0. A Distance beyond midScreenY puts the top below the bottom, so the
            // loop draws nothing.
            if (shardTopY == shardBottomY)
            {
                SetPixel(0, screenX, shardTopY - shardOffsetY);
                return;
            }

            Texture texture = Resource.textures[shard.TextureId];
            int textureX = shard.TextureX;

            for (int y = shardTopY; y < shardBottomY; y++)
            {
                // yPerc runs from 0 at the top row toward 1 at the bottom, stretching the full
                // texture height over the span.
                float yPerc = (float) (y - shardTopY) / (shardBottomY - shardTopY);
                if (yPerc < 0)
                {
                    yPerc = 0;
                }

                int textureY = (int) (yPerc * texture.height);
                // Animated textures show their second frame while ProgramState.flash is set; both
                // texture coordinates wrap modulo the texture size.
                short colour = texture.animated && ProgramState.flash
                    ? texture.secondFrame[textureX % texture.width, textureY % texture.height]
                    : texture.bitmap[textureX % texture.width, textureY % texture.height];
                // Transparent texels are skipped, leaving whatever was painted at that pixel
                // before.
                if (colour == Graphics2D.Transparent)
                {
                    continue;
                }

                // The dither row is the span height plus a 0..7 jitter from the screen and texture
                // columns. GetDitherState subtracts midScreenY and compares the result with -40,
                // so spans shorter than midScreenY-40 rows turn wholly to colour 0, with a
                // dithered band just above that. The camera term is cast and taken modulo 2 before
                // it is added to y.
                bool shouldDither = GetDitherState(y + (int) (GameState.camera3dX + GameState.camera3dZ +
                                                              GameState.camera3dAngleY) % 2,
                    shardBottomY - shardTopY + (screenX + textureX) % 8, -40);
                SetPixel(shouldDither ? (short) 0 : colour, screenX, y - shardOffsetY);
            }
        }


        /**
         * Gets the dither pattern state at the coordinates.
         */
        public static bool GetDitherState(int x, int y, int offset)
        {
            // y is measured from midScreenY and then compared with offset: below offset the result
            // is always true, at or beyond offset+DITHER_HEIGHT always false, and in between the
            // pattern decides.
            y -= midScreenY;
            if (y < offset)
            {
                return true;
            }

            if (y >= offset + Constant.DITHER_HEIGHT)
            {
                return false;
            }

            // Mirroring a negative x keeps the modulus non-negative, because C# % keeps the sign
            // of the dividend; y-offset is already non-negative in this range.
            if (x < 0)
            {
                x = -x;
            }

            // Modulus negative numbers, amirite?
            return Constant.DITHER_PATTERN[(y - offset) % Constant.DITHER_HEIGHT, x % Constant.DITHER_WIDTH];
        }

        /**
         * Returns the bloody screen buffer height for the texture shard.
         */
        private static int CapShardHeight(int shardHeight)
        {
            // Clamping to -200..200 limits the row loop in DrawTextureShard to at most 400 rows;
            // SetPixel still drops any rows outside the buffer.
            if (shardHeight < -200)
            {
                return -200;
            }

            if (shardHeight > 200)
            {
                return 200;
            }

            return shardHeight;
        }

        /**
         * Finds the angle to a destination using this engine's sensibilities.
         */
        public static double AngleTo3D(Coordinates3D coordinates3D)
        {
            // Atan2 of the X and Z offsets gives a bearing from the Z axis, converted to degrees.
            // Subtracting the camera yaw and 180 makes 0 the direction that Render3D projects to
            // midScreenX.
            return ProgramUtil.WrapValue(Math.Atan2(GameState.camera3dX - coordinates3D.X,
                                            GameState.camera3dZ - coordinates3D.Z) * (180 / Math.PI) -
                                        GameState.camera3dAngleY - 180);
        }

        /**
         * The floor and ceiling renderer.
         * This function is HIGHLY unoptimized so I could do a few tricks.
         */
        public static void DrawFloorAndCeiling()
        {
            double playerX = GameState.camera3dX + 4;
            double playerZ = GameState.camera3dZ + 4;
            double floorTerminatorAngleLeft = (GameState.camera3dAngleY + 0.001) * Constant.DEGREES_TO_RADIANS -
                                              0.5853975;
            double floorTerminatorAngleRight = (GameState.camera3dAngleY + 0.001) * Constant.DEGREES_TO_RADIANS +
                                               0.5853975;
            // The two edge directions sit 0.5853975 radians either side of the camera heading. The
            // points 7.68 units out along them are the ground reached at the bottom floor row and
            // the top ceiling row.
            double terminatorBottomLeftZ = playerZ + Math.Cos(floorTerminatorAngleLeft) * 7.68;
            double terminatorBottomLeftX = playerX + Math.Sin(floorTerminatorAngleLeft) * 7.68;
            double terminatorBottomRightZ = playerZ + Math.Cos(floorTerminatorAngleRight) * 7.68;
            double terminatorBottomRightX = playerX + Math.Sin(floorTerminatorAngleRight) * 7.68;

            // Rows ...
            for (int y = 2; y <= midScreenY; y++)
            {
                // Rows start at 2, which skips 0, where rowFraction would be zero and the division
                // below would have no finite result. Row y paints floor row midScreenY+y and
                // ceiling row midScreenY-y. With midScreenY 40, y 4 gives rowFraction 0.1 and edge
                // points 76.8 units out.
                double rowFraction = (double) y / midScreenY;
                // Dividing by rowFraction projects the bottom-row edge points outward. Half-way up
                // the lower half, with rowFraction = 0.5, reaches twice the distance.
                double terminatorLeftZ = (terminatorBottomLeftZ - playerZ) / rowFraction + playerZ;
                double terminatorLeftX = (terminatorBottomLeftX - playerX) / rowFraction + playerX;
                double terminatorRightZ = (terminatorBottomRightZ - playerZ) / rowFraction + playerZ;
                double terminatorRightX = (terminatorBottomRightX - playerX) / rowFraction + playerX;

                // Columns ...
                for (int x = 0; x < screenWidth; x++)
                {
                    // Each column interpolates linearly between the left and right edge points of
                    // this row.
                    double columnFraction = (double) x / screenWidth;
                    double tZ = (terminatorRightZ - terminatorLeftZ) * columnFraction + terminatorLeftZ;
                    double tX = (terminatorRightX - terminatorLeftX) * columnFraction + terminatorLeftX;
                    // Points outside 0..160 on either axis fall outside tile indices 0..19 of the
                    // 8-unit grid and are left unpainted.
                    if (tZ < 0 || tX < 0 || tZ >= 160 || tX >= 160)
                    {
                        continue;
                    }

                    int tileZ = (int) (tZ / 8);
                    int tileX = (int) (tX / 8);
                    short ceilingBlock = GameState.ceiling3dTiles[tileX, tileZ];

                    // Here true means textured. The dither row minus midScreenY equals
                    // midScreenY-2y, so rows near the screen edges (large y) are textured, rows
                    // near the horizon get colour 0, and a dithered band lies between them.
                    bool shouldDither = GetDitherState(x + (int) ((GameState.camera3dX + GameState.camera3dZ +
                                                                    GameState.camera3dAngleY) % 2),
                        screenHeight - (y * 2), 16);
                    if (!shouldDither)
                    {
                        // Colour 0 is written to both the floor and ceiling pixel of this row,
                        // whatever the tiles hold.
                        SetPixel(0, x, y + midScreenY);
                        SetPixel(0, x, midScreenY - y);
                        continue;
                    }

                    short floorIndex = GameState.floor3dTiles[tileX, tileZ];
                    // A floor index of 0 or less draws no floor, leaving the pixel as cleared.
                    if (floorIndex > 0)
                    {
                        // U and V are the fractional position inside the 8-unit tile; multiplied
                        // by 32 they give a texel from 0 to 31, so floor bitmaps must be at least
                        // 32 by 32.
                        double floorSampleU = tZ % 8 / 8;
                        double floorSampleV = tX % 8 / 8;
                        Texture floorTexture = Resource.textures[Constant.FLOOR_TILE_TEXTURES[floorIndex]];
                        int tileSampleX, tileSampleY;
                        if (floorTexture.animated)
                        {
                            // Animated flats scroll by adding the shared offsets and wrapping with
                            // % 1; Math.Abs turns a negative remainder positive, since % keeps the
                            // dividend's sign.
                            floorSampleU = (floorSampleU + GameState.animatedFlatSampleU) % 1;
                            floorSampleV = (floorSampleV + GameState.animatedFlatSampleV) % 1;
                            tileSampleX = (int) Math.Abs(floorSampleU * 32);
                            tileSampleY = (int) Math.Abs(floorSampleV * 32);
                        }
                        else
                        {
                            tileSampleX = (int) (floorSampleU * 32);
                            tileSampleY = (int) (floorSampleV * 32);
                        }

                        SetPixel(floorTexture.bitmap[tileSampleX, tileSampleY], x, y + midScreenY);
                    }

                    // The ceiling uses the tile read before the dither test and its own texture
                    // table; a value of 0 or less leaves the ceiling pixel unpainted.
                    if (ceilingBlock <= 0)
                    {
                        continue;
                    }
                    double ceilingSampleU = tZ % 8 / 8;
                    double ceilingSampleV = tX % 8 / 8;
                    Texture ceilingTexture = Resource.textures[Constant.CEILING_TILE_TEXTURES[ceilingBlock]];
                    int ceilingSampleX, ceilingSampleY;
                    if (ceilingTexture.animated)
                    {
                        ceilingSampleU = (ceilingSampleU + GameState.animatedFlatSampleU) % 1;
                        ceilingSampleV = (ceilingSampleV + GameState.animatedFlatSampleV) % 1;
                        ceilingSampleX = (int) Math.Abs(ceilingSampleU * 32);
                        ceilingSampleY = (int) Math.Abs(ceilingSampleV * 32);
                    }
                    else
                    {
                        ceilingSampleX = (int) (ceilingSampleU * 32);
                        ceilingSampleY = (int) (ceilingSampleV * 32);
                    }

                    // Ceiling rows mirror floor rows about midScreenY, using the same tile
                    // position and sampling rules.
                    SetPixel(ceilingTexture.bitmap[ceilingSampleX, ceilingSampleY], x, midScreenY - y);
                }
            }
        }
    }
}
