/*
 * Renders the main menu screen each frame from shared ProgramState and GameState. The backdrop is
 * drawn first: back clouds, then a planet slice, then front clouds. Over that come the menu bar
 * buttons, an optional pixel-editor overlay, and either a loading box or the window for the
 * current menu mode. Draw is the only public entry and fixes the drawing order, so anything drawn
 * later overwrites earlier cells. The planet and cloud helpers share the same lit-band arithmetic
 * on entity.angle over a 256-column map, and both read GameState.planetCloudMap. The one piece of
 * per-instance state is a colour counter that DrawDevMode advances.
 */
using Game;
using System;
using System.Threading.Tasks;

namespace Game
{
  class MenuRenderer
    {
        /// <summary>
        /// Colour index used for the editor cursor when the selected colour is 16. DrawDevMode
        /// steps it through 0 to 15, one step per call, and the value carries over between frames.
        /// </summary>
        private short transparentColour;

        /// <summary>
        /// Back clouds are drawn before the planet and front clouds after it. The planet therefore
        /// covers the back layer and the front layer covers the planet, so reordering these calls
        /// changes which layer is visible.
        /// </summary>
        public void Draw()
        {
            SpaceDrawUtil.DrawBackground(GameState.menuSystem, GameState.menuPlanet);
            DrawClouds(GameState.menuPlanet, false);
            DrawPlanet(GameState.menuPlanet);
            DrawClouds(GameState.menuPlanet, true);

            // The menu bar and editor overlay are drawn before the menu window, so an open window
            // is painted over any of their cells it shares.
            DrawMenuBar();
            if (ProgramState.devMode)
            {
                DrawDevMode(ProgramState.halfMidScreenX, ProgramState.halfMidScreenY);
            }

            // While loading, the mode window is skipped entirely and a small box with a spinner is
            // centred on screen instead.
            if (ProgramState.loading)
            {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour,
                    ProgramState.midScreenX - 10, ProgramState.midScreenY - 2,
                    ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);
                // The label x subtracts half the text length plus 3 to centre it roughly in the
                // 20-column box. For a 7-character string, 7 / 2 is 3, giving midScreenX - 6.
                Graphics2D.DrawButton(ProgramState.language.GetText("loading"), 0,
                    ProgramState.midScreenX - ProgramState.language.GetText("loading").Length / 2 - 3, ProgramState.midScreenY, 2);
                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
            }
            else switch (ProgramState.menuMode)
                {
                    case Constant.MENU_PLAY:
                        Graphics2D.DrawWindow(ProgramState.language.GetText("chooseCosmos"), ProgramState.actionInterfaceColour, 10, 10, 
                            ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                        // Window content is held back until windowScale exceeds 0.9, so while the
                        // scale is at or below that only the window frame is drawn. Each case
                        // below follows the same rule.
                        if (GameState.windowScale > 0.9f)
                        {
                            DrawCosmosList();
                        }
                        break;
                    case Constant.MENU_GENERATION:
                        Graphics2D.DrawWindow(ProgramState.language.GetText("generateCosmos"), ProgramState.actionInterfaceColour, 10, 10,
                            ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                        if (GameState.windowScale > 0.9f)
                        {
                            DrawGeneration();
                        }
                        break;
                    case Constant.MENU_OPTIONS:
                        Graphics2D.DrawWindow(ProgramState.language.GetText("options"), ProgramState.actionInterfaceColour, 10, 10, 
                            ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                        if (GameState.windowScale > 0.9f)
                        {
                            DrawOptions();
                        }
                        break;
                    case Constant.MENU_CREDITS:
                        Graphics2D.DrawWindow(ProgramState.language.GetText("credits"), ProgramState.actionInterfaceColour, 10, 10, 
                            ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                        if (GameState.windowScale > 0.9f)
                        {
                            DrawCredits();
                        }
                        break;
                    case Constant.MENU_CONFIRM_DELETE:
                        Graphics2D.DrawWindow(ProgramState.language.GetText("confirmDelete"), ProgramState.actionInterfaceColour, 10, 10, 
                            ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                        if (GameState.windowScale > 0.9f)
                        {
                            DrawConfirmDelete();
                        }
                        break;
                    default:
                        // With no window open, a single centred line with hotkey 'd' is drawn just
                        // above the bottom text row.
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("discord"), ProgramState.midScreenX, ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET - 2, 'd');
                        break;
                }

            // The version label and the two joined credit strings are drawn after the switch, so
            // they appear in every menu mode and also while loading.
            Graphics2D.DrawText("v0.96", 0, ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET - 1);
            Graphics2D.DrawRightText(ProgramState.language.GetText("credits1") + " " +
                ProgramState.language.GetText("credits2"), ProgramState.screenWidth - 1, ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET - 1);
        }

        /// <summary>
        /// Draws a 128x64 slice of the planet's 256-wide map at a fixed spot, lighting the day
        /// columns unless a cloud covers that cell.
        /// </summary>
        private void DrawPlanet(Entity entity)
        {
            int sourceWidth = 256;
            int destinationHeight = 64;
            int destinationWidth = 128;
            int orbitX = ProgramState.midScreenX - 6;
            int orbitY = ProgramState.midScreenY;
            // These are the lit band edges in map columns. Angle 0 gives (270 / 360) * 256 = 192
            // and (450 / 360) * 256 = 320. For the 0 to 127 slice only the wrap test xPos < 320 -
            // 256 = 64 then holds, so columns 0 to 63 are lit. The int casts truncate fractional
            // columns.
            int leftRightEdge = (int)((360 - entity.angle - 90) / 360.0f * sourceWidth);
            int rightLeftEdge = (int)((360 - entity.angle + 90) / 360.0f * sourceWidth);

            // Entities that are not planets keep soil colour 8 and get no atmosphere.
            short soilColour = 8;
            if (entity.type == EntityType.Planet)
            {
                soilColour = GameUtil.GetSoilColour(entity.subType);
                // The atmosphere is centred on the slice centre (orbitX + 64, orbitY + 32), and
                // both centre and sizes are multiplied by menuZoom and truncated. It is drawn
                // before the cells, so map cells overwrite it.
                SpaceDrawUtil.DrawAtmosphere(9, (int)((orbitX + 64) * ProgramState.menuZoom),
                    (int)((orbitY + 32) * ProgramState.menuZoom),
                    (int)(62 * ProgramState.menuZoom),
                    (int)(68 * ProgramState.menuZoom));
            }

            for (int x = 0; x < destinationWidth; x++)
            {
                // Screen column and map column are the same value, so the slice always reads map
                // columns 0 to 127, and entity.angle moves only the lit band across them.
                int xPos = x;
                // The cloud map is read from column 160 on, the same half used by the front
                // clouds, so only ground under front clouds is darkened.
                int mapX = x + 160;

                for (int y = 0; y < destinationHeight; y++)
                {
                    // The second and third tests catch the lit band when it wraps past either end
                    // of the 256-column map.
                    bool lit = (xPos > leftRightEdge && xPos < rightLeftEdge) || xPos > sourceWidth + leftRightEdge || xPos < rightLeftEdge - sourceWidth;
                    // mapX runs from 160 to 287 here, so the cloud map must be at least 288
                    // columns wide and at least 64 rows tall.
                    bool cloud = GameState.planetCloudMap[mapX, y];

                    TileDrawUtil.DrawScaledAirOnGround(entity, entity.GetAirRaw(xPos, y), entity.GetGroundRaw(xPos, y),
                        orbitX, orbitY, x, y, xPos, lit && !cloud, soilColour, ProgramState.menuZoom);
                }
            }
        }

        /// <summary>
        /// Draws one cloud layer as an ellipse of glyphs around the planet. The front layer reads
        /// cloud map columns 160 to 319 and draws them left to right. The back layer reads columns
        /// 0 to 159 and draws them mirrored. Each cell's colour depends on whether its map column
        /// falls in a shifted lit band.
        /// </summary>
        private void DrawClouds(Entity entity, bool front)
        {
            int sourceWidth = 256;
            int cloudRadius = 64;
            // This arithmetic reduces to midScreenX - 22 - camPosX, and offsetY reduces to
            // midScreenY - 8 - camPosZ. The camera position therefore shifts both cloud layers,
            // while DrawPlanet does not use it.
            int offsetX = ProgramState.midScreenX + 128 - 6 - 80 - GameState.camPosX - cloudRadius;
            int offsetY = ProgramState.midScreenY + 32 - 40 - GameState.camPosZ;
            int leftRightEdge = (int)((360 - entity.angle - 90) / 360.0f * sourceWidth);
            int rightLeftEdge = (int)((360 - entity.angle + 90) / 360.0f * sourceWidth);
            // The cloud band edges are pushed right by 20 and 40 columns relative to the planet's.
            // With angle 0 the band runs from 212 to 360 instead of 192 to 320.
            leftRightEdge += 20;
            rightLeftEdge += 40;
            // The squared radius is (64 + 6)^2 = 4900. It is compared with a strict less-than, so
            // a cell exactly on the edge is excluded.
            int maxDistance = (cloudRadius + 6) * (cloudRadius + 6);

            for (int x = 0; x < 160; x++)
            {
                int mapX = x + (front ? 160 : 0);
                int distanceX = (80 - x) * (80 - x);

                for (int y = 0; y < Constant.DEFAULT_CLOUD_MAP_HEIGHT; y++)
                {
                    bool shade = false;
                    // The vertical offset from row 40 is doubled, while the horizontal offset from
                    // column 80 is not. The mask is therefore an ellipse with half-axes of about
                    // 70 columns and 35 rows. For example, x = 80, y = 5 gives 0 + 70^2 = 4900 and
                    // is just excluded.
                    int vDist = (40 - y) * 2;
                    int distance = vDist * vDist;

                    if (distanceX + distance < maxDistance)
                    {
                        if (GameState.planetCloudMap[mapX, y])
                        {
                            // A cloud cell whose four neighbours are all cloud counts as interior
                            // and gets a denser glyph: '█' in front or '▓' behind, instead of '▓'
                            // or '▒'. Cells on the map border are never interior, and the bounds
                            // checks keep the neighbour reads inside the array.
                            if (mapX > 0 && mapX < Constant.PLANET_CLOUD_MAP_WIDTH - 1 && y > 0 && y < Constant.DEFAULT_CLOUD_MAP_HEIGHT - 1 &&
                                GameState.planetCloudMap[mapX - 1, y] && GameState.planetCloudMap[mapX + 1, y] &&
                                GameState.planetCloudMap[mapX, y - 1] && GameState.planetCloudMap[mapX, y + 1])
                            {
                                shade = true;
                            }

                            // The colour test is the exact complement of DrawPlanet's lit test,
                            // using the shifted edges. Cells outside the band and its wrapped
                            // copies get 15 (front) or 11 (back); the rest get 8 or 1. With angle
                            // 0, front map columns 160 to 212 get 15 and 213 to 319 get 8. The
                            // back layer's screen x is offsetX + 160 - x, mirroring it. Both
                            // coordinates are multiplied by menuZoom and truncated.
                            Graphics2D.DrawCharacter((short)(((mapX <= leftRightEdge || mapX >= rightLeftEdge)
                                && (mapX <= sourceWidth + leftRightEdge &&
                                mapX >= rightLeftEdge - sourceWidth)) ?
                                (front ? 15 : 11) :
                                (front ? 8 : 1)),
                                front ?
                                    shade ? '█' : '▓' :
                                    shade ? '▓' : '▒',
                                (int)(((front ? offsetX + x : offsetX + 160 - x) * ProgramState.menuZoom)),
                                (int)((offsetY + y) * ProgramState.menuZoom));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the title image, the hotkey buttons for the current menu mode and a
        /// background-task badge. In item mode it also draws a grid of item images.
        /// </summary>
        private void DrawMenuBar()
        {
            // menuTitlePosition is a float that is truncated to an int row. The image is placed 32
            // columns left of centre.
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, (int)ProgramState.menuTitlePosition);
            if (ProgramState.squished)
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("squishedHelp1"), ProgramState.midScreenX, ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET - 4);
                Graphics2D.DrawCentreText(ProgramState.language.GetText("squishedHelp2"), ProgramState.midScreenX, ProgramState.screenHeight - Constant.MENU_TITLE_BUTTON_OFFSET - 3);
            }
            // Each case draws buttons labelled with their hotkey letter. The x positions 0, 30,
            // midScreenX and screenWidth - 30 are shared slots, all on the row given by
            // menuButtonPosition.
            switch (ProgramState.menuMode)
            {
                case Constant.MENU_PLAY:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("generation"), 'g', 30, (int)ProgramState.menuButtonPosition);
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition);
                    break;
                case Constant.MENU_GENERATION:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("play"), 'p', 0, (int)ProgramState.menuButtonPosition);
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition);
                    break;
                case Constant.MENU_CREDITS:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition);
                    break;
                case Constant.MENU_OPTIONS:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition);
                    break;
                case Constant.MENU_CONFIRM_DELETE:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition); ;
                    break;
                default:
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("play"), 'p', 0, (int)ProgramState.menuButtonPosition);
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("options"), 'o', 30, (int)ProgramState.menuButtonPosition);
                    Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour),
                        ProgramState.language.GetText("credits"), 'c', ProgramState.midScreenX, (int)ProgramState.menuButtonPosition);
                    // The quit button uses the fixed colours 12 and 15 instead of the interface
                    // colour pair. Its last argument is false while the save task reports Running.
                    Graphics2D.DrawMenuButton(12, 15,
                        ProgramState.language.GetText("quit"), 'q', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition,
                        WriteUtil.saveThread.Status != TaskStatus.Running);
                    break;
            }

            // Generation is checked first, so if both tasks are running only the generating badge
            // shows.
            if (WriteUtil.generationThread.Status == TaskStatus.Running)
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("generating"), ProgramState.actionInterfaceColour, 1, 1, 4);
            }
            else if (WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("saving"), ProgramState.actionInterfaceColour, 1, 1, 4);
            }
            

            // Non-null items are packed seven to a row with no gaps for null slots, because index
            // advances only when an image is drawn. For example, the tenth drawn item (index 9)
            // lands at x 32, y 6.
            if (ProgramState.itemMode)
            {
                int index = 0;
                for (int i = 0; i < Resource.items.Length; i++)
                {
                    if (Resource.items[i] != null)
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i], 16 * (index % 7), 6 * (index / 7));
                        index++;
                    }
                }

                // debugItem indexes the array directly, so it must be in range. The chosen item
                // and its tile name are drawn at the top-left, over the first grid cell.
                if (Resource.items[ProgramState.debugItem] != null)
                {
                    ImageDrawUtil.DrawImage(Resource.items[ProgramState.debugItem], 0, 0);
                    Graphics2D.DrawText(ProgramState.language.GetTileName(ProgramState.debugItem), 0, 7);
                }
            }
        }

        /// <summary>
        /// Shows a scrolling window of saved cosmos entries around the highlighted one, 6 rows
        /// apart, or a notice when the list is empty.
        /// </summary>
        private static void DrawCosmosList()
        {
            int index = 0;
            int j = 0;
            if (GameState.cosmosInfos.Length > 0)
            {
                // The window runs from two entries before the highlight to two after it (one after
                // when squished). The lower end is clamped at 0 and the upper end is raised to at
                // least 4 (3 when squished), so near the top five entries still show (four when
                // squished). A highlight of 6 unsquished shows entries 4 to 8; a highlight of 0
                // shows 0 to 4. Near the end of the list fewer rows appear, because only existing
                // entries are visited.
                int worldMin = GameState.highlightedCosmos - 2;
                int worldMax = GameState.highlightedCosmos + (ProgramState.squished ? 1 : 2);

                if (worldMin < 0) worldMin = 0;
                if (worldMax < (ProgramState.squished ? 3 : 4)) 
                    worldMax = ProgramState.squished ? 3 : 4;

                foreach (CosmosInfo cosmosInfo in GameState.cosmosInfos)
                {
                    if (index >= worldMin && index <= worldMax)
                    {
                        Graphics2D.DrawCosmosInfo(cosmosInfo.PrettyName, cosmosInfo.Version, cosmosInfo.PrettyDate,
                            cosmosInfo.Doggos, ProgramState.halfMidScreenX, ProgramState.halfMidScreenY + j * 6,
                            GameState.highlightedCosmos == index);
                        // j counts only drawn entries, so the first visible entry always sits at
                        // halfMidScreenY however far the list has scrolled.
                        j++;
                    }
                    index++;
                }
            }
            else
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("noCosmos"), ProgramState.midScreenX, ProgramState.midScreenY);
            }
        }

        /// <summary>
        /// Draws the new-cosmos form. It contains a name entry, a side choice with a preview,
        /// either a status box or the generate button, the generator's message log and a readout
        /// panel.
        /// </summary>
        private static void DrawGeneration()
        {
            Graphics2D.DrawRightText(ProgramState.language.GetText("cosmosName"), ProgramState.midScreenX - 1, 12);
            Graphics2D.DrawText(GameState.desiredCosmosName, ProgramState.midScreenX + 1, 12);
            Graphics2D.DrawText(ProgramState.language.GetText("newCosmosName"), ProgramState.midScreenX + 1, 13,
                'r');

            Graphics2D.DrawRightText(ProgramState.language.GetText("playAs"), ProgramState.midScreenX - 1, 14);
            Graphics2D.DrawText(ProgramState.language.GetText("cattos"), ProgramState.midScreenX + 1, 14, 'c');
            // The second label starts 3 columns past the first label's length, which leaves room
            // for the selection arrow between them.
            Graphics2D.DrawText(ProgramState.language.GetText("doggos"), ProgramState.midScreenX + ProgramState.language.GetText("cattos").Length + 3,
                14, 'd');

            // The arrow sits at midScreenX, one column before the first label, or at midScreenX +
            // length + 2, one column before the second label, depending on GameState.doggos.
            Graphics2D.DrawCharacter(4, '→', GameState.doggos ? ProgramState.midScreenX + 
                ProgramState.language.GetText("cattos").Length + 2 : ProgramState.midScreenX, 14);

            // The preview is a rounded frame from column +19 to +27 and rows 12 to 18, with an
            // inner box one cell in. A character frame is drawn at the inner box's top-left, and
            // its frame number is picked by doggos.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX + 19, 12, ProgramState.midScreenX + 27, 18);
            Graphics2D.DrawBox(0, ProgramState.midScreenX + 20, 13, ProgramState.midScreenX + 26, 17);

            if (GameState.doggos)
            {
                ImageDrawUtil.DrawCharacterFrame(28, ProgramState.midScreenX + 20, 13);
            }
            else
            {
                ImageDrawUtil.DrawCharacterFrame(1, ProgramState.midScreenX + 20, 13);
            }

            // Generating takes precedence over saving. The generate button (hotkey 'g') appears
            // only when neither task is Running, and the list prompt (hotkey 'p') is added while
            // justGenerated is set.
            if (WriteUtil.generationThread.Status == TaskStatus.Running)
            {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 15, ProgramState.midScreenY + 5,
                    ProgramState.midScreenX + 15, ProgramState.midScreenY + 16);
                Graphics2D.DrawButton(ProgramState.language.GetText("generating"), 0,
                    ProgramState.midScreenX - ProgramState.language.GetText("generating").Length / 2 - 3, ProgramState.midScreenY + 7, 2);
                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 12);
            }
            else if (WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY + 5,
                    ProgramState.midScreenX + 10, ProgramState.midScreenY + 16);
                Graphics2D.DrawButton(ProgramState.language.GetText("saving"), 0,
                    ProgramState.midScreenX - ProgramState.language.GetText("saving").Length / 2 - 3, ProgramState.midScreenY + 7, 2);
                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 12);
            }
            else
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("generateCosmos"), ProgramState.actionInterfaceColour,
                    ProgramState.midScreenX - ProgramState.language.GetText("generateCosmos").Length / 2, 17, 0, 'g');
                if (GameState.justGenerated)
                {
                    Graphics2D.DrawButton(ProgramState.language.GetText("cosmosListPrompt"), ProgramState.actionInterfaceColour,
                        ProgramState.midScreenX - ProgramState.language.GetText("cosmosListPrompt").Length / 2, ProgramState.midScreenY + 7, 1, 'p');
                }
            }

            // The log is shown only when the array exists and its first entry is non-null.
            string[] messages = CosmosGenerator.GetMessages();

            if (messages != null && messages[0] != null)
            {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 12, ProgramState.midScreenY - 2 - 8, ProgramState.midScreenX,
                    ProgramState.midScreenY);
                Graphics2D.DrawBox(0, 14, ProgramState.midScreenY - 8 - 1, ProgramState.midScreenX - 2, ProgramState.midScreenY - 1);
                // The loop reads entries 0 to 7, so the array must hold at least eight. Entry 0 is
                // drawn on the bottom row, midScreenY - 2, and each later entry one row higher.
                // Null entries are skipped but keep their row empty.
                for (int i = 0; i < 8; i++)
                {
                    if (messages[i] != null)
                    {
                        Graphics2D.DrawText(messages[i], 14, ProgramState.midScreenY - 2 - i);
                    }
                }
            }

            // The x position comes from the length of the localised generationReadoutTitle text
            // rather than from the readout lines. The panel starts that many columns plus 13 in
            // from the right edge.
            if (GameState.cosmosReadout != null && GameState.cosmosReadout.Length > 0)
            {
                Graphics2D.DrawMultilineButton(GameState.cosmosReadout, ProgramState.actionInterfaceColour,
                    ProgramState.screenWidth - 13 - ProgramState.language.GetText("generationReadoutTitle").Length, ProgramState.midScreenY - 10, 2);
            }
        }

        /// <summary>
        /// Lists the platform's options with labels right-aligned left of centre and current values
        /// to the right of a vertical divider. An arrow marks the selected row.
        /// </summary>
        private static void DrawOptions()
        {
            // Two platform flags pick the list. The order of names in it fixes the row index that
            // optionsChoice refers to.
            string[] options = ProgramState.isWindows ? 
                (ProgramState.isUnity ? Constant.UNITY_OPTIONS : Constant.WINDOWS_OPTIONS) : Constant.LINUX_OPTIONS;
            // count is the row index, and each row sits at midScreenY + count * 2 - 8. Rows 0, 1
            // and 2 therefore land at midScreenY - 8, - 6 and - 4.
            byte count = 0;
            // Holds the row of the neutral colour option for the sample text. It stays 0 if the
            // list lacks that option.
            byte neutralInterfaceColourElement = 0;

            foreach (string option in options)
            {
                // The option name is used both as the text key for the label and as the switch key
                // below. A name with no matching case gets only its label.
                Graphics2D.DrawRightText(ProgramState.language.GetText(option), ProgramState.midScreenX - 1, ProgramState.midScreenY + count * 2 - 8);

                switch (option)
                {
                    case "language":
                        {
                            // With no languages available, a notice replaces the name and flag.
                            // Otherwise languageSelector indexes the list and must be in range.
                            if (ProgramState.availableLanguages.Count > 0)
                            {
                                string language = ProgramState.availableLanguages[ProgramState.languageSelector];
                                Graphics2D.DrawText(language, ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                                ImageDrawUtil.DrawFlag(language, ProgramState.midScreenX + ProgramState.halfMidScreenX, ProgramState.midScreenY + count * 2 - 9);
                            }
                            else
                            {
                                Graphics2D.DrawText(ProgramState.language.GetText("noLanguages"), ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                            }
                            break;
                        }
                    case "autosave":
                        {
                            // Autosave counts as on only when the interval is strictly greater
                            // than AUTOSAVE_SHORT.
                            ImageDrawUtil.DrawTrafficLight(ProgramState.autosaveInterval > Constant.AUTOSAVE_SHORT,
                                ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                            Graphics2D.DrawText(GetOnOffString(ProgramState.autosaveInterval > Constant.AUTOSAVE_SHORT), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                            break;
                        }
                    case "obfuscateSave":
                        ImageDrawUtil.DrawTrafficLight(ProgramState.obfuscatePlayerData, 
                            ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        Graphics2D.DrawText(GetOnOffString(ProgramState.obfuscatePlayerData),
                            ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                        break;
                    case "transitionCinematics":
                        ImageDrawUtil.DrawTrafficLight(GameState.transitionCinematics,
                            ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        Graphics2D.DrawText(GetOnOffString(GameState.transitionCinematics),
                            ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                        break;
                    case "interfaceBeep":
                        ImageDrawUtil.DrawTrafficLight(ProgramState.beeperOn,
                            ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        Graphics2D.DrawText(GetOnOffString(ProgramState.beeperOn), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                        break;
                    case "linuxWindowRefresh":
                        ImageDrawUtil.DrawTrafficLight(ProgramState.refreshLinuxTerminalOnDraw, ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        Graphics2D.DrawText(GetOnOffString(ProgramState.refreshLinuxTerminalOnDraw), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                        break;
                    case "musicMode":
                        // The traffic light receives the numeric mode. Modes 1 and 2 get their own
                        // labels, and any other value, not only 0, reads as off.
                        ImageDrawUtil.DrawTrafficLight(ProgramState.musicMode, ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        switch (ProgramState.musicMode)
                        {
                            case 1:
                                Graphics2D.DrawText(ProgramState.language.GetText("cycle"), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                                break;
                            case 2:
                                Graphics2D.DrawText(ProgramState.language.GetText("dynamic"), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                                break;
                            case 0:
                            default:
                                Graphics2D.DrawText(ProgramState.language.GetText("off"), ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                                break;
                        }
                        break;
                    case "neutralInterfaceColour":
                        Graphics2D.DrawText(ProgramState.language.GetColourName(ProgramState.neutralInterfaceColour),
                            ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        neutralInterfaceColourElement = count;
                        break;
                    case "actionInterfaceColour":
                        Graphics2D.DrawText(ProgramState.language.GetColourName(ProgramState.actionInterfaceColour), 
                            ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        break;
                    case "highlightCharacterMode":
                        ImageDrawUtil.DrawTrafficLight(ProgramState.highlightCharacterMode, ProgramState.midScreenX + 3, ProgramState.midScreenY + count * 2 - 8);
                        Graphics2D.DrawText(ProgramState.language.GetText(ProgramState.highlightCharacterMode ? "front" : "back"), 
                            ProgramState.midScreenX + 5, ProgramState.midScreenY + count * 2 - 8);
                        break;
                }

                count++;
            }
            // Sample text in the neutral colour is drawn on that option's row only while it is
            // selected. If the list has no such option, this happens on row 0.
            if (ProgramState.optionsChoice == neutralInterfaceColourElement)
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("sampleText"), ProgramState.neutralInterfaceColour, 
                    ProgramState.screenWidth - ProgramState.language.GetText("sampleText").Length - 3, ProgramState.midScreenY + neutralInterfaceColourElement * 2 - 8);
            }
            // The arrow x, midScreenX - 2 - label length, puts it left of the right-aligned label.
            // optionsChoice must be a valid index into options.
            Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 2 - ProgramState.language.GetText(options[ProgramState.optionsChoice]).Length,
                ProgramState.midScreenY + ProgramState.optionsChoice * 2 - 8);
            // count now equals the number of options, so midScreenY + count * 2 - 10 is the last
            // row's y. With five options the divider runs from midScreenY - 8 to midScreenY.
            Graphics2D.DrawLine(15, ProgramState.midScreenX + 1, ProgramState.midScreenY - 8, ProgramState.midScreenX + 1,
                ProgramState.midScreenY + count * 2 - 10);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("optionsSelect"), ProgramState.midScreenX, ProgramState.midScreenY + 10);
        }

        /// <summary>
        /// Centres the localised credit lines below the title image at halfMidScreenY, with blank
        /// rows between groups. The image is drawn last.
        /// </summary>
        private static void DrawCredits()
        {
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits3"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 7);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits4"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 8);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits5"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 9);

            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits6"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 11);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits7"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 13);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits8"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 14);

            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits9"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 16);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits10"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 17);
            
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits11"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 19);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits12"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 23);
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, ProgramState.halfMidScreenY);
        }

        private static void DrawConfirmDelete()
        {
            // highlightedCosmos indexes cosmosInfos directly, so this mode needs a non-empty list
            // and an in-range highlight. The entry's display name is passed into the localised
            // prompt. The confirm ('s') and cancel ('c') options sit to the left and right of
            // centre.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("confirmDeleteCosmos", GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName),
                ProgramState.midScreenX, ProgramState.midScreenY);
            Graphics2D.DrawRightText(ProgramState.language.GetText("confirm"), ProgramState.midScreenX - 1, ProgramState.midScreenY + 2, 's');
            Graphics2D.DrawText(ProgramState.language.GetText("cancel"), ProgramState.midScreenX + 1, ProgramState.midScreenY + 2, 'c');
        }

        /// <summary>
        /// Draws a pixel editor made of a colour swatch with a marker, a 32 by 16 character image
        /// area over its hash background, and a blinking cursor cell.
        /// </summary>
        private void DrawDevMode(int x, int y)
        {
            ImageDrawUtil.DrawDevColourSwatch();
            // The marker sits on row 10 + devColour, beside the selected swatch entry.
            Graphics2D.DrawCharacter(15, '►', 0, 10 + ProgramState.devColour);
            // The frame extends one cell beyond the 32 by 16 area on every side.
            Graphics2D.DrawRoundedBox(1, x - 1, y - 1, x + 32 + 1, y + 16 + 1);
            ImageDrawUtil.DrawImage(ProgramState.devHash, x, y);
            ImageDrawUtil.DrawImage(ProgramState.devImage, x, y);

            // On flash frames the cursor shows the selected colour, and otherwise its
            // Colour.Invert result, so it alternates as flash toggles. A selected colour of 16
            // always uses the cycling transparentColour.
            if (ProgramState.flash)
            {
                // Each character cell holds two pixel rows, so cursor row y maps to text row y /
                // 2. An even row is the upper half and uses '▀' with the pixel below as its second
                // colour; an odd row uses '▄' with the pixel above. For example, devCursorY 5 is
                // odd, so it draws on row 2 and reads pixel row 4. An even cursor row needs
                // devCursorY + 1 to lie inside the image.
                if (ProgramState.devCursorY % 2 == 0)
                {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : ProgramState.devColour, 
                        ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY + 1],
                        '▀', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
                else
                {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : ProgramState.devColour, 
                        ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY - 1],
                        '▄', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
            }
            else
            {
                if (ProgramState.devCursorY % 2 == 0)
                {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : Colour.Invert(ProgramState.devColour), 
                        ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY + 1],
                        '▀', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
                else
                {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : Colour.Invert(ProgramState.devColour), 
                        ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY - 1],
                        '▄', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
            }

            // The counter advances after drawing and wraps to 0 once it exceeds 15. Across calls
            // this gives 0, 1, ..., 15, 0, so a selection of 16 shows a cursor cycling through
            // every colour index.
            transparentColour++;
            if (transparentColour > 15)
            {
                transparentColour = 0;
            }
        }

        /// <summary>
        /// Maps a boolean to the localised on or off text.
        /// </summary>
        private static string GetOnOffString(bool onOff)
        {
            return ProgramState.language.GetText(onOff ? "on" : "off");
        }
    }
}
