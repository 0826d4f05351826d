
/*
 * Draws one frame of the bridge view. It draws the space background, whatever the current entity
 * is in the viewscreen, the bridge scene with its crew, a control panel chosen from game state,
 * and the shared on-screen controls. Draw is the only public entry point and calls the private
 * helpers in a fixed order. Positions come from GameState.bridgeDrawOffsetX/Y and
 * ProgramState.midScreenX/Y and screen size, not from any layout held here. The only state kept
 * between frames is the pirate frame, the time of the last crew shuffle and one random generator,
 * all used from DrawBridge, so animation moves forward only when Draw is called.
 */
namespace Game
{
    /// <summary>
    /// The renderer that draws the bridge in the game.
    /// </summary>
    internal class BridgeRenderer
    {
        /// <summary>
        /// The graphical representation of the pirate [0..2].
        /// </summary>
        private byte pirate;

        /// <summary>
        /// The last time the crew and pirates have moved around.
        /// </summary>
        private long lastMovementTime;

        /// <summary>
        /// A random number generator.
        /// </summary>
        private readonly global::System.Random random;

        /// <summary>
        /// Initialise the renderer.
        /// </summary>
        public BridgeRenderer()
        {
            // One generator lasts as long as the renderer and is reused by the crew and pirate
            // rolls in DrawBridge.
            this.random = new global::System.Random();
            // Picks a starting pirate frame so the ship scene has a value before DrawBridge first
            // rerolls it; the documented range is 0 to 2.
            this.pirate = GameUtil.GetRandomFrame(3);
        }

        /// <summary>
        /// Draw the bridge.
        /// </summary>
        public void Draw()
        {
            // The layers are requested in this order: background, viewscreen content, bridge scene
            // and crew, then panel and UI. DrawBridge also advances crew animation, so it runs
            // exactly once per Draw.
            SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
            this.DrawViewScreenEntity();
            this.DrawBridge();

            // draw control panels
            if (GameState.actionStations)
            {
                // Self-destruct takes over the panel only while action stations is on. With action
                // stations off, DrawSelfDestruct is never called even if the destruction system is
                // on.
                if (GameState.destructionSystemOn)
                {
                    this.DrawSelfDestruct();
                }
                else
                {
                    // Unlike the general stats panel, the action stations and self-destruct panels
                    // are drawn whether or not ProgramState.showUi is set.
                    this.DrawActionStations();
                }
            }
            else
            {
                if (ProgramState.showUi)
                {
                    // Stats appear only when action stations is off and the UI is shown; with
                    // showUi off the panel area is left empty.
                    this.DrawSystemStats();
                }
            }

            if (ProgramState.showUi)
            {
                // The shared controls, transmissions and chatter depend on the same showUi flag,
                // which is checked separately from the panel choice above.
                this.DrawUi();
            }
        }

        /// <summary>
        /// Draw the entity that is in the viewscreen.
        /// </summary>
        private void DrawViewScreenEntity()
        {
            // get system graphics
            System system = GameUtil.GetCurrentSystem();

            // get current entity
            Entity entity = GameUtil.GetCurrentEntity();
            // With no current entity the viewscreen shows only the background, though the ram
            // lines below are still drawn when enabled.
            if (entity != null)
            {
                // entity type in entity switch
                switch (entity.type)
                {
                    // Rocks are seven spheres at fixed offsets around the bridge offset, all with
                    // the same first two and last two arguments; only the fifth argument varies,
                    // between 3 and 5.
                    case Constant.BLIP_ROCKS:
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 20, GameState.bridgeDrawOffsetY - 9, 5, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 25, GameState.bridgeDrawOffsetY - 7, 5, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 14, GameState.bridgeDrawOffsetY - 15, 3, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 18, GameState.bridgeDrawOffsetY - 14, 3, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 7, 5, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 19, GameState.bridgeDrawOffsetY - 20, 3, 135, 10);
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 35, GameState.bridgeDrawOffsetY - 20, 5, 135, 10);
                        break;

                    case Constant.BLIP_MOON:
                        SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 12, 135, 10);
                        break;

                    // The planet's look depends on subType. Values 1 to 8 are matched explicitly,
                    // and any other value, including 0 or anything above 8, falls to the default
                    // sphere. Every variant uses the same position and the same fifth argument of
                    // 20.
                    case Constant.BLIP_PLANET:
                        switch (entity.subType)
                        {
                            // rocky
                            case 1:
                                SpaceDrawUtil.DrawSphere(14, 6, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
                                break;

                            // dry
                            case 2:
                                SpaceDrawUtil.DrawSphere(13, 5, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
                                break;

                            // earthlike
                            case 3:
                                SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
                                break;

                            // eggs
                            case 4:
                                // Subtype 4 is the only planet drawn with DrawEgg instead of
                                // DrawSphere, and that call takes six arguments rather than seven.
                                SpaceDrawUtil.DrawEgg(7, 14, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 0);
                                break;

                            // Subtypes 5 to 8 share one appearance.
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                                SpaceDrawUtil.DrawSphere(9, 1, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
                                break;

                            // gas giant
                            default:
                                SpaceDrawUtil.DrawSphere(12, 4, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
                                break;
                        }
                        
                        break;

                    // The sphere is drawn first and then seven rows of ≡ text follow it, from row
                    // offset -13 down to -7. The row widths are 3, 2, 1, 2, 4, 11 and 16
                    // characters, and each row moves left as it widens.
                    case Constant.BLIP_GAS_GIANT:
                        SpaceDrawUtil.DrawSphere(10, 2, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);

                        Graphics2D.DrawText("≡≡≡", GameState.bridgeDrawOffsetX - 10, GameState.bridgeDrawOffsetY - 13);
                        Graphics2D.DrawText("≡≡", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 12);
                        Graphics2D.DrawText("≡", GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 11);
                        Graphics2D.DrawText("≡≡", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 10);
                        Graphics2D.DrawText("≡≡≡≡", GameState.bridgeDrawOffsetX - 11, GameState.bridgeDrawOffsetY - 9);
                        Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡", GameState.bridgeDrawOffsetX - 22, GameState.bridgeDrawOffsetY - 8);
                        Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡", GameState.bridgeDrawOffsetX - 38, GameState.bridgeDrawOffsetY - 7);
                        break;

                    // satellite
                    case Constant.BLIP_MATERIAL:
                        // Two boxes offset from each other by one cell in each direction, with the
                        // second drawn after the first.
                        Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 13, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 7);
                        Graphics2D.DrawRoundedBox(8, GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 6);
                        // Each material entity passes two consecutive arguments to
                        // GetRandomScrapString, inEntity*2 and inEntity*2+1, so no two entity
                        // indices share an argument. For example, entity 3 uses 6 and 7 and entity
                        // 4 uses 8 and 9.
                        Graphics2D.DrawText(GameUtil.GetRandomScrapString(GameState.inEntity * 2), GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 10);
                        Graphics2D.DrawText(GameUtil.GetRandomScrapString((GameState.inEntity * 2) + 1), GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 9);
                        break;

                    case Constant.BLIP_SHIP:
                        // When varB is 0 the ship is drawn as nested boxes. Otherwise the ship
                        // scene and the pirate frame are drawn over it.
                        if (entity.varB == 0)
                        {
                            // The six boxes are drawn in this order; the last two are 3-by-3 boxes
                            // at x offsets -7 to -5 and +5 to +7 on rows -8 to -6.
                            Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 12, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 8);
                            Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 11, GameState.bridgeDrawOffsetX + 9, GameState.bridgeDrawOffsetY - 7);
                            Graphics2D.DrawRoundedBox(8, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 6);
                            Graphics2D.DrawRoundedBox(9, GameState.bridgeDrawOffsetX - 4, GameState.bridgeDrawOffsetY - 9, GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 7);
                            Graphics2D.DrawRoundedBox(4, GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 8, GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 6);
                            Graphics2D.DrawRoundedBox(4, GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 8, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 6);
                        }
                        else
                        {
                            // The ship scene is drawn before the pirate frame, which is placed
                            // from the bridge offset. This is the only place the pirate field is
                            // read.
                            ImageDrawUtil.DrawScene(Resource.shipScene);
                            ImageDrawUtil.DrawCharacterFrame(this.pirate, GameState.bridgeDrawOffsetX - 2, GameState.bridgeDrawOffsetY - 15);
                        }
                        break;

                    case Constant.BLIP_STATION:
                        // The city grid is drawn from a fixed corner 30 columns left of and 18
                        // rows above the bridge offset.
                        int screenX = GameState.bridgeDrawOffsetX - 30;
                        int screenY = GameState.bridgeDrawOffsetY - 18;
                        // Systems of types 1, 3 and 7 leave the city unlit. A cell is lit only
                        // when both this flag and the quadrant test agree.
                        bool systemLit = system.type != 1 && system.type != 7 && system.type != 3;

                        // find sun position
                        byte directionOfStar;
                        // The quadrant comes from 360 minus the entity angle. Angle 300 gives 60
                        // and quadrant 2, angle 200 gives 160 and 1, angle 100 gives 260 and 0,
                        // and angle 10 gives 350 and 3. Angle 0 gives 360, which falls to the
                        // final else as 3. Any angle above 360 makes the value negative, which is
                        // below 90 and gives 2.
                        if ((360 - entity.angle) < 90)
                        {
                            directionOfStar = 2;
                        }
                        else if ((360 - entity.angle) >= 90 && (360 - entity.angle) < 180)
                        {
                            directionOfStar = 1;
                        }
                        else if ((360 - entity.angle) >= 180 && (360 - entity.angle) < 270)
                        {
                            directionOfStar = 0;
                        }
                        else
                        {
                            directionOfStar = 3;
                        }

                        // loop through entire city
                        for (int inX = 0; inX < entity.GetEditableWidth(); inX++)
                        {
                            // Every cell of the editable width-by-depth area is visited, and both
                            // sizes are read from the entity on each loop test.
                            for (int inY = 0; inY < entity.GetEditableDepth(); inY++)
                            {
                                // Every branch of the switch assigns lit, so it always has a value
                                // before the draw below.
                                bool lit;
                                // The lit flag depends on the neighbouring column on the
                                // side the quadrant selects. Quadrants 1 and 2 need ground next
                                // door. Quadrants 3 and 0 need empty ground or the grid edge next
                                // door.
                                switch (directionOfStar)
                                {
                                    case 1:
                                        // The inX != 0 test short-circuits, so column 0 never
                                        // reads column -1 and stays unlit in this quadrant.
                                        lit = inX != 0 && entity.GetGroundRaw(inX - 1, inY) != 0;
                                        break;

                                    case 2:
                                        // The guard compares against a fixed 31 rather than the
                                        // editable width. At inX 31 the neighbour read is skipped
                                        // and the cell is unlit.
                                        lit = inX != 31 && entity.GetGroundRaw(inX + 1, inY) != 0;
                                        break;

                                    case 3:
                                        // The left edge counts as empty ground, so column 0 is
                                        // always lit in this quadrant.
                                        lit = inX == 0 || entity.GetGroundRaw(inX - 1, inY) == 0;
                                        break;

                                    default:
                                        // Quadrant 0 and any other value land here. Column 31
                                        // skips the read and is always lit, mirroring quadrant 3
                                        // on the other side.
                                        lit = inX == 31 || entity.GetGroundRaw(inX + 1, inY) == 0;
                                        break;
                                }

                                // get ground at coordinates
                                byte ground = entity.GetGroundRaw(inX, inY);
                                // A ground value of 0 means an empty cell, so nothing is drawn.
                                // Only the lit lookups read neighbouring cells.
                                if (ground > 0)
                                {
                                    // The final lighting needs both flags. For example, in
                                    // quadrant 1 with cell (4, y) non-empty, cell (5, y) gets lit
                                    // true, but in a system of type 7 systemLit is false and the
                                    // call receives false. inX is passed as two separate
                                    // arguments.
                                    TileDrawUtil.DrawAirOnGround(entity, ground, 134, screenX, screenY, inX, inY, inX, (systemLit && lit), 8);
                                }
                            }
                        }
                        break;

                    // the Egg
                    case Constant.BLIP_WORM:
                        // This shape is built from five pairs of filled circles. Each pair is
                        // drawn with first argument 12 and then 4, shifted one column right and
                        // one row down. A circle with first argument 0 and rows of block
                        // characters follow them.
                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 23, GameState.bridgeDrawOffsetY - 15, 6);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 24, GameState.bridgeDrawOffsetY - 14, 6);

                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 19, GameState.bridgeDrawOffsetY - 13, 6);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 20, GameState.bridgeDrawOffsetY - 12, 6);

                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 11, 12);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10, 12);

                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 11, 12);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 10, 12);

                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 17, 12);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 16, 12);

                        SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 17, 12);
                        SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 16, 12);

                        // This centre circle, with size argument 10, comes after the ten paired
                        // circles and before all the text rows.
                        SpaceDrawUtil.DrawFilledCircle(0, GameState.bridgeDrawOffsetX, GameState.bridgeDrawOffsetY - 12, 10);

                        // The block rows mirror each other across the offset: each left row at a
                        // negative x offset has a right row of the same width on the same line at
                        // a positive offset.
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 17);
                        Graphics2D.DrawText("██████", GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 16);
                        Graphics2D.DrawText("█████", GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 15);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 14);
                        Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 13);

                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 17);
                        Graphics2D.DrawText("██████", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 16);
                        Graphics2D.DrawText("█████", GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 15);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 6, GameState.bridgeDrawOffsetY - 14);
                        Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 13);

                        Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 11);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10);
                        Graphics2D.DrawText("████", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 9);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 8);

                        Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 11);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 6, GameState.bridgeDrawOffsetY - 10);
                        Graphics2D.DrawText("████", GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 9);
                        Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 8);
                        break;

                    // Ahab's Egg
                    case Constant.BLIP_WHALE:
                        // Same paired layout as above with other arguments. Three pairs use 9 then
                        // 8 and two use 5 then 8, with size arguments of 6, 7, 10, 12 and 8 in
                        // turn.
                        SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX + 23, GameState.bridgeDrawOffsetY - 15, 6);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 24, GameState.bridgeDrawOffsetY - 14, 6);

                        SpaceDrawUtil.DrawFilledCircle(5, GameState.bridgeDrawOffsetX + 19, GameState.bridgeDrawOffsetY - 13, 7);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 20, GameState.bridgeDrawOffsetY - 12, 7);

                        SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX + 9, GameState.bridgeDrawOffsetY - 11, 10);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 10, 10);

                        SpaceDrawUtil.DrawFilledCircle(5, GameState.bridgeDrawOffsetX - 1, GameState.bridgeDrawOffsetY - 9, 12);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX, GameState.bridgeDrawOffsetY - 8, 12);

                        SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 9, 8);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 8, 8);

                        // The small circle's first argument switches between 3 and 9 with
                        // ProgramState.flash, so it blinks whenever that flag flips between
                        // frames.
                        SpaceDrawUtil.DrawFilledCircle(ProgramState.flash ? (short)3 : (short)9, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 8, 3);
                        break;

                    // cracked Egg
                    case Constant.BLIP_HEART:
                        // Only the same blinking circle as the previous case is drawn, at a
                        // different offset.
                        SpaceDrawUtil.DrawFilledCircle(ProgramState.flash ? (short)3 : (short)9, GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 10, 3);
                        break;
                }
            }

            // draw ram lines
            if (GameState.drawRamLines)
            {
                // Seven steps draw four diagonals of block characters, 28 characters in all, each
                // step moving two columns outward and one row further from the centre. The
                // trailing -14 raises the whole pattern. At i 0 the blocks sit at midScreenX ± 10
                // on rows midScreenY - 17 and midScreenY - 11. At i 6 they reach midScreenX ± 22
                // on rows midScreenY - 23 and midScreenY - 5.
                for (int i = 0; i < 7; i++)
                {
                    Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX - 10 - (i * 2), ProgramState.midScreenY - 3 - i - 14);
                    Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX + 10 + (i * 2), ProgramState.midScreenY - 3 - i - 14);
                    Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX - 10 - (i * 2), ProgramState.midScreenY + 3 + i - 14);
                    Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX + 10 + (i * 2), ProgramState.midScreenY + 3 + i - 14);
                }
            }
        }

        /// <summary>
        /// Draw the bridge itself.
        /// </summary>
        private void DrawBridge()
        {
            // move the crew around
            long timeNow = ProgramUtil.GetMillis();
            // Movement is checked at most once every 500 ms. lastMovementTime starts at 0, so the
            // first check passes once the clock reads at least 500.
            if (timeNow >= this.lastMovementTime + 500L)
            {
                // Crew frames change with a 1-in-2 chance per check while the destruction system
                // is on, and a 1-in-10 chance otherwise.
                if (this.random.Next(GameState.destructionSystemOn ? 2 : 10) == 0)
                {
                    GameUtil.UpdateCrewFrames();
                }

                if (this.random.Next(10) == 0)
                {
                    // The pirate frame is rerolled on its own, independent 1-in-10 roll.
                    this.pirate = GameUtil.GetRandomFrame(3);
                }

                // The timestamp resets on every passing check, even when neither roll succeeds, so
                // the next chance comes 500 ms later.
                this.lastMovementTime = timeNow;
            }

            // draw bridge stuff
            ImageDrawUtil.DrawScene(Resource.bridgeScene);
            // Crew frame 0 is always drawn. Frame 1 is drawn only when crew[1, 0] is positive, so
            // zero or a negative value hides that member.
            ImageDrawUtil.DrawCharacterFrame(GameState.crewFrames[0], 9, 45);
            if (GameState.crew[1, 0] > 0)
            {
                ImageDrawUtil.DrawCharacterFrame(GameState.crewFrames[1], 103, 40);
            }
        }

        /// <summary>
        /// Draw the general system stats, when we're not in combat mode.
        /// </summary>
        private void DrawSystemStats()
        {
            // draw frame
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
            // The title is followed by a separator line on the next row across the panel's inner
            // width, and the further lines below split the panel into sections.
            Graphics2D.DrawText(ProgramState.language.GetText("generalStats"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 6);
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 7, ProgramState.midScreenX + 28, ProgramState.midScreenY + 7);

            // draw system name
            System system = GameUtil.GetCurrentSystem();
            Graphics2D.DrawText(ProgramState.language.GetText("inSystem"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 8);
            Graphics2D.DrawText(system.name, ProgramState.midScreenX - 28, ProgramState.midScreenY + 9);
            Graphics2D.DrawText(ProgramState.language.GetCentreName(system.type), ProgramState.midScreenX - 28, ProgramState.midScreenY + 10);

            // draw targeted entity
            Graphics2D.DrawText(ProgramState.language.GetText("targetEntity"), ProgramState.midScreenX, ProgramState.midScreenY + 8);
            // A targetEntity of -1 or lower means no target and skips the lookup. Any non-negative
            // value is used directly as an index into system.entities, and a null slot draws no
            // name.
            if (GameState.targetEntity > -1)
            {
                Entity target = system.entities[GameState.targetEntity];
                if (target != null)
                {
                    Graphics2D.DrawText(target.name, ProgramState.midScreenX + 1, ProgramState.midScreenY + 9);
                }
            }

            // draw parking orbit toggle
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 11, ProgramState.midScreenX + 28, ProgramState.midScreenY + 11);
            // The label key switches between parkingOrbitOn and parkingOrbitOff, so both keys must
            // exist in the language data.
            Graphics2D.DrawText(ProgramState.language.GetText(GameState.parkingOrbit ? "parkingOrbitOn" : "parkingOrbitOff"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 12);

            // draw docking target
            Entity dockingTarget = GameUtil.GetCurrentEntity(system);
            // The system fetched above is passed in. When no entity comes back, the row under the
            // toggle stays blank.
            if (dockingTarget != null)
            {
                Graphics2D.DrawText(dockingTarget.name, ProgramState.midScreenX - 28, ProgramState.midScreenY + 13);
            }

            // draw tile
            Graphics2D.DrawText(ProgramState.language.GetText("overTile"), ProgramState.midScreenX, ProgramState.midScreenY + 12);
            // transientGroundTile is looked up by name each frame, so the label follows whatever
            // value GameState holds at draw time.
            Graphics2D.DrawText(ProgramState.language.GetTileName(GameState.transientGroundTile), ProgramState.midScreenX + 1, ProgramState.midScreenY + 13);

            // draw petroop
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 14, ProgramState.midScreenX + 28, ProgramState.midScreenY + 14);
            Graphics2D.DrawText(ProgramState.language.GetText("petroop"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 15);
            // The bar outline spans maxPetroop columns from midScreenX - 29. One block per unit of
            // petroop is drawn on row +17 from the same column, so petroop 10 fills midScreenX -
            // 29 through midScreenX - 20.
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 29, ProgramState.midScreenY + 16, ProgramState.midScreenX + GameState.maxPetroop - 29, ProgramState.midScreenY + 19);
            for (short i = 0; i < GameState.petroop; i++)
            {
                Graphics2D.DrawCharacter(13, 0, '█', ProgramState.midScreenX + i - 29, ProgramState.midScreenY + 17);
            }

            // draw chits
            Graphics2D.DrawText(ProgramState.language.GetText("chits"), ProgramState.midScreenX, ProgramState.midScreenY + 15);
            // Chits are shown with a ¢ prefix and the number's default ToString form.
            Graphics2D.DrawText("¢" + GameState.chits.ToString(), ProgramState.midScreenX + 1, ProgramState.midScreenY + 16);
            Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 19, ProgramState.midScreenX + 28, ProgramState.midScreenY + 19);

            // draw action stations button
            Graphics2D.DrawCentreText(ProgramState.language.GetText("actionStations"), ProgramState.midScreenX, ProgramState.midScreenY + 24, 't');
        }

        /// <summary>
        /// Draw the current self-destruct sequence state.
        /// </summary>
        private void DrawSelfDestruct()
        {
            // draw frame
            Graphics2D.DrawRoundedBox(4, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
            // An inner box with first argument 0 is drawn inside the outer one, two columns and
            // one row in on each side.
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 28, ProgramState.midScreenY + 6, ProgramState.midScreenX + 28, ProgramState.midScreenY + 24);

            // draw self-destruct information
            Graphics2D.DrawCentreText(ProgramState.language.GetText("destructTitle"), ProgramState.midScreenX, ProgramState.midScreenY + 6);
            // The title and disclaimer are centred on midScreenX, while the abort label below is
            // left-aligned inside the frame.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("destructDisclaimer"), ProgramState.midScreenX, ProgramState.midScreenY + 8);

            // draw abort button
            Graphics2D.DrawText(ProgramState.language.GetText("destructAbort"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 22, 'b');

            // draw self-destruct code
            switch (GameState.destructionCode)
            {
                // The code appears letter by letter: values 1, 2 and 3 show one, two and three
                // letters, and 0 or any other value shows none.
                case 1:
                    Graphics2D.DrawText("D", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20);
                    break;

                case 2:
                    Graphics2D.DrawText("D E", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20);
                    break;

                case 3:
                    Graphics2D.DrawText("D E A", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20);
                    break;
            }

            // A positive countdown replaces the procedure text. The number is shown in the panel,
            // repeated in two boxes at the top-left and top-right corners, and joined by a block
            // pattern over the viewscreen.
            if (GameState.destructionCountdown > 0)
            {
                Graphics2D.DrawText("T - " + GameState.destructionCountdown.ToString(), ProgramState.midScreenX - 2, ProgramState.midScreenY + 14);
                Graphics2D.DrawRoundedBox(4, 6, 10, 18, 15);
                Graphics2D.DrawRoundedBox(0, 7, 11, 17, 14);
                Graphics2D.DrawText("T - " + GameState.destructionCountdown.ToString(), 9, 12);
                Graphics2D.DrawRoundedBox(4, ProgramState.screenWidth - 18, 10, ProgramState.screenWidth - 6, 15);
                Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - 17, 11, ProgramState.screenWidth - 7, 14);
                // This copy is right-aligned at screenWidth - 10, so its end stays fixed as the
                // number gets shorter.
                Graphics2D.DrawRightText("T - " + GameState.destructionCountdown.ToString(), ProgramState.screenWidth - 10, 12);
                // Each i places a 4-wide, 3-tall block at four points: x = midScreenX - 2 ± 4i, on
                // rows midScreenY ± i minus 13 to 15, so the blocks run out along four diagonals.
                // At i 0 the four points coincide, and at i 9 they sit 36 columns either side.
                // That is 10 × 4 × 3 × 4 = 480 calls per frame.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int k = 13; k <= 15; k++)
                        {
                            Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 - (i * 4) + j, ProgramState.midScreenY - i - k);
                            Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 + (i * 4) + j, ProgramState.midScreenY - i - k);
                            Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 - (i * 4) + j, ProgramState.midScreenY + i - k);
                            Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 + (i * 4) + j, ProgramState.midScreenY + i - k);
                        }
                    }
                }
            }
            else
            {
                // With no countdown running, three procedure lines are shown, and the third passes
                // 30 as a byte argument to GetText.
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure1"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 12);
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure2"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 14);
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure3", (byte)30), ProgramState.midScreenX - 27, ProgramState.midScreenY + 16);
            }
        }

        /// <summary>
        /// Draw the action stations panels.
        /// </summary>
        private void DrawActionStations()
        {
            // get name of current entity
            string name = "nothing";
            // With no current entity, the hail, scan, beam, grab, futon and zap labels all receive
            // the literal "nothing" as the name.
            Entity current = GameUtil.GetCurrentEntity();
            if (current != null)
            {
                name = current.name;
            }

            // draw frame
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
            // Each action row below passes its own trailing character argument, and no two rows
            // share one.
            Graphics2D.DrawText(ProgramState.language.GetText("actionStations"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 6);

            // draw station buttons
            Graphics2D.DrawText(ProgramState.language.GetText("hail", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 8, 'h');
            Graphics2D.DrawText(ProgramState.language.GetText("jam"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 9, 'j');
            Graphics2D.DrawText(ProgramState.language.GetText("scan", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 10, 'n');
            // The shields and parking orbit traffic lights sit two columns left of their labels,
            // on the same rows.
            ImageDrawUtil.DrawTrafficLight(GameState.shields, ProgramState.midScreenX - 29, ProgramState.midScreenY + 12);
            Graphics2D.DrawText(ProgramState.language.GetText("shields"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 12, 'l');
            Graphics2D.DrawText(ProgramState.language.GetText("beamIn", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 13, 'i');
            // The grab option appears only with a current entity, an available body, the grabber and
            // material or a heart.
            if (current != null && GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Constant.ADDON_BEAMER))
            {
                // When any grab condition fails, row 15 is left empty. Row 14 is never used in
                // either case.
                if (current.type == Constant.BLIP_MATERIAL || current.type == Constant.BLIP_HEART)
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("grab", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 15, 'g');
                }
            }
            // The rows from ram onward keep fixed positions whether or not grab is shown.
            Graphics2D.DrawText(ProgramState.language.GetText("ram"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 16, 'p');
            Graphics2D.DrawText(ProgramState.language.GetText("backAway"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 17, 'w');
            Graphics2D.DrawText(ProgramState.language.GetText("evasiveManeuvers"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 18, 's');
            ImageDrawUtil.DrawTrafficLight(GameState.parkingOrbit, ProgramState.midScreenX - 29, ProgramState.midScreenY + 19);
            Graphics2D.DrawText(ProgramState.language.GetText("parkingOrbit"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 19, 'k');
            Graphics2D.DrawText(ProgramState.language.GetText("fireFutons", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 20, 'f');
            Graphics2D.DrawText(ProgramState.language.GetText("zap", name), ProgramState.midScreenX - 27, ProgramState.midScreenY + 21, 'z');
            Graphics2D.DrawText(ProgramState.language.GetText("destruct"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 22, 'd');

            // draw shields status
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX + 14, ProgramState.midScreenY + 6, ProgramState.midScreenX + 28, ProgramState.midScreenY + 24);
            // When shields are up, a two-circle ring is drawn under the label. The ▲ character is
            // drawn afterwards in both states, at the ring's centre.
            if (GameState.shields)
            {
                SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX + 21, ProgramState.midScreenY + 9, 4);
                SpaceDrawUtil.DrawFilledCircle(1, ProgramState.midScreenX + 21, ProgramState.midScreenY + 9, 3);
                Graphics2D.DrawCentreText(ProgramState.language.GetText("shieldsUp"), ProgramState.midScreenX + 21, ProgramState.midScreenY + 12);
            }
            else
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("shieldsDown"), ProgramState.midScreenX + 21, ProgramState.midScreenY + 12);
            }
            Graphics2D.DrawCharacter(15, '▲', ProgramState.midScreenX + 21, ProgramState.midScreenY + 9);

            // draw general stats button
            Graphics2D.DrawCentreText(ProgramState.language.GetText("generalStats"), ProgramState.midScreenX, ProgramState.midScreenY + 24, 't');
        }

        /// <summary>
        /// Draw the common UI on the screen.
        /// </summary>
        private void DrawUi()
        {
            // The order is the quit button, the right-hand panel, new transmissions, then bridge
            // chatter.
            DrawContextControls();
            DrawGeneralControls();

            // draw new transmissions
            UiUtil.DrawTransmissions();

            // draw bridge chat
            DrawBridgeChatter();
        }

        /// <summary>
        /// Draw context-based controls.
        /// </summary>
        private void DrawContextControls()
        {
            // draw quit button
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
            // The quit box spans columns 0 to 16 over the bottom four rows, with its label on the
            // second-to-last row.
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        /// <summary>
        /// Draw the general buttons that are always actions on hand.
        /// </summary>
        private void DrawGeneralControls()
        {
            // draw panel
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 9, ProgramState.screenWidth, ProgramState.screenHeight);

            // draw general status
            Graphics2D.DrawText(ProgramState.language.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 8, '`');
            // The ‼ marker is added when flashTransmission is false and left off when it is true.
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions") + (GameState.flashTransmission ? "" : "‼"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, 'r');
            Graphics2D.DrawText(ProgramState.language.GetText("readyroom"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'a');
            Graphics2D.DrawText(ProgramState.language.GetText("quarters"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'u');
            // The overview entry is hidden while the destruction system is on, which leaves its
            // row blank between quarters and cargo bay.
            if (!GameState.destructionSystemOn)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
            }
            Graphics2D.DrawText(ProgramState.language.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
        }

        /// <summary>
        /// Draw the bridge chat.
        /// </summary>
        private void DrawBridgeChatter()
        {
            // height counts only the messages actually drawn, so null entries leave no gap.
            // Messages stack three rows apart from row 4, giving rows 4, 7, 10 and so on.
            byte height = 0;

            // left
            foreach (string chat in GameState.leftBridgeChat)
            {
                if (chat != null)
                {
                    Graphics2D.DrawMultilineButton(chat, ProgramState.actionInterfaceColour, 1, 4 + (height * 3), 1);
                    height++;
                }
            }

            // right
            height = 0;
            // The right column restarts at row 4, and each message starts at a column worked out
            // from its length so it ends near the right edge. With a screenWidth of 120, a
            // 20-character message starts at column 96.
            foreach (string chat in GameState.rightBridgeChat)
            {
                if (chat != null)
                {
                    Graphics2D.DrawMultilineButton(chat, ProgramState.actionInterfaceColour, ProgramState.screenWidth - 4 - chat.Length, 4 + (height * 3), 1);
                    height++;
                }
            }
        }
    }
}
