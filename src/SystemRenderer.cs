/*
 * Draws one frame of the in-system view onto a character grid, layering a scrolling star field,
 * particles, the system's central body, its entities, the player's ship and an optional interface
 * overlay. Draw is the only public entry point: it first picks the background colour for the
 * current system and stores it in ProgramState.wipeColour, which later steps read, then runs the
 * private drawing steps back to front so that later layers overwrite earlier cells. World
 * positions become screen cells by subtracting the camera position (GameState.systemPosX and
 * systemPosZ) and adding the screen midpoint, which is why the ship is always drawn at the middle
 * of the screen. The star pattern is generated once, when the renderer is constructed, from the
 * screen size at that moment.
 */
using System;

namespace Game
{
    class SystemRenderer
    {
        /// <summary>
        /// Star grid indexed [column, row]; zero means an empty cell, 1 and 2 pick bright and mid
        /// colours in DrawStars, and any other positive value picks the dim colour.
        /// </summary>
        private byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth, ProgramState.screenHeight);

        /// <summary>
        /// Renders the whole view for the current system; the call order below is the layering
        /// order, so moving a call changes what is drawn on top.
        /// </summary>
        public void Draw()
        {
            System inSystem = GameUtil.GetCurrentSystem();

            // Runs before any drawing because DrawStars, the worm's markers and the UI flag all
            // pass wipeColour as their background; any colour value not listed falls back to 0.
            switch (inSystem.spaceColour)
            {
                default:
                    ProgramState.wipeColour = 0;
                    break;
                case Constant.SPACE_BLUE:
                    ProgramState.wipeColour = 1;
                    break;
                case Constant.SPACE_GREY:
                    ProgramState.wipeColour = 8;
                    break;
                case Constant.SPACE_PURPLE:
                    ProgramState.wipeColour = 5;
                    break;
            }

            // Stars and background particles go first, so the centre body, entities and ship cover
            // them wherever they share a cell.
            DrawStars();
            DrawBackgroundParticles();
            DrawCentre(inSystem);
            DrawEntityExtras(inSystem);
            DrawEntities(inSystem);
            DrawParticles();
            DrawShip();

            // The overlay is drawn last so panels and text sit above the scene.
            if(ProgramState.showUi)
            {
                DrawUi(inSystem);
            }
        }

        /// <summary>
        /// Scrolls the fixed star pattern against the camera and wraps it around the screen edges.
        /// Adding GameState.inSystem shifts the pattern by the current system index, so two systems
        /// viewed from the same camera position show it at different offsets.
        /// </summary>
        private void DrawStars()
        {
            for (short i = 0; i < ProgramState.screenWidth; i++)
            {
                for (short j = 0; j < ProgramState.screenHeight; j++)
                {
                    if (stars[i,j] > 0)
                    {
                        // Example with screenWidth 80: star column 5, system index 2, camera x 10
                        // gives 5 + 2 - 10 = -3, and the first loop below wraps it to 77.
                        int x = i + GameState.inSystem - GameState.systemPosX;
                        int y = j + GameState.inSystem - GameState.systemPosZ;
                        // Loops instead of a single modulo, so an offset of any size, even several
                        // screen widths, is brought back into range one width at a time.
                        while (x < 0)
                        {
                            x += ProgramState.screenWidth;
                        }
                        while (x >= ProgramState.screenWidth)
                        {
                            x -= ProgramState.screenWidth;
                        }
                        while(y < 0)
                        {
                            y += ProgramState.screenHeight;
                        }
                        while(y >= ProgramState.screenHeight)
                        {
                            y -= ProgramState.screenHeight;
                        }
                        // The star takes the system's background colour behind it, so the dot sits
                        // on the same fill as the empty space around it.
                        Graphics2D.DrawCharacter(stars[i, j] == 1 ? (short)15 : stars[i, j] == 2 ? (short)7 : (short)8, ProgramState.wipeColour, '·', x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws gravity particles relative to the camera; null slots and particles whose ticks
        /// have reached zero or below are skipped.
        /// </summary>
        private void DrawBackgroundParticles()
        {
            foreach (var particle in GameState.gravityParticles)
            {
                if (particle != null)
                {
                    if (particle.ticks > 0)
                    {
                        // The particle type indexes both the colour and the character table, so
                        // each type needs an entry in both; the cast drops the fractional part of
                        // the position.
                        Graphics2D.DrawCharacter(Constant.AIR_FRONT_COLOURS[particle.type], Constant.AIR_CHARACTERS[particle.type],
                            ProgramState.midScreenX + (int)particle.x - GameState.systemPosX, ProgramState.midScreenY + (int)particle.y - GameState.systemPosZ);
                    }
                }
            }
        }

        /// <summary>
        /// The central body sits at world origin, so its screen cell is just the negated camera
        /// offset plus the midpoint; with the camera at 0,0 it lands at the screen middle.
        /// </summary>
        private void DrawCentre(System inSystem)
        {
            int x = 0 - GameState.systemPosX + ProgramState.midScreenX;
            int y = 0 - GameState.systemPosZ + ProgramState.midScreenY;
            SpaceDrawUtil.DrawCentre(inSystem.type, x, y, GameState.centreScale);
        }

        /// <summary>
        /// Draws the lines between ships and their targets; world z is used as the screen row, as
        /// everywhere else in this renderer.
        /// </summary>
        private void DrawEntityExtras(System inSystem)
        {
            if (inSystem.entities.Length > 0)
            {
                for (int i = 0; i < inSystem.entities.Length; i++)
                {
                    Entity entity = inSystem.entities[i];
                    if (entity != null)
                    {
                        // Only ships with a target get a connecting line. This runs
                        // before DrawEntities, so the line lies under both end bodies.
                        if (entity.type == Constant.BLIP_SHIP && entity.target != null)
                        {
                            int x = entity.x - GameState.systemPosX + ProgramState.midScreenX;
                            int y = entity.z - GameState.systemPosZ + ProgramState.midScreenY;
                            int x2 = entity.target.x - GameState.systemPosX + ProgramState.midScreenX;
                            int y2 = entity.target.z - GameState.systemPosZ + ProgramState.midScreenY;

                            Graphics2D.DrawLine((short)4, x, y, x2, y2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each non-null entity at its screen cell, chosen by type; every branch draws an
        /// optional flashing highlight first, then the body, then the flag and label when the UI is
        /// shown.
        /// </summary>
        private void DrawEntities(System inSystem)
        {
            // Fetched once per frame; an entity gets the flashing highlight only when this
            // transmission names the current system and this entity's index, the flash phase is on
            // and the UI is visible.
            Transmission selectedTransmission = GameUtil.GetCurrentTransmission();
            // System types 1, 7 and 3 draw moons, planets and gas giants as flat filled circles
            // instead of shaded spheres. Type 7 and type 3 are also the types the UI titles as
            // nebula and worm hole.
            bool drawThreeDimensionalObject = inSystem.type != 1 && inSystem.type != 7 && inSystem.type != 3;
            if (inSystem.entities.Length > 0)
            {
                for (int i = 0; i < inSystem.entities.Length; i++)
                {
                    Entity entity = inSystem.entities[i];
                    if (entity != null)
                    {
                        // Screen cell from world x and z, measured from the camera and centred on
                        // the screen.
                        int drawX = entity.x - GameState.systemPosX + ProgramState.midScreenX;
                        int drawY = entity.z - GameState.systemPosZ + ProgramState.midScreenY;

                        // GameState.targetEntity holds an entity index; the target gets a line
                        // from the ship at screen centre, drawn before the body so the body covers
                        // its end.
                        if (i == GameState.targetEntity && ProgramState.showUi)
                        {
                            // Skips the line when the target sits exactly on the ship's cell,
                            // where it would have zero length.
                            if (drawX != ProgramState.midScreenX || drawY != ProgramState.midScreenY)
                            {
                                Graphics2D.DrawLine((short)10, ProgramState.midScreenX, ProgramState.midScreenY, drawX, drawY);
                            }
                        }

                        switch (entity.type)
                        {
                            // Any type without its own case: four arrows one cell out around a
                            // single glyph.
                            default:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    Graphics2D.DrawCharacter((short)1, '►', drawX - 1, drawY);
                                    Graphics2D.DrawCharacter((short)1, '◄', drawX + 1, drawY);
                                    Graphics2D.DrawCharacter((short)1, '▼', drawX, drawY - 1);
                                    Graphics2D.DrawCharacter((short)1, '▲', drawX, drawY + 1);
                                }

                                // If the type has no entry in the map, TryGetValue leaves
                                // character as '\0'.
                                Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out char character);
                                Graphics2D.DrawCharacter((short)15, character, drawX, drawY);

                                if (ProgramState.showUi)
                                {
                                    // The flag diamond goes directly below the glyph, and the name
                                    // starts one column to its right on that same row.
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }

                                    Graphics2D.DrawColouredText(entity.name, 10, drawX + 1, drawY + 1);
                                }

                                break;
                            // Rocks fill a 3×3 block from drawX-1 to drawX+1 and drawY-1 to
                            // drawY+1, so the highlight arrows sit two cells out, clear of the
                            // block.
                            case Constant.BLIP_ROCKS:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    Graphics2D.DrawCharacter((short)1, '►', drawX - 2, drawY);
                                    Graphics2D.DrawCharacter((short)1, '◄', drawX + 2, drawY);
                                    Graphics2D.DrawCharacter((short)1, '▼', drawX, drawY - 2);
                                    Graphics2D.DrawCharacter((short)1, '▲', drawX, drawY + 2);
                                }

                                for(int j = 0; j < 3; j++)
                                {
                                    for (int k = 0; k < 3; k++)
                                    {
                                        // The seed mixes the entity index with the cell: for
                                        // entity 2 at j = 1, k = 2 it is 2 + 3 + 18 = 23, and the
                                        // nine cells of one rock field get nine distinct seeds
                                        // from 0 to 24 above the index.
                                        Graphics2D.DrawCharacter(SpaceDrawUtil.GetRandomRockColour(i + (j * 3) + (k*9)), SpaceDrawUtil.GetRandomRockCharacter(i + (j * 3) + (k*9)), drawX + j - 1, drawY + k - 1);
                                    }
                                }
                                
                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        // The diamond lands on the bottom-middle cell of the rock
                                        // block and replaces that rock; the label starts two cells
                                        // right and down, past the block's corner.
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }

                                    Graphics2D.DrawColouredText(entity.name, 10, drawX + 2, drawY + 2);
                                }
                                break;
                            // The highlight is a larger filled circle drawn first, so after the
                            // moon of size 7 is drawn over the size 9 circle, a ring of highlight
                            // colour stays visible around it.
                            case Constant.BLIP_MOON:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    SpaceDrawUtil.DrawFilledCircle(1, drawX, drawY, 9);
                                }

                                // drawThreeDimensionalObject is fixed per system, so every moon,
                                // planet and gas giant in one system uses the same style.
                                if (drawThreeDimensionalObject)
                                {
                                    SpaceDrawUtil.DrawSphere(7, 8, drawX, drawY, 7, entity.angle, entity.distance / 10);
                                }
                                else
                                {
                                    SpaceDrawUtil.DrawFilledCircle(8, drawX, drawY, 7);
                                }

                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }

                                    Graphics2D.DrawColouredText(entity.name, 10, drawX + 1, drawY + 1);
                                }

                                break;
                            // Planets are two layers: a base body of size 10, then a size 9 layer
                            // in a colour chosen by subType, leaving a rim of the base colour; the
                            // size 11 highlight is drawn under both.
                            case Constant.BLIP_PLANET:

                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    SpaceDrawUtil.DrawSphere(1, 9, drawX, drawY, 11, entity.angle, entity.distance / 10);
                                }

                                if (drawThreeDimensionalObject)
                                {
                                    SpaceDrawUtil.DrawSphere(9, 1, drawX, drawY, 10, entity.angle, entity.distance / 10);
                                    // subType 4 is the only shape drawn with DrawEgg, which takes
                                    // no distance value; 5 to 8 reuse the base colours, so their
                                    // rim merges into the body, and the default covers 0,
                                    // negatives and anything above 8.
                                    switch (entity.subType)
                                    {
                                        case 1:
                                            SpaceDrawUtil.DrawSphere(14, 6, drawX, drawY, 9, entity.angle, entity.distance / 10);
                                            break;
                                        case 2:
                                            SpaceDrawUtil.DrawSphere(13, 5, drawX, drawY, 9, entity.angle, entity.distance / 10);
                                            break;
                                        case 3:
                                            SpaceDrawUtil.DrawSphere(7, 8, drawX, drawY, 9, entity.angle, entity.distance / 10);
                                            break;
                                        case 4:
                                            SpaceDrawUtil.DrawEgg(7, 14, drawX, drawY, 9, entity.angle);
                                            break;
                                        case 5:
                                        case 6:
                                        case 7:
                                        case 8:
                                            SpaceDrawUtil.DrawSphere(9, 1, drawX, drawY, 9, entity.angle, entity.distance / 10);
                                            break;
                                        default:
                                            SpaceDrawUtil.DrawSphere(12, 4, drawX, drawY, 9, entity.angle, entity.distance / 10);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Each flat circle uses the second colour of the matching
                                    // sphere call above, for example subType 1 uses 6 here and the
                                    // sphere pair 14 and 6.
                                    SpaceDrawUtil.DrawFilledCircle(1, drawX, drawY, 10);
                                    switch (entity.subType)
                                    {
                                        case 1:
                                            SpaceDrawUtil.DrawFilledCircle(6, drawX, drawY, 9);
                                            break;
                                        case 2:
                                            SpaceDrawUtil.DrawFilledCircle(5, drawX, drawY, 9);
                                            break;
                                        case 3:
                                            SpaceDrawUtil.DrawFilledCircle(8, drawX, drawY, 9);
                                            break;
                                        case 4:
                                            SpaceDrawUtil.DrawFilledCircle(14, drawX, drawY, 9);
                                            break;
                                        case 5:
                                        case 6:
                                        case 7:
                                        case 8:
                                            SpaceDrawUtil.DrawFilledCircle(1, drawX, drawY, 9);
                                            break;
                                        default:
                                            SpaceDrawUtil.DrawFilledCircle(4, drawX, drawY, 9);
                                            break;
                                    }
                                }

                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }

                                    Graphics2D.DrawColouredText(entity.name, 10, drawX + 1, drawY + 1);
                                }
                                break;
                            // The size 13 highlight leaves a two-cell margin around the size 11
                            // body; unlike other bodies, the label here is drawn in colour 15.
                            case Constant.BLIP_GAS_GIANT:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    SpaceDrawUtil.DrawFilledCircle(1, drawX, drawY, 13);
                                }

                                if (drawThreeDimensionalObject)
                                {
                                    SpaceDrawUtil.DrawSphere(10, 2, drawX, drawY, 11, entity.angle, entity.distance / 10);
                                }
                                else
                                {
                                    SpaceDrawUtil.DrawFilledCircle(2, drawX, drawY, 11);
                                }

                                // The ring of radius 19 is drawn after the gas giant and
                                // outside it. The label is then drawn over it.
                                SpaceDrawUtil.DrawCircle((short)15, drawX, drawY, 19, '≡');

                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }

                                    Graphics2D.DrawColouredText(entity.name, 15, drawX + 1, drawY + 1);
                                }
                                break;
                            // The worm is a head sphere plus four smaller spheres spaced three
                            // columns apart; the arrows at -5 and +16 frame that whole width. Like
                            // the whale, it gets only a flag, never a name label.
                            case Constant.BLIP_WORM:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    Graphics2D.DrawCharacter((short)1, '►', drawX - 5, drawY);
                                    Graphics2D.DrawCharacter((short)1, '◄', drawX + 16, drawY);
                                    Graphics2D.DrawCharacter((short)1, '▼', drawX, drawY - 3);
                                    Graphics2D.DrawCharacter((short)1, '▲', drawX, drawY + 3);
                                }

                                SpaceDrawUtil.DrawSphere(12, 4, drawX, drawY, 3, entity.angle, entity.distance / 10);
                                // Each segment's row is drawY plus sin(wormAngle + 30k degrees),
                                // then 0.5 is added before the int cast truncates. Example:
                                // wormAngle 60 gives sin 90° = 1 here, so the row is drawY + 1.5,
                                // cut to drawY + 1; the 30° step between segments makes the body a
                                // wave that moves as wormAngle changes.
                                SpaceDrawUtil.DrawSphere(12, 4, drawX + 3, (int)(drawY + Math.Sin(((GameState.wormAngle + 30) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(12, 4, drawX + 6, (int)(drawY + Math.Sin(((GameState.wormAngle + 60) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(12, 4, drawX + 9, (int)(drawY + Math.Sin(((GameState.wormAngle + 90) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(12, 4, drawX + 12, (int)(drawY + Math.Sin(((GameState.wormAngle + 120) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);

                                // Two arrow glyphs three columns left of the head, on the head's
                                // row and the one above it, drawn on the system background colour.
                                Graphics2D.DrawCharacter((short)7, ProgramState.wipeColour, '◄', drawX - 3, drawY - 1);
                                Graphics2D.DrawCharacter((short)7, ProgramState.wipeColour, '◄', drawX - 3, drawY);

                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }
                                }
                                break;
                            // The whale is built like the worm but with 10° phase steps instead of
                            // 30°, so its body bends more gently; segment sizes alternate between
                            // 2 and 3.
                            case Constant.BLIP_WHALE:
                                if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i && ProgramState.showUi)
                                {
                                    Graphics2D.DrawCharacter((short)1, '►', drawX - 5, drawY);
                                    Graphics2D.DrawCharacter((short)1, '◄', drawX + 16, drawY);
                                    Graphics2D.DrawCharacter((short)1, '▼', drawX, drawY - 3);
                                    Graphics2D.DrawCharacter((short)1, '▲', drawX, drawY + 3);
                                }

                                SpaceDrawUtil.DrawSphere(8, 5, drawX, drawY, 2, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(8, 9, drawX + 3, (int)(drawY + Math.Sin(((GameState.whaleAngle + 10) * Constant.DEGREES_TO_RADIANS)) +0.5), 3, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(8, 5, drawX + 6, (int)(drawY + Math.Sin(((GameState.whaleAngle + 20) * Constant.DEGREES_TO_RADIANS)) +0.5), 3, entity.angle, entity.distance / 10);
                                // The blinking symbol uses the same column and angle offset as the
                                // third segment's row, so it is drawn on top of a segment that was
                                // already placed; its colour alternates between 3 and 9 with the
                                // flash phase.
                                Graphics2D.DrawCharacter(ProgramState.flash ? (short)3 : (short)9, '☼', drawX + 3, (int)(drawY + Math.Sin(((GameState.whaleAngle + 20) * Constant.DEGREES_TO_RADIANS)) +0.5));

                                SpaceDrawUtil.DrawSphere(8, 9, drawX + 9, (int)(drawY + Math.Sin(((GameState.whaleAngle + 30) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);
                                SpaceDrawUtil.DrawSphere(8, 5, drawX + 12, (int)(drawY + Math.Sin(((GameState.whaleAngle + 40) * Constant.DEGREES_TO_RADIANS)) +0.5), 2, entity.angle, entity.distance / 10);

                                if (ProgramState.showUi)
                                {
                                    if (entity.flag > 0)
                                    {
                                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', drawX, drawY + 1);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws ship particles at integer world positions relative to the camera; null slots and
        /// particles with no ticks left are skipped.
        /// </summary>
        private void DrawParticles()
        {
            foreach (var particle in GameState.shipParticles)
            {
                if (particle != null)
                {
                    if (particle.ticks > 0)
                    {
                        // Because ticks is already above zero here, the ticks < 4 test below
                        // covers exactly ticks 1, 2 and 3.
                        if (particle.dir == Constant.CENTRE)
                        {
                            // For centre particles, the colour fades to lowColour during their
                            // last 3 ticks.
                            Graphics2D.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '■',
                                ProgramState.midScreenX + particle.x - GameState.systemPosX, ProgramState.midScreenY + particle.y - GameState.systemPosZ);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(particle.colour, '■',
                                ProgramState.midScreenX + particle.x - GameState.systemPosX, ProgramState.midScreenY + particle.y - GameState.systemPosZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ship is always drawn at the screen midpoint as an arrow chosen from
        /// GameState.shipDirection; with shields up, its background alternates between 1 and 9 with
        /// the flash phase.
        /// </summary>
        private void DrawShip()
        {
            if (GameState.shields)
            {
                Graphics2D.DrawCharacter((short)15, ProgramState.flash ? (short)1 : (short)9, Graphics2D.GetArrow12(GameState.shipDirection), ProgramState.midScreenX, ProgramState.midScreenY);
            }
            else
            {
                Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow12(GameState.shipDirection), ProgramState.midScreenX, ProgramState.midScreenY);
            }
        }

        /// <summary>
        /// The title starts at column 1 when the system is flagged, so it begins just after the
        /// diamond in column 0 instead of overwriting it; type 7 and type 3 get their own titles
        /// and every other type uses the generic one.
        /// </summary>
        private void DrawUi(System inSystem)
        {
            if (inSystem.flag > 0)
            {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[inSystem.flag], ProgramState.wipeColour, '♦', 0, 0);
            }

            switch (inSystem.type)
            {
                case 7:
                    Graphics2D.DrawText(ProgramState.language.GetText("nebula", inSystem.name), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
                case 3:
                    Graphics2D.DrawText(ProgramState.language.GetText("wormHole", inSystem.name), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
                default:
                    Graphics2D.DrawText(ProgramState.language.GetText("system", inSystem.name), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
            }

            // The list and rating panel need at least one entity slot; a targetEntity of -1 means
            // nothing is targeted, and the slot at a valid index may still be null, which
            // DrawEntityRating checks.
            if (inSystem.entities.Length > 0)
            {
                DrawEntityList(inSystem);
                if (GameState.targetEntity > -1)
                {
                    DrawEntityRating(inSystem.entities[GameState.targetEntity]);
                }
            }
            // The control panels are drawn on every UI frame, whether or not the system has
            // entities.
            DrawGeneralControls(inSystem);
            DrawContextControls();
        }

        /// <summary>
        /// Draws a right-aligned panel with one row per entity slot at row 2 + i, sized to the
        /// longest name but never narrower than 5. Example: screenWidth 80, longest name 8, 4
        /// slots: the box spans columns 65 to 79 and rows 1 to 7, and entities fill rows 2 to 5;
        /// null slots leave their row blank.
        /// </summary>
        private void DrawEntityList(System inSystem)
        {
            int longestName = 5;
            foreach(Entity entity in inSystem.entities)
            {
                if (entity != null && entity.name.Length > longestName)
                {
                    longestName = entity.name.Length;
                }
            }

            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 7 - longestName, 1, ProgramState.screenWidth - 1, inSystem.entities.Length + 3);
            for (int i = 0; i < inSystem.entities.Length; i++)
            {
                Entity entity = inSystem.entities[i];
                if (entity != null)
                {
                    // Pirate ports are told apart by colour: their glyph is drawn in 4 on frames
                    // where tileFrame is 0 and in 15 otherwise, so it blinks.
                    bool isPirate = GameUtil.IsEntityPiratePort(inSystem, entity);
                    Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out char character);

                    Transmission selectedTransmission = GameUtil.GetCurrentTransmission();
                    // No showUi test is needed here because this method only runs from DrawUi.
                    if (ProgramState.flash && selectedTransmission != null && selectedTransmission.systemIndex == GameState.inSystem && selectedTransmission.entityIndex == i)
                    {
                        // The highlight arrows switch to colour 4 when the panel colour is 1, so
                        // they never share the panel's own colour.
                        Graphics2D.DrawCharacter(ProgramState.neutralInterfaceColour == 1 ? (short)4 : (short)1,
                            '►', ProgramState.screenWidth - 5 - entity.name.Length - 2, 2 + i);
                        Graphics2D.DrawCharacter(ProgramState.neutralInterfaceColour == 1 ? (short)4 : (short)1,
                            '◄', ProgramState.screenWidth - 2, 2 + i);
                    }

                    Graphics2D.DrawCharacter(isPirate && GameState.tileFrame == 0 ? (short)4 : (short)15, character, ProgramState.screenWidth - 4 - entity.name.Length - 1, 2 + i);

                    if (entity.flag > 0)
                    {
                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦',
                            ProgramState.screenWidth - 4 - entity.name.Length, 2 + i);
                    }

                    // Visited entities use the inverse of the panel colour; unvisited ones use 15.
                    Graphics2D.DrawColouredRightText(entity.name, entity.visited ? Colour.Invert(ProgramState.neutralInterfaceColour) : (short)15, ProgramState.screenWidth - 4, 2 + i);

                    // The target arrows are placed from longestName rather than this row's name,
                    // so they sit at the same two columns on every row, just inside the box edges.
                    if (GameState.targetEntity == i)
                    {
                        Graphics2D.DrawCharacter((short)4, '→',
                            ProgramState.screenWidth - 6 - longestName, 2 + i);
                        Graphics2D.DrawCharacter((short)4, '←',
                            ProgramState.screenWidth - 3, 2 + i);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a rating panel for the targeted entity only if at least one of its three ratings
        /// is positive; each bar gets one cell per started 10 points.
        /// </summary>
        private void DrawEntityRating(Entity targetEntity)
        {
            if (targetEntity != null)
            {
                if (targetEntity.ratingScience > 0 || targetEntity.ratingTourism > 0 || targetEntity.ratingProduction > 0)
                {
                    Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, 2, 40, 10);

                    if (targetEntity.flag > 0)
                    {
                        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[targetEntity.flag], '♦', 0, 3);
                    }

                    Graphics2D.DrawText(targetEntity.name, 1, 3);

                    Graphics2D.DrawRightText(ProgramState.language.GetText("science"), 12, 5);
                    Graphics2D.DrawRightText(ProgramState.language.GetText("tourism"), 12, 6);
                    Graphics2D.DrawRightText(ProgramState.language.GetText("production"), 12, 7);

                    Graphics2D.DrawRoundedBox(0, 13, 4, 39, 9);

                    // Example: a rating of 25 runs the loop for i = 0, 10 and 20, drawing three
                    // cells at columns 13, 14 and 15 of its row.
                    for (short i = 0; i < targetEntity.ratingScience; i += 10)
                    {
                        Graphics2D.DrawCharacter((short)9, (short)0, '■', 13 + (i / 10), 5);
                    }
                    for (short i = 0; i < targetEntity.ratingTourism; i += 10)
                    {
                        Graphics2D.DrawCharacter((short)13, (short)0, '■', 13 + (i / 10), 6);
                    }
                    for (short i = 0; i < targetEntity.ratingProduction; i += 10)
                    {
                        Graphics2D.DrawCharacter((short)10, (short)0, '■', 13 + (i / 10), 7);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom-left panel of hotkey actions; each option has a fixed row, so when one is
        /// unavailable its row stays empty and the others do not shift.
        /// </summary>
        private void DrawGeneralControls(System inSystem)
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 8, 16, ProgramState.screenHeight);

            // Worm hole travel is offered only in type 3 systems and only with the worm hole add-on.
            if (inSystem.type == 3 && AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.WormHole))
            {
                Graphics2D.DrawText(ProgramState.language.GetText("wormHoleTravel"), 1, ProgramState.screenHeight - 7, 'h');
            }

            // Zoom in is listed only when GameState.bodyAvailable is set, and zoom out only when
            // at least one transmission exists.
            if(GameState.bodyAvailable)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("zoomIn"), 1, ProgramState.screenHeight - 5, 'i');

            }

            if(GameState.transmissions.Count > 0)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("zoomOut"), 1, ProgramState.screenHeight - 4, 'o');
            }

            // Quit is always listed, on the row just above the panel's bottom edge.
            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
        }

        /// <summary>
        /// Panel of actions for the selection, placed to the right of the general controls in the
        /// action colour; only the go-to entry depends on ActionUtil.CanPerform(2).
        /// </summary>
        private void DrawContextControls()
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 18, ProgramState.screenHeight - 5, 34, ProgramState.screenHeight);
            // The select entry is drawn without a hotkey character, unlike every other entry in
            // both panels.
            Graphics2D.DrawText(ProgramState.language.GetText("select"), 19, ProgramState.screenHeight - 4);
            Graphics2D.DrawText(ProgramState.language.GetText("flagEntity"), 19, ProgramState.screenHeight - 3, 'f');

            if(ActionUtil.CanPerform(2))
            {
                Graphics2D.DrawText(ProgramState.language.GetText("goToEntity"), 19, ProgramState.screenHeight - 2, 'g');
            }
        }
    }
}
