/*
 * Draws one frame of the close-up view of the current body, plus its side panels. Draw picks the
 * space colour, loads per-body sizes, cloud map and cloud colours into fields, and moves the
 * camera toward the body. It then paints in back-to-front order: background, rear clouds, body
 * tiles, reflection, particles, front clouds, flipper arrows, ship and UI. DrawBody and DrawClouds
 * use the same flipSide and sun-angle rules, so ground and clouds turn together. The UI helpers
 * read GameState and ProgramState and draw prompts, the build menu and the terraformer or
 * energy-funnel panels.
 */
using System;

namespace Game
{
    internal class BodyRenderer
    {
        /// <summary>
        /// Cloud colours for the current sphere, set in Draw and read by DrawClouds. The lit pair
        /// is used when the sun test passes and the dim pair otherwise; front and rear pick the
        /// layer.
        /// </summary>
        private short litFrontCloudColour;
        private short litRearCloudColour;
        private short dimFrontCloudColour;
        private short dimRearCloudColour;

        /// <summary>
        /// Half the body's on-screen depth in rows. DrawBody and DrawFlippers subtract it from the
        /// screen centre to get the top row, so the body is centred vertically on the camera.
        /// </summary>
        private int halfDepth;
        private int quarterWidth;
        /// <summary>
        /// Full cloud map size in cells. DrawClouds uses it for bounds checks in the density test.
        /// </summary>
        private int cloudMapWidth;
        private int cloudMapDepth;
        /// <summary>
        /// Halves and a quarter of the map size, set by hand next to each full size. Per type they
        /// must stay exactly half and a quarter, or the cloud ellipse and the flip offset go off
        /// centre.
        /// </summary>
        private int halfCloudMapWidth;
        private int halfCloudMapDepth;
        private int quarterCloudMapWidth;
        /// <summary>
        /// Extra radius added to cloudSphereSize, so clouds reach a little past the body's edge.
        /// </summary>
        private int cloudHeight;
        /// <summary>
        /// Horizontal and vertical shifts of the cloud layer's screen origin. Only gas giants set a
        /// non-zero value here (64 columns).
        /// </summary>
        private int cloudTrimX;
        private int cloudTrimZ;
        /// <summary>
        /// Base radius of the cloud ellipse. It matches quarterWidth for moons and planets and is
        /// 64 for gas giants.
        /// </summary>
        private int cloudSphereSize;

        /// <summary>
        /// Cloud grid indexed [column, row], shared by reference with the GameState map for the
        /// current body type.
        /// </summary>
        private bool[,] cloudMap;

        /// <summary>
        /// Time in milliseconds of the last gas giant spin step. It starts at 0, so the first frame
        /// always advances the angle.
        /// </summary>
        private long lastGasGiantUpdate;

        /// <summary>
        /// One generator shared by the gas giant sparkles and the energy beam colour flicker, so
        /// these effects change from frame to frame.
        /// </summary>
        private readonly Random random;

        public BodyRenderer()
        {
            random = new Random();
        }

        /// <summary>
        /// Runs once per frame. Background, rear clouds and body must come before particles and the
        /// front clouds, which paint over them, and the ship and UI come last so they stay visible.
        /// </summary>
        public void Draw() // Body renderer.
        {
            System system = GameUtil.GetCurrentSystem();
            Entity entity = GameUtil.GetCurrentEntity();
            bool systemLit;

            // Sets ProgramState.wipeColour from the system's space colour. Unknown values fall
            // through to black with SPACE_BLACK.
            switch (system.spaceColour)
            {
                case Constant.SPACE_BLACK:
                default:                    ProgramState.wipeColour = (byte)Constant.Colour.black;    break;
                case Constant.SPACE_BLUE:   ProgramState.wipeColour = (byte)Constant.Colour.deepBlue; break;
                case Constant.SPACE_GREY:   ProgramState.wipeColour = (byte)Constant.Colour.darkGrey; break;
                case Constant.SPACE_PURPLE: ProgramState.wipeColour = (byte)Constant.Colour.purple;   break;
            }

            // These fields feed DrawBody, DrawClouds and DrawFlippers later in this frame. Rocks
            // and stations set no cloud fields, so those keep the values from the last sphere
            // drawn. DrawClouds only reads them for planets, moons and gas giants.
            switch (entity.type)
            {
                // Rocks and stations set only the body size fields. Their DrawBody path does not
                // use the cloud fields.
                case Constant.ENTITY_ROCKS:
                    halfDepth = 16;
                    quarterWidth = 16;
                    break;

                // Moon cloud map is 160 by 40 with a 3-cell fringe, so the cloud ellipse radius is
                // 32 + 3 = 35 in DrawClouds.
                case Constant.ENTITY_MOON:
                    halfDepth = 16;
                    quarterWidth = 32;
                    cloudSphereSize = quarterWidth;
                    cloudMap = GameState.moonCloudMap;
                    cloudMapWidth = 160;
                    cloudMapDepth = 40;
                    halfCloudMapWidth = 80;
                    halfCloudMapDepth = 20;
                    quarterCloudMapWidth = 40;
                    cloudTrimX = cloudTrimZ = 0;
                    cloudHeight = 3;
                    litFrontCloudColour = (byte)Constant.Colour.bright;
                    litRearCloudColour = (byte)Constant.Colour.grey;
                    dimFrontCloudColour = (byte)Constant.Colour.grey;
                    dimRearCloudColour = (byte)Constant.Colour.darkGrey;
                    break;

                // Planet cloud map is 320 by 80 with a 6-cell fringe, which gives a cloud radius
                // of 64 + 6 = 70.
                case Constant.ENTITY_PLANET:
                    halfDepth = 32;
                    quarterWidth = 64;
                    cloudSphereSize = quarterWidth;
                    cloudMap = GameState.planetCloudMap;
                    cloudMapWidth = 320;
                    cloudMapDepth = 80;
                    halfCloudMapWidth = 160;
                    halfCloudMapDepth = 40;
                    quarterCloudMapWidth = 80;
                    cloudTrimX = cloudTrimZ = 0;
                    cloudHeight = 6;
                    litFrontCloudColour = (byte)Constant.Colour.bright;
                    litRearCloudColour = (byte)Constant.Colour.lightBlue;
                    dimFrontCloudColour = (byte)Constant.Colour.darkGrey;
                    dimRearCloudColour = (byte)Constant.Colour.deepBlue;
                    break;

                // Gas giants have a narrow quarterWidth of 32 but a cloud radius of 64 + 12 = 76,
                // and their cloud layer is moved 64 columns right by cloudTrimX.
                case Constant.ENTITY_GAS_GIANT:
                    halfDepth = 32;
                    quarterWidth = 32;
                    cloudSphereSize = 64;
                    cloudMap = GameState.gasGiantCloudMap;
                    cloudMapWidth = 320;
                    cloudMapDepth = 80;
                    halfCloudMapWidth = 160;
                    halfCloudMapDepth = 40;
                    quarterCloudMapWidth = 80;
                    cloudTrimX = 64;
                    cloudTrimZ = 0;
                    cloudHeight = 12;
                    litFrontCloudColour = (byte)Constant.Colour.deepGreen;
                    litRearCloudColour = (byte)Constant.Colour.yellow;
                    dimFrontCloudColour = (byte)Constant.Colour.darkGreen;
                    dimRearCloudColour = (byte)Constant.Colour.brown;
                    break;

                case Constant.ENTITY_STATION:
                    halfDepth = 8;
                    quarterWidth = 8;
                    break;

                // An unknown entity type only prints the invalid text. The fields keep their
                // values from the previous frame.
                default:
                    Graphics2D.DrawText(ProgramState.language.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }

            // Run camera.
            if (GameState.bodyPosX < GameState.camPosX - 20)
            {
                GameState.camPosX--;
            }
            if (GameState.bodyPosX > GameState.camPosX + 20)
            {
                GameState.camPosX++;
            }
            if (GameState.bodyPosZ < GameState.camPosZ - 10)
            {
                GameState.camPosZ--;
            }
            if (GameState.bodyPosZ > GameState.camPosZ + 10)
            {
                GameState.camPosZ++;
            }

            // Dark, Lintorian and Beeboop systems count as unlit. The flag is passed to every
            // lighting test below, so all tiles and clouds use their dim colours there.
            systemLit = system.type != Constant.SYSTEM_DARK && system.type != Constant.SYSTEM_LINTORIAN && system.type != Constant.SYSTEM_BEEBOOP;            

            SpaceDrawUtil.DrawBackground(system, entity);
            // First cloud pass with front false draws the far side of the cloud shell, mirrored,
            // behind the body.
            DrawClouds(entity, systemLit, false);
            DrawBody(entity, systemLit);
            // The ship's reflection is drawn only when the transient reflection tile is air-water.
            // It is the ship's arrow at the ship's screen position plus the reflection offsets.
            if (GameState.transientReflectionTile == Constant.TILE_AIR_WATER_REFLECTION)
            {
                Graphics2D.DrawShadowCharacter(Graphics2D.GetArrow4(GameState.shipDirection), GameState.bodyPosX - GameState.camPosX + ProgramState.midScreenX + GameState.transientReflectionOffsetX, GameState.bodyPosZ - GameState.camPosZ + ProgramState.midScreenY + GameState.transientReflectionOffsetZ);
            }
            DrawParticles();
            // Second cloud pass draws the near side over the body, the reflection and the
            // particles.
            DrawClouds(entity, systemLit, true);
            DrawFlippers(entity);
            // The ship's screen position is body position minus camera position plus the screen
            // centre. This is the same formula the reflection uses without its offsets.
            DrawEntities(entity, GameState.bodyPosX - GameState.camPosX + ProgramState.midScreenX, GameState.bodyPosZ - GameState.camPosZ + ProgramState.midScreenY);
            if (ProgramState.showUi)
            {
                DrawUi(system, entity);
            }
        }

        /// <summary>
        /// Picks a light direction from the entity angle, then draws the body three ways: a station
        /// of solid tiles, a flat layout for rocks and gas giants, or a wrapping sphere for planets
        /// and moons. The sphere path shows one window of the world's columns chosen by flipSide
        /// and lights each column by its place in a sun window.
        /// </summary>
        private void DrawBody(Entity entity, bool systemLit) // Entity renderer.
        {
            // Editable width and depth are the visible tile grid. totalWidth is the full world
            // width, used in the sphere path to wrap the sun window.
            int width = entity.GetEditableWidth();
            int halfWidth = width / 2;
            int totalWidth = entity.GetWidth();
            int height = entity.GetEditableDepth();
            int lightFrom;
            int drawX;
            int drawY;

            // The light direction comes from 360 minus the angle in 90-degree bands. For example,
            // angle 300 gives 60, so LEFT; angle 200 gives 160, so TOP; angle 100 gives 260, so
            // RIGHT; angle 0 gives 360, so BOTTOM. Angles above 360 make the value negative and
            // also fall into LEFT.
            if (360 - entity.angle < 90)
            {
                lightFrom = Constant.LEFT;
            }
            else if (360 - entity.angle >= 90 && 360 - entity.angle < 180)
            {
                lightFrom = Constant.TOP;
            }
            else if (360 - entity.angle >= 180 && 360 - entity.angle < 270)
            {
                lightFrom = Constant.RIGHT;
            }
            else
            {
                lightFrom = Constant.BOTTOM;
            }

            switch (entity.type)
            {
                // Stations are centred horizontally on halfWidth. Only non-zero ground tiles are
                // drawn, each as plating on its own ground, so empty cells show the background.
                case Constant.ENTITY_STATION:
                    drawX = ProgramState.midScreenX - halfWidth - GameState.camPosX;
                    drawY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                    for (int x = 0; x < entity.GetEditableWidth(); x++)
                    {
                        for (int z = 0; z < entity.GetEditableDepth(); z++)
                        {
                            bool lit;

                            // A cell is lit by its neighbour on the side the light comes from.
                            // RIGHT (the default) and BOTTOM light cells whose neighbour is empty
                            // or off the grid. LEFT and TOP light cells whose neighbour is solid.
                            switch (lightFrom)
                            {
                                default: lit = x == 31 || entity.GetGroundRaw(x + 1, z) == 0; break;
                                case Constant.TOP: lit = x > 0 && entity.GetGroundRaw(x - 1, z) != 0; break;
                                case Constant.LEFT: lit = x != 31 && entity.GetGroundRaw(x + 1, z) != 0; break;
                                case Constant.BOTTOM: lit = x == 0 || entity.GetGroundRaw(x - 1, z) == 0; break;
                            }

                            byte tile = entity.GetGroundRaw(x, z);

                            if (tile > 0)
                            {
                                TileDrawUtil.DrawAirOnGround(entity, tile, Constant.TILE_PLATING, drawX, drawY, x, z, x, systemLit && lit, (byte)Constant.Colour.darkGrey);
                            }
                        }
                    }
                    break;

                // Rocks and gas giants share a flat layout centred on halfWidth. The gas giant is
                // first drawn as a sphere image behind the tile grid.
                case Constant.ENTITY_ROCKS:
                case Constant.ENTITY_GAS_GIANT:
                    drawX = ProgramState.midScreenX - halfWidth - GameState.camPosX;
                    drawY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                    if (entity.type == Constant.ENTITY_GAS_GIANT)
                    {
                        // The fractional argument steps with the system number's last digit. For
                        // example, inSystem 23 gives 0.1 * 3 = 0.3, so systems 3, 13 and 23 pass
                        // the same value.
                        SpaceDrawUtil.DrawGasGiant(2, 6, drawX + halfWidth, drawY + halfDepth, 128, 0.1f * (GameState.inSystem % 10), GameState.gasGiantAngle);
                        long time = ProgramUtil.GetMillis();
                        // Advances the shared gas giant angle by at most one step per 200 ms,
                        // whatever the frame rate. The time is saved only when a step is taken.
                        if (time >= lastGasGiantUpdate + 200)
                        {
                            GameState.gasGiantAngle = ProgramUtil.WrapValue(GameState.gasGiantAngle + 1);
                            lastGasGiantUpdate = time;
                        }
                    }

                    for (int x = 0; x < width; x++)
                    {
                        for (int z = 0; z < height; z++)
                        {
                            bool lit;

                            // The same neighbour lighting rule as the station, but the right edge
                            // is width - 1, so any grid width is handled.
                            switch (lightFrom)
                            {
                                default: lit = x == width - 1 || entity.GetGroundRaw(x + 1, z) == 0; break;
                                case Constant.TOP: lit = x > 0 && entity.GetGroundRaw(x - 1, z) != 0; break;
                                case Constant.LEFT: lit = x != width - 1 && entity.GetGroundRaw(x + 1, z) != 0; break;
                                case Constant.BOTTOM: lit = x == 0 || entity.GetGroundRaw(x - 1, z) == 0; break;
                            }

                            byte tile = entity.GetGroundRaw(x, z);

                            // Air and ground are drawn together per cell. Lighting needs both the
                            // system flag and the neighbour test.
                            TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(x, z), tile, drawX, drawY, x, z, x, systemLit && lit, (byte)Constant.Colour.darkGrey);

                            if (entity.type == Constant.ENTITY_GAS_GIANT)
                            {
                                // The sparkle reads the cloud map half opposite to the one
                                // flipSide selects, as the sphere path does. x + halfCloudMapWidth
                                // must stay below cloudMapWidth, so for a 320-wide map the body
                                // can be at most 160 columns wide.
                                int modifiedX = x + (GameState.flipSide ? 0 : halfCloudMapWidth);
                                float scaleX = 1.0f;
                                float scaleZ = 1.0f;
                                // About one in every thousand clouded cells that are not plain
                                // ground gets a bright diagonal line each frame, from the tile to
                                // the matching cell of the cloud layer. The endpoint uses the same
                                // origin formula as DrawClouds.
                                if (cloudMap[(int)(modifiedX * scaleX), (int)(z * scaleZ)] && random.Next(1000) == 0 && tile != Constant.TILE_GROUND_PLAIN)
                                {
                                    Graphics2D.DrawDiagonalLine((byte)Constant.Colour.bright, drawX + x, drawY + z, x + ProgramState.midScreenX - quarterCloudMapWidth - GameState.camPosX - cloudSphereSize + cloudTrimX, z + ProgramState.midScreenY - halfCloudMapDepth - GameState.camPosZ + cloudTrimZ);
                                }

                            }
                        }
                    }

                    // Super structure tiles are drawn in a second pass so they sit over the whole
                    // ground grid.
                    DrawExtraFlatLayer(entity, width, height, drawX, drawY, (short)Constant.Colour.darkGrey);

                    break;

                case Constant.ENTITY_PLANET:
                case Constant.ENTITY_MOON:
                    // Planets and moons start a full width left of centre, not half, so the
                    // horizontal centre of the view is at column width. DrawFlippers uses the same
                    // origin.
                    drawX = ProgramState.midScreenX - width - GameState.camPosX;
                    drawY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;
                    int sunMin, sunMax;

                    // The sun window is 180 degrees wide, mapped onto world columns. For example,
                    // angle 0 with totalWidth 320 gives sunMin = 270/360 * 320 = 240 and sunMax =
                    // 450/360 * 320 = 400.
                    sunMin = (int)(((360 - entity.angle - 90) / 360f) * totalWidth);
                    sunMax = (int)(((360 - entity.angle + 90) / 360f) * totalWidth);

                    short groundColour;
                    float scx, scz;

                    // Moons always use dark grey ground. Planets take their soil colour from the
                    // subtype and get an atmosphere ring drawn before the tiles.
                    groundColour = (short)Constant.Colour.darkGrey;
                    if (entity.type == Constant.ENTITY_PLANET)
                    {
                        groundColour = GameUtil.GetSoilColour(entity.subType);
                        SpaceDrawUtil.DrawAtmosphere((short)Constant.Colour.blue, drawX + 64, drawY + 32, 62, 68);
                        scx = 1.0f;
                        scz = 1.0f;
                    }
                    else
                    {
                        scx = 1.0f;
                        scz = 1.0f;
                    }

                    for (int x = 0; x < width; x++) // Main body tiles.
                    {
                        // With flipSide set, the second half of the world's columns is shown. cloudX
                        // takes the opposite half of the cloud map. The cloud test in the lit flag
                        // then darkens ground lying under the front clouds.
                        int worldX = x + (GameState.flipSide ? width : 0);
                        int cloudX = x + (GameState.flipSide ? 0 : halfCloudMapWidth);

                        for (int z = 0; z < height; z++)
                        {
                            // Lit when worldX is inside the sun window, or inside the part that
                            // wraps past either end of the world. With sunMin 240, sunMax 400 and
                            // totalWidth 320, the wrap term sunMax - totalWidth = 80 lights
                            // columns 0 to 79 as well as 241 to 319.
                            bool lit = worldX > sunMin && worldX < sunMax || (worldX > totalWidth + sunMin || worldX < sunMax - totalWidth);
                            // The three conditions are combined with non-short-circuit &, so the
                            // cloud map is always read. cloudX * scx and z must stay inside the cloud
                            // map.
                            TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(worldX, z), entity.GetGroundRaw(worldX, z), drawX, drawY, x, z, worldX, systemLit & lit & !cloudMap[(int)(cloudX * scx), (int)(z * scz)], groundColour);
                        }
                    }

                    // The second pass draws walls and super structure tiles over the ground with
                    // the same window and lighting inputs.
                    DrawExtraSphereLayer(entity, width, height, lightFrom, drawX, drawY, sunMin, sunMax, totalWidth, groundColour);
                    break;

                default:
                    Graphics2D.DrawText(ProgramState.language.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }
        }

        /// <summary>
        /// Draws only the special air tiles of a flat body, as a layer over the tiles already
        /// drawn. While energyFunnelFired is above zero, it also draws a horizontal beam from the
        /// fired position once for each such tile.
        /// </summary>
        private void DrawExtraFlatLayer(Entity entity, int editableWidth, int height, int drawX, int drawY, short groundColour)
        {
            for (int x = 0; x < editableWidth; x++)
            {
                for (int z = 0; z < height; z++)
                {
                    byte tile = entity.GetAirRaw(x, z);

                    // Only super structure tiles pass this test. The inactive, blue orb and
                    // structure part tiles are also excluded by name.
                    if (tile != Constant.TILE_AIR_INACTIVE && tile != Constant.TILE_BLUE_ORB && tile != Constant.TILE_STRUCTURE_PART && tile >= Constant.TILE_VERSE_PORTAL && tile <= Constant.TILE_CHARGED_ENERGY_FUNNEL) // Air tile.
                    {
                        TileDrawUtil.DrawSpecialAirTile(tile, drawX + x, drawY + z, groundColour, false);
                        if (GameState.energyFunnelFired > 0)
                        {
                            int startX = GameState.energyFunnelFiredPosX - GameState.camPosX + ProgramState.midScreenX;
                            int startZ = GameState.energyFunnelFiredPosY - GameState.camPosZ + ProgramState.midScreenY;
                            // Each beam draw picks one of two colours at random. Above 8, the pair
                            // is blue or bright; from 8 down to 1, it is deep blue or dark grey.
                            // The beam runs from the fired position to startX -
                            // energyFunnelDrawToX on the same row, so a positive value draws it to
                            // the left.
                            Graphics2D.DrawThickLine(random.Next(0, 2) == 0 ? (GameState.energyFunnelFired > 8 ? (short)Constant.Colour.blue : (short)Constant.Colour.deepBlue) : (GameState.energyFunnelFired > 8 ? (short)Constant.Colour.bright : (short)Constant.Colour.darkGrey),startX, startZ, startX - GameState.energyFunnelDrawToX, startZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The overlay pass for spheres. It reads the air layer at the same flipSide-shifted column
        /// as the ground pass, shades walls by light side, sun window and flipSide, and draws super
        /// structure tiles and the funnel beam as in the flat layer.
        /// </summary>
        private void DrawExtraSphereLayer(Entity entity, int editableWidth, int height, int lightFrom, int drawX, int drawY, int sunMin, int sunMax, int totalWidth, short groundColour)
        {
            for (int x = 0; x < editableWidth; x++)
            {
                int modifiedX = x + (GameState.flipSide ? editableWidth : 0);
                for (int z = 0; z < height; z++)
                {
                    // The same wrapped sun window test as the ground pass in DrawBody, so walls
                    // and ground change light at the same column.
                    bool lit = modifiedX > sunMin && modifiedX < sunMax || (modifiedX > totalWidth + sunMin || modifiedX < sunMax - totalWidth);
                    byte tile = entity.GetAirRaw(modifiedX, z);

                    if (tile != Constant.TILE_AIR_INACTIVE && tile != Constant.TILE_BLUE_ORB && tile != Constant.TILE_STRUCTURE_PART)
                    {
                        if (tile == Constant.TILE_WALL)
                        {
                            bool forwardConnected;

                            // forwardConnected follows the station lighting pattern, using wall
                            // versus non-wall neighbours. For example, with light from the LEFT, a
                            // wall is lit only if the next column to its right is also a wall.
                            switch (lightFrom)
                            {
                                default: forwardConnected = modifiedX == editableWidth - 1 || entity.GetAirRaw(modifiedX + 1, z) != Constant.TILE_WALL; break;
                                case Constant.TOP: forwardConnected = modifiedX > 0 && entity.GetAirRaw(modifiedX - 1, z) == Constant.TILE_WALL; break;
                                case Constant.LEFT: forwardConnected = modifiedX != editableWidth - 1 && entity.GetAirRaw(modifiedX + 1, z) == Constant.TILE_WALL; break;
                                case Constant.BOTTOM: forwardConnected = modifiedX == 0 || entity.GetAirRaw(modifiedX - 1, z) != Constant.TILE_WALL; break;
                            }

                            // Flipping to the far side reverses left and right on screen, so the
                            // neighbour result is inverted.
                            if (GameState.flipSide)
                            {
                                forwardConnected = !forwardConnected;
                            }

                            TileDrawUtil.DrawNormalGroundTile(tile, drawX + x, drawY + z, x, z, groundColour, lit && forwardConnected);
                        }
                        else if (tile >= Constant.TILE_VERSE_PORTAL && tile <= Constant.TILE_CHARGED_ENERGY_FUNNEL)
                        {
                            TileDrawUtil.DrawSpecialAirTile(tile, drawX + x, drawY + z, groundColour, false);
                            if (GameState.energyFunnelFired > 0)
                            {
                                int startX = GameState.energyFunnelFiredPosX - GameState.camPosX + ProgramState.midScreenX;
                                int startZ = GameState.energyFunnelFiredPosY - GameState.camPosZ + ProgramState.midScreenY;
                                Graphics2D.DrawThickLine(random.Next(0, 2) == 0 ? (GameState.energyFunnelFired > 8 ? (short)Constant.Colour.blue : (short)Constant.Colour.deepBlue) : (GameState.energyFunnelFired > 8 ? (short)Constant.Colour.bright : (short)Constant.Colour.darkGrey), startX, startZ, startX - GameState.energyFunnelDrawToX, startZ);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each live ship particle relative to the camera. Null entries and particles with no
        /// ticks left are skipped.
        /// </summary>
        private void DrawParticles()
        {
            foreach (ShipParticle particle in GameState.shipParticles)
            {
                if (particle != null && particle.ticks > 0)
                {
                    // Centre particles are solid squares that switch to lowColour for their last
                    // three ticks (3, 2 and 1). All others are asterisks in their normal colour.
                    if (particle.dir == Constant.CENTRE)
                    {
                        Graphics2D.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '\u25a0', ProgramState.midScreenX + particle.x - GameState.camPosX, ProgramState.midScreenY + particle.y - GameState.camPosZ);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter(particle.colour, '*', ProgramState.midScreenX + particle.x - GameState.camPosX, ProgramState.midScreenY + particle.y - GameState.camPosZ);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one hemisphere of the cloud shell as an ellipse cut from the cloud map. front
        /// selects the near half, drawn left to right, or the far half, drawn mirrored. Cells with
        /// all four neighbours clouded are drawn as denser characters, and each cell gets lit or
        /// dim colours from a sun window shifted from the body's.
        /// </summary>
        private void DrawClouds(Entity entity, bool systemLit, bool front)
        {
            if (entity.type == Constant.ENTITY_PLANET || entity.type == Constant.ENTITY_MOON || entity.type == Constant.ENTITY_GAS_GIANT)
            {
                int totalWidth = entity.GetWidth();
                // The layer's left edge is quarterCloudMapWidth + cloudSphereSize left of centre,
                // then moved by the trims. For a planet, that is 80 + 64 = 144 columns left of the
                // camera-adjusted centre.
                int drawX = ProgramState.midScreenX - quarterCloudMapWidth - GameState.camPosX - cloudSphereSize + cloudTrimX;
                int drawZ = ProgramState.midScreenY - halfCloudMapDepth - GameState.camPosZ + cloudTrimZ;
                // Cloud sun bounds are the body's bounds moved 20 and 40 columns right, so the
                // cloud light edge does not line up with the ground's.
                int sunMin = (int)(((360 - entity.angle - 90) / 360f) * totalWidth) + 20;
                int sunMax = (int)(((360 - entity.angle + 90) / 360f) * totalWidth) + 40;

                // Squared radius for the ellipse test. For a planet it is (64 + 6)^2 = 4900, so
                // cells with xOffset^2 + depthOffset^2 under 4900 are drawn.
                int fullSphereSize = (cloudSphereSize + cloudHeight) * (cloudSphereSize + cloudHeight);

                for (int x = 0; x < halfCloudMapWidth; x++)
                {
                    // The half used is the opposite one whenever flipSide and front differ. So the
                    // rear pass shows the half the front pass does not, and pressing flip swaps
                    // them.
                    int cloudX = x + ((GameState.flipSide != front) ? halfCloudMapWidth : 0);
                    // Horizontal distance from the layer's centre column. For a planet, x 0 to 159
                    // gives 80 down to -79.
                    int xOffset = (quarterCloudMapWidth - x);
                    int xOffsetSq = xOffset * xOffset;
                    for (int z = 0; z < cloudMapDepth; z++)
                    {
                        bool dense = false;

                        // Rows are doubled so the ellipse is twice as wide as tall in cells. For a
                        // planet it reaches 35 rows above and below row 40, since 70 / 2 = 35.
                        int depthOffset = (halfCloudMapDepth - z) * 2;
                        int depthOffsetSq = depthOffset * depthOffset;

                        if (xOffsetSq + depthOffsetSq < fullSphereSize && cloudMap[cloudX, z])
                        {
                            // The bounds checks exclude border cells, so the four neighbour reads
                            // stay inside the map. Border cells are never dense.
                            if (cloudX > 0 && cloudX < cloudMapWidth - 1 && z > 0 && z < cloudMapDepth - 1 && cloudMap[cloudX - 1, z] && cloudMap[cloudX + 1, z] && cloudMap[cloudX, z - 1] && cloudMap[cloudX, z + 1])
                            {
                                dense = true;
                            }

                            // The lit colour applies when systemLit and cloudX is outside the
                            // shifted window (sunMin, sunMax) while inside [sunMax - totalWidth,
                            // totalWidth + sunMin]. Front cells use a full block when dense and a
                            // dark shade otherwise; rear cells drop one shade step. Rear columns
                            // are mirrored from the right edge with drawX + halfCloudMapWidth - x.
                            Graphics2D.DrawCharacter(systemLit && ((cloudX <= sunMin || cloudX >= sunMax) && (cloudX <= totalWidth + sunMin && cloudX >= sunMax - totalWidth)) ? (front ? litFrontCloudColour : litRearCloudColour) : (front ? dimFrontCloudColour : dimRearCloudColour), front ? (dense ? '\u2588' : '\u2593') : (dense ? '\u2593' : '\u2592'), front ? drawX + x : drawX + halfCloudMapWidth - x, drawZ + z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the two flip arrows for planets and moons, two columns outside the body's left and
        /// right edges on its middle row. Their colours swap with ProgramState.flash.
        /// </summary>
        private void DrawFlippers(Entity entity)
        {
            if (entity.type == Constant.ENTITY_PLANET || entity.type == Constant.ENTITY_MOON)
            {
                int drawX = ProgramState.midScreenX - entity.GetEditableWidth() - GameState.camPosX;
                int drawY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                Graphics2D.DrawCharacter(ProgramState.flash ? (byte)Constant.Colour.deepRed : (byte)Constant.Colour.deepBlue, ProgramState.flash ? (byte)Constant.Colour.deepBlue : (byte)Constant.Colour.deepRed, '\u25c4', drawX - 2, drawY + halfDepth);
                Graphics2D.DrawCharacter(ProgramState.flash ? (byte)Constant.Colour.deepRed : (byte)Constant.Colour.deepBlue, ProgramState.flash ? (byte)Constant.Colour.deepBlue : (byte)Constant.Colour.deepRed, '\u25ba', drawX + entity.GetEditableWidth() + 2, drawY + halfDepth);
            }
        }

        /// <summary>
        /// Draws the ship or build preview at its screen position, screen-edge crosshair markers on
        /// the ship's row and column when the UI is shown, and the catchment highlight last, so it
        /// sits over everything else.
        /// </summary>
        private void DrawEntities(Entity entity, int drawX, int drawY)
        {
            // With the build menu open, the flash makes the cell alternate between the ship and
            // the chosen build tile.
            if (GameState.buildMenuOpen)
            {
                if (ProgramState.flash)
                {
                    DrawShip(drawX, drawY);
                }
                else
                {

                    TileDrawUtil.DrawNormalAirTile(Constant.BUILD_MENU[GameState.buildChoice].tile, drawX, drawY, 0, 0, true);
                }
            }
            else
            {
                bool passable = TileUtil.TileIsPassable(GameState.transientAirTile);
                // Over passable air the ship is always drawn. Over impassable air it blinks with
                // the flash.
                if (passable || (!passable && ProgramState.flash))
                {
                    DrawShip(drawX, drawY);
                }
            }

            if (ProgramState.showUi)
            {
                // The flash swaps between bright markers on the current background and bright
                // markers on a black background, so the edge ticks pulse without moving.
                if (ProgramState.flash)
                {
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, '\u251c', 0, drawY); // 0,drawY
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, '\u2524', ProgramState.screenWidth - 1, drawY); // screenWidth-1,drawY
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, '\u252c', drawX, 0); // drawX,0
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, '\u2534', drawX, ProgramState.screenHeight - 1); // drawX,screenHeight-1
                }
                else
                {
                    Graphics2D.DrawCharacter((byte)Constant.Colour.black, (byte)Constant.Colour.bright, '\u251c', 0, drawY);
                    Graphics2D.DrawCharacter((byte)Constant.Colour.black, (byte)Constant.Colour.bright, '\u2524', ProgramState.screenWidth - 1, drawY);
                    Graphics2D.DrawCharacter((byte)Constant.Colour.black, (byte)Constant.Colour.bright, '\u252c', drawX, 0);
                    Graphics2D.DrawCharacter((byte)Constant.Colour.black, (byte)Constant.Colour.bright, '\u2534', drawX, ProgramState.screenHeight - 1);
                }
            }

            DrawCatchmentArea(GameState.transientAirTile, drawX, drawY);
        }

        /// <summary>
        /// The arrow always points in the ship's direction. While mining, its background flashes
        /// red and grey. Otherwise it has a blue background only with shields on, and that
        /// background flashes between blue and deep blue.
        /// </summary>
        private void DrawShip(int drawX, int drawY)
        {
            if (GameState.mineTick == 0)
            {
                if (GameState.shields)
                {
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, ProgramState.flash ? (byte)Constant.Colour.deepBlue : (byte)Constant.Colour.blue, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
                }
                else
                {
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
                }
            }
            else
            {
                Graphics2D.DrawCharacter((byte)Constant.Colour.bright, ProgramState.flash ? (byte)Constant.Colour.deepRed : (byte)Constant.Colour.darkGrey, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
            }
        }

        /// <summary>
        /// Tints cell backgrounds around the ship by air tile id, in a colour that flashes between
        /// purple and deep blue. Ids not listed draw nothing.
        /// </summary>
        private void DrawCatchmentArea(byte tile, int drawX, int drawY)
        {
            short backgroundColour = ProgramState.flash ? (byte)Constant.Colour.purple : (byte)Constant.Colour.deepBlue;
            switch (tile)
            {
                // Tile 111 tints only the four orthogonal neighbours. The ship's own cell keeps
                // its colour.
                case 111:
                    Graphics2D.SetBackgroundRaw(backgroundColour, drawX + 1, drawY);
                    Graphics2D.SetBackgroundRaw(backgroundColour, drawX - 1, drawY);
                    Graphics2D.SetBackgroundRaw(backgroundColour, drawX, drawY + 1);
                    Graphics2D.SetBackgroundRaw(backgroundColour, drawX, drawY - 1);
                    break;

                // These ids tint a 5 by 5 square centred on the ship, two cells in every
                // direction.
                case 106:
                case 107:
                case 108:
                case 113:
                    for (int x = drawX - 2; x <= drawX + 2; x++)
                    {
                        for (int z = drawY - 2; z <= drawY + 2; z++)
                        {
                            Graphics2D.SetBackgroundRaw(backgroundColour, x, z);
                        }
                    }
                    break;

                // These ids tint a 3 by 3 square centred on the ship.
                case 112:
                case 124:
                    for (int x = drawX - 1; x <= drawX + 1; x++)
                    {
                        for (int z = drawY - 1; z <= drawY + 1; z++)
                        {
                            Graphics2D.SetBackgroundRaw(backgroundColour, x, z);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws the body's flag and name on the top row, then one interface chosen by
        /// GameState.userInterface, then the tile info box if one is requested.
        /// </summary>
        private void DrawUi(System system, Entity entity)
        {
            // Flag and name.
            if (entity.flag > 0)
            {
                // The flag diamond takes column 0, so the name starts at column 1 when a flag is
                // shown.
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '\u2666', 0, 0);
            }
            Graphics2D.DrawText(entity.name, entity.flag > 0 ? 1 : 0, 0);

            // UI_NONE and any unknown value both show the general interface.
            switch (GameState.userInterface)
            {
                case Constant.UI_NONE:
                default:
                    DrawGeneralInterface(entity);
                    break;

                case Constant.UI_TERRAFORMER:
                    // Both panels use halfMidScreenY as the left and top margins and the same
                    // value as the right margin.
                    DrawTerraformerInterface(entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                    break;

                case Constant.UI_ENERGY_FUNNEL:
                    DrawEnergyFunnelInterface(system, entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                    break;
            }

            // Tile info box.
            if (GameState.showInfoForTile > -1)
            {
                Graphics2D.DrawMultilineButton(ProgramState.language.GetTileInfo((byte)GameState.showInfoForTile), ProgramState.actionInterfaceColour, 20, ProgramState.screenHeight - 20, 2);
                Graphics2D.DrawText(ProgramState.language.GetTileName((byte)GameState.showInfoForTile), 22, ProgramState.screenHeight - 20);
            }
        }

        /// <summary>
        /// Draws the bottom-left key panel: build and beam-up prompts, action keys that depend on
        /// the tiles under the ship and on ActionUtil checks, and the air and ground previews.
        /// </summary>
        private void DrawGeneralInterface(Entity entity)
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 13, 17, ProgramState.screenHeight);

            if (entity.type == Constant.ENTITY_PLANET || entity.type == Constant.ENTITY_MOON || entity.type == Constant.ENTITY_ROCKS || entity.type == Constant.ENTITY_GAS_GIANT)
            {
                // Building and beam-up are offered only away from system 0 with entity 0, and
                // outside the Lintorian, Beeboop and Grog systems. The same test guards the action
                // keys below.
                if ((GameState.inSystem != 0 || GameState.inEntity != 0) && GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem)
                {
                    if (GameState.buildMenuOpen)
                    {
                        DrawBuildMenu();
                        DrawBuildOverview();
                        Graphics2D.DrawText(ProgramState.language.GetText("buildPrompt"), 1, ProgramState.screenHeight - 8);
                    }
                    else
                    {
                        // The button's right edge is two columns from the screen edge, whatever
                        // the label's length in the current language.
                        Graphics2D.DrawButton(ProgramState.language.GetText("buildMenu"), ProgramState.neutralInterfaceColour, ProgramState.screenWidth - ProgramState.language.GetText("buildMenu").Length - 2, 3, 0, 'u');
                        if (ActionUtil.CanPerform(Constant.ACTION_BEAM_UP))
                        {
                            Graphics2D.DrawText(ProgramState.language.GetText("beamUp"), 1, ProgramState.screenHeight - 8);
                        }
                    }
                }
            }

            // Only the terraformer and energy funnels open an interface, so the i key is relabelled there.
            if (GameState.transientAirTile == Constant.TILE_TERRAFORMER || GameState.transientAirTile == Constant.TILE_ENERGY_FUNNEL || GameState.transientAirTile == Constant.TILE_CHARGED_ENERGY_FUNNEL)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("interface"), 1, ProgramState.screenHeight - 10, 'i');
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("info"), 1, ProgramState.screenHeight - 10, 'i');
            }
            if (entity.type == Constant.ENTITY_PLANET || entity.type == Constant.ENTITY_MOON)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("flip"), 1, ProgramState.screenHeight - 9, 'f');
            }

            // Deconstruct, collect, toggle and mine share rows with the dock and refuel prompts.
            // Where more than one applies on a row, the later text is drawn over the earlier.
            if ((GameState.inSystem != 0 || GameState.inEntity != 0) && GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem)
            {
                if (ActionUtil.CanPerform(Constant.ACTION_REMOVE))
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("deconstruct"), 1, ProgramState.screenHeight - 7, 't');
                }

                if (GameState.transientGroundTile == Constant.TILE_YARD && ActionUtil.CanPerform(Constant.ACTION_BEAM_UP))
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("collect"), 1, ProgramState.screenHeight - 6, 'l');
                }

                if (TileUtil.TileCanBeToggled(GameState.transientAirTile))
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("toggle"), 1, ProgramState.screenHeight - 6, 'g');
                }

                if (GameState.mineTick == 0)
                {
                    if (TileUtil.TileIsMinableOrExtractable(GameState.transientGroundTile) && ActionUtil.CanPerform(Constant.ACTION_MINE_EXTRACT))
                    {
                        Graphics2D.DrawText(ProgramState.language.GetText("mine"), 1, ProgramState.screenHeight - 5, 'n');
                    }
                }
                else
                {
                    // The dot count cycles with mineTick modulo 4, and the first pass adds no dot.
                    // mineTick 1 gives 2 dots, 2 gives 1, 3 gives none and 4 gives 3.
                    string dotString = "";
                    for (int x = 0; x < 4 - (GameState.mineTick % 4); x++)
                    {
                        if (x > 0)
                        {
                            dotString += '.';
                        }
                    }
                    Graphics2D.DrawText(ProgramState.language.GetText("mining") + dotString, 1, ProgramState.screenHeight - 5);
                }
            }

            if (GameState.transientGroundTile == Constant.TILE_GROUND_DOCK)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("dock"), 1, ProgramState.screenHeight - 5, 'k');
            }

            if (GameState.transientGroundTile == Constant.TILE_FUEL_PUMP || GameState.transientAirTile == Constant.TILE_FUEL_PUMP)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("refuel"), 1, ProgramState.screenHeight - 5);
            }

            // The zoom-out key is hidden while mining. The quit key is always shown.
            if (GameState.mineTick == 0)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("zoomOut"), 1, ProgramState.screenHeight - 4, 'o');
            }
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');

            DrawAirPreview(18, ProgramState.screenHeight - 6);
            // The ground preview uses the same ground colour rules as DrawBody: soil colour for
            // planets and dark grey otherwise.
            if (entity.type == Constant.ENTITY_PLANET)
            {
                DrawGroundPreview(18, ProgramState.screenHeight - 3, GameUtil.GetSoilColour(entity.subType));
            }
            else
            {
                DrawGroundPreview(18, ProgramState.screenHeight - 3, (short)Constant.Colour.darkGrey);
            }
        }

        /// <summary>
        /// Shows the air tile under the ship, plus its status name when the status is non-zero,
        /// with the tile drawn after the text.
        /// </summary>
        private void DrawAirPreview(int x, int y)
        {
            string tileNameAbove = ProgramState.language.GetTileName(GameState.transientAirTile);
            if (GameState.transientAirStatus > 0)
            {
                tileNameAbove += ' ' + ProgramState.language.GetTileStatusName(GameState.transientAirStatus);
            }

            string tileTextAbove = ProgramState.language.GetText("aboveGround", tileNameAbove);
            Graphics2D.DrawButton(tileTextAbove + "  ", ProgramState.actionInterfaceColour, x, y);
            // The tile sits two columns past the end of the label and one row down, so it moves
            // with the translated text's length.
            TileDrawUtil.DrawNormalAirTile(GameState.transientAirTile, x + tileTextAbove.Length + 2, y + 1, 0, 0, false);
        }

        /// <summary>
        /// Shows the ground tile under the ship in the given ground colour, laid out like the air
        /// preview.
        /// </summary>
        private void DrawGroundPreview(int x, int y, short groundColour)
        {
            string tileTextGround = ProgramState.language.GetText("onGround", ProgramState.language.GetTileName(GameState.transientGroundTile));
            Graphics2D.DrawButton(tileTextGround + "  ", ProgramState.actionInterfaceColour, x, y);
            TileDrawUtil.DrawNormalGroundTile(GameState.transientGroundTile, x + tileTextGround.Length + 2, y + 1, 0, 0, groundColour, false);
        }

        /// <summary>
        /// Draws a 21-row terraformer panel. Planets get four soil swatches with an arrow under the
        /// current subtype; other bodies get a no-soil note. Tree, grass and leave keys follow.
        /// </summary>
        private void DrawTerraformerInterface(Entity entity, int boxStartX, int boxStartY, int boxEndX)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);
            Graphics2D.DrawText(ProgramState.language.GetText("terraformer"), boxStartX + 2, boxStartY + 1);
            Graphics2D.DrawText(ProgramState.language.GetText("soilColour"), boxStartX + 3, boxStartY + 3);
            if (entity.type == Constant.ENTITY_PLANET)
            {
                Graphics2D.DrawCharacter((short)Constant.Colour.deepRed, '█', boxStartX + 4, boxStartY + 4);
                Graphics2D.DrawCharacter((short)Constant.Colour.brown, '█', boxStartX + 6, boxStartY + 4);
                Graphics2D.DrawCharacter((short)Constant.Colour.purple, '█', boxStartX + 8, boxStartY + 4);
                Graphics2D.DrawCharacter((short)Constant.Colour.darkGrey, '█', boxStartX + 10, boxStartY + 4);
                // Swatches are two columns apart from column 4, so subType n puts the arrow at 4 +
                // 2n. For example, subtype 2 points at column 8, the third swatch.
                Graphics2D.DrawCharacter((short)Constant.Colour.deepRed, '↑', boxStartX + 4 + (entity.subType * 2), boxStartY + 5);
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("noSoil"), boxStartX + 4, boxStartY + 4);
            }
            Graphics2D.DrawText(ProgramState.language.GetText("generateTree"), boxStartX + 3, boxStartY + 6, 't');
            Graphics2D.DrawText(ProgramState.language.GetText("generateGrass"), boxStartX + 3, boxStartY + 8, 'g');
            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), boxEndX - 3, boxStartY + 18, 'l');
        }

        /// <summary>
        /// Draws the energy funnel panel. An uncharged funnel shows online or offline status. A
        /// charged funnel shows its target system and a zoomed-in or zoomed-out view in a black
        /// box. A low-science warning and the leave key are drawn in both cases.
        /// </summary>
        private void DrawEnergyFunnelInterface(System system, Entity entity, int boxStartX, int boxStartY, int boxEndX)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);
            Graphics2D.DrawText(ProgramState.language.GetText("energyFunnel"), boxStartX + 2, boxStartY + 1);
            // The black display box spans from 30 to 2 columns left of the panel's right edge,
            // rows 1 to 14. Its centre, at boxEndX - 16 and row 7, is where the target views are
            // drawn.
            Graphics2D.DrawRoundedBox((byte)Constant.Colour.black, boxEndX - 30, boxStartY + 1, boxEndX - 2, boxStartY + 14);
            // An uncharged funnel can show the fire prompts only when the system has a sun.
            if (GameState.transientAirTile == Constant.TILE_ENERGY_FUNNEL)
            {
                if (GameUtil.SystemHasSun(system))
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelOnline"), boxStartX + 3, boxStartY + 3);
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelFunnel1"), boxStartX + 3, boxStartY + 5, 'f');
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelFunnel2"), boxStartX + 3, boxStartY + 6, 'f');
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelNotCharged"), boxStartX + 3, boxStartY + 7);
                }
                else
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelOffline"), boxStartX + 3, boxStartY + 3);
                }
            }
            if (GameState.transientAirTile == Constant.TILE_CHARGED_ENERGY_FUNNEL)
            {
                // A charged funnel shows its target. energyFunnelAimSystem must be a valid
                // index into GameState.systems.
                System aimedSystem = GameState.systems[GameState.energyFunnelAimSystem];
                Entity aimedEntity;
                // An empty entity list gives a null aimed entity. Otherwise energyFunnelAimEntity
                // must be a valid index into that list.
                if (aimedSystem.entities.Length != 0)
                {
                    aimedEntity = aimedSystem.entities[GameState.energyFunnelAimEntity];
                }
                else
                {
                    aimedEntity = null;
                }
                Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelCharged"), boxStartX + 3, boxStartY + 5);
                Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelAimedAt"), boxStartX + 3, boxStartY + 7);
                Graphics2D.DrawText(aimedSystem.name, boxStartX + 4, boxStartY + 8);

                int boxDisplayCentreX = boxEndX - 16;
                int boxDisplayCentreY = boxStartY + 7;
                if (GameState.energyFunnelZoomedIn)
                {
                    DrawEnergyFunnelZoomedInInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, boxDisplayCentreX, boxDisplayCentreY, boxEndX);
                }
                else
                {
                    DrawEnergyFunnelZoomedOutInterface(aimedSystem, boxStartY, boxDisplayCentreX, boxDisplayCentreY, boxEndX);
                }
            }

            // Below 100 science rating, a flashing warning is centred between the panel edges. For
            // example, edges 10 and 70 with a 20-character text start it at column 40 - 10 = 30.
            if (entity.ratingScience < 100)
            {
                string text = ProgramState.language.GetText("energyFunnelLowScience");
                Graphics2D.DrawColouredText(text, ProgramState.flash ? (byte)Constant.Colour.deepRed : (byte)Constant.Colour.bright, ((boxStartX + boxEndX) / 2) - (text.Length / 2), boxStartY + 16);
            }

            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), boxEndX - 3, boxStartY + 18, 'l');
        }

        /// <summary>
        /// Shows the zoomed-in target view. Without an aimed entity it shows a message: destroyed
        /// when the system has entities but the chosen slot is null, no-entity when the list is
        /// empty. With an entity, the aimed view is drawn.
        /// </summary>
        private void DrawEnergyFunnelZoomedInInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX)
        {
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelAimSystem"), boxEndX - 3, boxStartY + 15);
            // The key letter follows energyFunnelZoomedIn, so this view, shown only when zoomed
            // in, labels the key 'o'.
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelZoomOut"), boxEndX - 3, boxStartY + 16, GameState.energyFunnelZoomedIn ? 'o' : 'i');
            if (aimedEntity == null)
            {
                if (aimedSystem.entities.Length != 0)
                {
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("energyFunnelEntityDestroyed"), boxDisplayCentreX, boxDisplayCentreY);
                }
                else
                {
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("energyFunnelNoEntity"), boxDisplayCentreX, boxDisplayCentreY);
                }
            }
            else
            {
                DrawAimedEnergyFunnelInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, boxDisplayCentreX, boxDisplayCentreY);
            }
        }

        /// <summary>
        /// Draws the aimed entity's name, the fire and disclaimer text, and a small picture of the
        /// target by type. Lit systems get shaded spheres and unlit ones get flat circles, using
        /// the same unlit-system rule as Draw.
        /// </summary>
        private void DrawAimedEnergyFunnelInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY)
        {
            bool systemLit = aimedSystem.type != Constant.SYSTEM_DARK && aimedSystem.type != Constant.SYSTEM_LINTORIAN && aimedSystem.type != Constant.SYSTEM_BEEBOOP;
            Graphics2D.DrawText(aimedEntity.name, boxStartX + 4, boxStartY + 9);
            Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelFire"), boxStartX + 3, boxStartY + 11, 'p');
            Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelDisclaimer"), boxStartX + 3, boxStartY + 18);

            switch (aimedEntity.type)
            {
                case Constant.ENTITY_MOON:
                    if (systemLit)
                    {
                        // The last argument is the target's distance divided by 10 with integer
                        // division, so for example 47 becomes 4.
                        SpaceDrawUtil.DrawSphere(7, 8, boxDisplayCentreX, boxDisplayCentreY, 3, aimedEntity.angle, aimedEntity.distance / 10);
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.darkGrey, boxDisplayCentreX, boxDisplayCentreY, 3);
                    }
                    break;

                case Constant.ENTITY_PLANET:
                    if (systemLit)
                    {
                        SpaceDrawUtil.DrawSphere(9, 1, boxDisplayCentreX, boxDisplayCentreY, 5, aimedEntity.angle, aimedEntity.distance / 10);
                        // Planets are drawn as an outer sphere of radius 5 with an inner disc of
                        // radius 4 that varies with the subtype compared against the STAR
                        // constants. Red uses an egg shape, and unmatched subtypes use the default
                        // pair.
                        switch (aimedEntity.subType)
                        {
                            case Constant.STAR_BLUE:
                                SpaceDrawUtil.DrawSphere(14, 6, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;

                            case Constant.STAR_ORANGE:
                                SpaceDrawUtil.DrawSphere(13, 5, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;

                            case Constant.STAR_YELLOW:
                                SpaceDrawUtil.DrawSphere(7, 8, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;

                            case Constant.STAR_RED:
                                SpaceDrawUtil.DrawEgg(7, 14, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle);
                                break;

                            case Constant.STAR_GREY:
                            case Constant.STAR_WHITE:
                            case Constant.STAR_PULSAR:
                            case Constant.STAR_DEFUNCT:
                                SpaceDrawUtil.DrawSphere(9, 1, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;

                            default:
                                SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                        }
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.deepBlue, boxDisplayCentreX, boxDisplayCentreY, 5);
                        switch (aimedEntity.subType)
                        {
                            case Constant.STAR_BLUE:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.brown, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;

                            case Constant.STAR_ORANGE:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.purple, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;

                            case Constant.STAR_YELLOW:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.darkGrey, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;

                            case Constant.STAR_RED:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.yellow, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;

                            case Constant.STAR_GREY:
                            case Constant.STAR_WHITE:
                            case Constant.STAR_PULSAR:
                            case Constant.STAR_DEFUNCT:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.deepBlue, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;

                            default:
                                SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.deepRed, boxDisplayCentreX, boxDisplayCentreY, 4);
                                break;
                        }
                    }
                    break;

                case Constant.ENTITY_GAS_GIANT:
                    if (systemLit)
                    {
                        SpaceDrawUtil.DrawSphere(10, 2, boxDisplayCentreX, boxDisplayCentreY, 5, aimedEntity.angle, aimedEntity.distance / 10);
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle((byte)Constant.Colour.darkGreen, boxDisplayCentreX, boxDisplayCentreY, 5);
                    }
                    // A ring of radius 9 in bright on the wipe colour is drawn over the sphere in
                    // both lighting cases.
                    SpaceDrawUtil.DrawCircle((byte)Constant.Colour.bright, ProgramState.wipeColour, boxDisplayCentreX, boxDisplayCentreY, 9, '\u2261');
                    break;

                // The worm is a head plus four segments three columns apart, each moved up or down
                // by a sine of the worm angle with a 30-degree phase step. For example, centre row
                // 10 with sine 0.8 gives (int)11.3 = 11, and with sine -0.8 gives (int)9.7 = 9, so
                // segments move at most one row.
                case Constant.ENTITY_WORM:
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX, boxDisplayCentreY, 3, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 3, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 30) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 6, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 60) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 9, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 90) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 12, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 120) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    // Two grey left arrows three columns left of the head, on the rows at and
                    // above it.
                    Graphics2D.DrawCharacter((byte)Constant.Colour.grey, ProgramState.wipeColour, '\u25c4', boxDisplayCentreX - 3, boxDisplayCentreY - 1);
                    Graphics2D.DrawCharacter((byte)Constant.Colour.grey, ProgramState.wipeColour, '\u25c4', boxDisplayCentreX - 3, boxDisplayCentreY);
                    break;

                // The whale uses the same wave method with 10-degree phase steps on the whale
                // angle. A flashing symbol is drawn on the middle segment at the same row formula
                // as that segment.
                case Constant.ENTITY_WHALE:
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX, boxDisplayCentreY, 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 9, boxDisplayCentreX + 3, (int)(boxDisplayCentreY + Math.Sin((GameState.whaleAngle + 10) * Constant.DEGREES_TO_RADIANS) + 0.5f), 3, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX + 6, (int)(boxDisplayCentreY + Math.Sin((GameState.whaleAngle + 20) * Constant.DEGREES_TO_RADIANS) + 0.5f), 3, aimedEntity.angle, aimedEntity.distance / 10);
                    Graphics2D.DrawCharacter(ProgramState.flash ? (byte)Constant.Colour.turquoise : (byte)Constant.Colour.blue, '\u263c', boxDisplayCentreX + 6, (int)(boxDisplayCentreY + Math.Sin((GameState.whaleAngle + 20) * Constant.DEGREES_TO_RADIANS) + 0.5f));
                    SpaceDrawUtil.DrawSphere(8, 9, boxDisplayCentreX + 9, (int)(boxDisplayCentreY + Math.Sin((GameState.whaleAngle + 30) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX + 12, (int)(boxDisplayCentreY + Math.Sin((GameState.whaleAngle + 40) * Constant.DEGREES_TO_RADIANS) + 0.5f), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    break;

                default:
                    // Other types use their character from ENTITY_CHARACTERS. If the type is
                    // missing, TryGetValue leaves the char as '\0' and that is drawn.
                    Constant.ENTITY_CHARACTERS.TryGetValue(aimedEntity.type, out char character);
                    Graphics2D.DrawCharacter((byte)Constant.Colour.bright, character, boxDisplayCentreX, boxDisplayCentreY);
                    break;
            }
        }

        /// <summary>
        /// Zoomed-out view: the aimed system's symbol in the centre, with each neighbouring system
        /// (n, e, s, w, where -1 means none) drawn five rows above or below or ten columns to
        /// either side and joined by a line.
        /// </summary>
        private void DrawEnergyFunnelZoomedOutInterface(System aimedSystem, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX)
        {
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelAimCosmos"), boxEndX - 3, boxStartY + 15);
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelZoomIn"), boxEndX - 3, boxStartY + 16, GameState.energyFunnelZoomedIn ? 'o' : 'i');

            // A system type missing from CENTRE_CHARACTERS is drawn as '\0', since TryGetValue
            // leaves the default char.
            Constant.CENTRE_CHARACTERS.TryGetValue(aimedSystem.type, out char centreCharacter);
            Graphics2D.DrawCharacter((byte)Constant.Colour.bright, (byte)Constant.Colour.black, centreCharacter, boxDisplayCentreX, boxDisplayCentreY);
            if (aimedSystem.n > -1)
            {
                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[aimedSystem.n].type, out char character);
                Graphics2D.DrawLine((byte)Constant.Colour.darkGrey, boxDisplayCentreX, boxDisplayCentreY - 1, boxDisplayCentreX, boxDisplayCentreY - 5, (byte)Constant.Colour.black);
                Graphics2D.DrawCharacter((byte)Constant.Colour.bright, (byte)Constant.Colour.black, character, boxDisplayCentreX, boxDisplayCentreY - 5);
            }
            if (aimedSystem.e > -1)
            {
                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[aimedSystem.e].type, out char character);
                Graphics2D.DrawLine((byte)Constant.Colour.darkGrey, boxDisplayCentreX + 1, boxDisplayCentreY, boxDisplayCentreX + 10, boxDisplayCentreY, (byte)Constant.Colour.deepBlue);
                Graphics2D.DrawCharacter((byte)Constant.Colour.bright, (byte)Constant.Colour.black, character, boxDisplayCentreX + 10, boxDisplayCentreY);
            }
            if (aimedSystem.s > -1)
            {
                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[aimedSystem.s].type, out char character);
                Graphics2D.DrawLine((byte)Constant.Colour.darkGrey, boxDisplayCentreX, boxDisplayCentreY + 1, boxDisplayCentreX, boxDisplayCentreY + 5, (byte)Constant.Colour.darkGreen);
                Graphics2D.DrawCharacter((byte)Constant.Colour.bright, (byte)Constant.Colour.black, character, boxDisplayCentreX, boxDisplayCentreY + 5);
            }
            if (aimedSystem.w > -1)
            {
                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[aimedSystem.w].type, out char character);
                Graphics2D.DrawLine((byte)Constant.Colour.darkGrey, boxDisplayCentreX - 1, boxDisplayCentreY, boxDisplayCentreX - 10, boxDisplayCentreY, (byte)Constant.Colour.turquoise);
                Graphics2D.DrawCharacter((byte)Constant.Colour.bright, (byte)Constant.Colour.black, character, boxDisplayCentreX - 10, boxDisplayCentreY);
            }
        }

        /// <summary>
        /// Draws the build list at the right edge. The box grows with BUILD_MENU, each template has
        /// its tile icon and name on its own row, and arrows on both sides mark the current choice.
        /// </summary>
        private void DrawBuildMenu()
        {
            // The box runs from row 3 to row 8 + count. That leaves room for the title on row 4,
            // entries on rows 5 to 4 + count, a blank row, and the instructions on row 6 + count.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 24, 3, ProgramState.screenWidth, 8 + Constant.BUILD_MENU.Length);
            // Arrows sit on row 5 + buildChoice, the same row as that entry. buildChoice must be a
            // valid index into BUILD_MENU.
            Graphics2D.DrawCharacter((byte)Constant.Colour.deepRed, '\u2192', ProgramState.screenWidth - 23, 5 + GameState.buildChoice);
            Graphics2D.DrawCharacter((byte)Constant.Colour.deepRed, '\u2190', ProgramState.screenWidth - 3, 5 + GameState.buildChoice);
            Graphics2D.DrawText(ProgramState.language.GetText("buildMenu"), ProgramState.screenWidth - 23, 4, 'u');

            int n = 0;
            foreach (BuildTemplate build in Constant.BUILD_MENU)
            {
                Graphics2D.DrawText(ProgramState.language.GetTileName(build.tile), ProgramState.screenWidth - 20, 5 + n);
                TileDrawUtil.DrawNormalAirTile(build.tile, ProgramState.screenWidth - 22, 5 + n, 0, 0, true);
                n++;
            }

            Graphics2D.DrawText(ProgramState.language.GetText("buildMenuInstructions"), ProgramState.screenWidth - 23, 6 + Constant.BUILD_MENU.GetLength(0));
        }

        /// <summary>
        /// Draws the selected template's panel on the left: its name and icon, each required
        /// resource against inventory, a build prompt when ActionUtil allows it, and an image
        /// preview when one exists.
        /// </summary>
        private void DrawBuildOverview()
        {
            BuildTemplate build = Constant.BUILD_MENU[GameState.buildChoice];

            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, 3, 30, 23);
            string buildText = ProgramState.language.GetText("build", ProgramState.language.GetTileName(build.tile));
            Graphics2D.DrawText(buildText, 1, 4);
            TileDrawUtil.DrawNormalAirTile(build.tile, buildText.Length + 2, 4, 0, 0, true);
            // build.resources is a two-column table: column 0 is the resource tile and column 1
            // the amount needed. Row n goes to screen row 5 + n, so more than seven resources
            // would reach the prompt on row 12.
            for (int n = 0; n < build.resources.GetLength(0); n++)
            {
                byte resourceTile = build.resources[n, 0];
                int inventoryAmount = InventoryUtil.GetAmount(GameState.inventory, resourceTile);
                int buildingAmount = build.resources[n, 1];

                // A shortfall shows in red only on flash frames, so short resources blink while
                // enough resources stay plain. For example, 3 held against 5 needed shows "(3/5)"
                // blinking.
                if (inventoryAmount < buildingAmount && ProgramState.flash)
                {
                    Graphics2D.DrawColouredText(ProgramState.language.GetTileName(resourceTile) + " (" + inventoryAmount + "/" + buildingAmount + ")", (byte)Constant.Colour.deepRed, 2, 5 + n);
                }
                else
                {
                    Graphics2D.DrawText(ProgramState.language.GetTileName(resourceTile) + " (" + inventoryAmount + "/" + buildingAmount + ")", 2, 5 + n);
                }
            }

            // Prompt player to build if has resources.
            if (ActionUtil.CanPerform(Constant.ACTION_BUILD))
            {
                Graphics2D.DrawText(ProgramState.language.GetText("buildInstructions"), 1, 12);
            }

            // Load preview.
            if (Constant.BUILDING_IMAGES.TryGetValue(build.tile, out short[,] image))
            {
                Graphics2D.DrawRoundedBox((byte)Constant.Colour.black, 1, 14, 19, 22);
                ImageDrawUtil.DrawImage(image, 2, 15);
            }
        }
    }
}
