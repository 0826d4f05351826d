/*
 * Renders the galaxy map each frame: a scrolling star field behind a galaxy graphic, the links
 * between systems, the systems themselves, flag markers and the ship arrow at screen centre. When
 * the UI is shown, it also draws a menu panel and an edge marker pointing toward the current
 * transmission's system. Each world position becomes a screen cell by subtracting the camera
 * offset GameState.cosmosPosX/Z and adding the screen midpoint, which puts the camera point at the
 * screen centre. Draw runs the layers in a fixed order, so later layers overwrite earlier ones in
 * shared cells. The only state held here is the star grid, built once at construction; everything
 * else is read from GameState and ProgramState.
 */
using System;

namespace Game
{
    class CosmosRenderer
    {
        /// <summary>
        /// Layer order matters: stars, then links, systems, flags and the ship arrow, with the UI
        /// last so menu text stays readable over the map. The current system is fetched once here
        /// and passed to both DrawSystems and DrawUi.
        /// </summary>
        public void Draw()
        {
            var inSystem = GameUtil.GetCurrentSystem();
            
            DrawStars();
            DrawSystems(inSystem);
            DrawFlags();
            DrawEntities();
            
            if (ProgramState.showUi)
            {
                DrawUi(inSystem);
            }
        }

        /// <summary>
        /// Stars are picked by cell position, not at random, so the same cells light up every
        /// frame. starNumber rises once per column and once per cell. For example, in column 0 it
        /// reaches 13 at z = 11, so that cell passes the modulo test if the grid marks a star
        /// there.
        /// </summary>
        private void DrawStars()
        {
            int starNumber = 0;
            for (short x = 0; x < ProgramState.screenWidth; x++)
            {
                starNumber++;
                for (short z = 0; z < ProgramState.screenHeight; z++)
                {
                    starNumber++;
                    // Only cells that hold a star in the grid and fall on every 13th count are
                    // drawn, which thins the field out.
                    if (stars[x, z] > 0 && starNumber % 13 == 0)
                    {
                        // Unlike systems, stars get no mid-screen offset; they simply scroll
                        // opposite to the camera.
                        var posX = x - GameState.cosmosPosX;
                        var posZ = z - GameState.cosmosPosZ;
                        // Wraps the shifted position back onto the screen so the field tiles as
                        // the camera moves. With a width of 80, x = 5 and cosmosPosX = 10, posX
                        // starts at -5 and wraps to 75.
                        while (posX < 0)
                        {
                            posX += ProgramState.screenWidth;
                        }

                        while (posX >= ProgramState.screenWidth)
                        {
                            posX -= ProgramState.screenWidth;
                        }

                        while (posZ < 0)
                        {
                            posZ += ProgramState.screenHeight;
                        }

                        while (posZ >= ProgramState.screenHeight)
                        {
                            posZ -= ProgramState.screenHeight;
                        }

                        // The count picks a colour from 7 and a glyph from 10. For starNumber 13,
                        // that is colour index 6 and glyph index 3.
                        Graphics2D.DrawCharacter(
                            SpaceDrawUtil.GetGalaxyColour(starNumber % 7),
                            ProgramState.wipeColour,
                            SpaceDrawUtil.GetGalaxyCharacter(starNumber % 10),
                            posX,
                            posZ
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Draws the galaxy backdrop and every system link, then highlighted links and arrows
        /// around the current system when the camera is centred on it, then the system glyphs, and
        /// finally a flashing name label.
        /// </summary>
        private void DrawSystems(System inSystem)
        {
            var transmission = GameUtil.GetCurrentTransmission();
            
            // The galaxy graphic is centred on world origin (0,0), placed through the same camera
            // transform as the systems.
            SpaceDrawUtil.DrawGalaxy(
                0 - GameState.cosmosPosX + ProgramState.midScreenX,
                0 - GameState.cosmosPosZ + ProgramState.midScreenY,
                120,
                GameState.galaxyAngle
            );
            
            // Each link is split at its midpoint and drawn as two halves, with 0 on the first half
            // and 1 on the second. North and east links run from this system outward, while south
            // and west links run from the neighbour toward this system. So every link is traced
            // south-to-north or west-to-east, whichever end lists it. When two systems list each
            // other, the same two segments are drawn twice.
            for (var i = 0; i < GameState.systemCount; i++)
            {
                var system = GameState.systems[i];
                var posX = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var posZ = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;

                // -1 marks no neighbour in that direction; the null check also skips an empty
                // array slot.
                if (system.n != -1)
                {
                    var northSystem = GameState.systems[system.n];
                    if (northSystem != null)
                    {
                        var nPosX = northSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var nPosZ = northSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        // Integer division rounds the midpoint toward zero. For example, ends at x
                        // 3 and 6 give a midpoint of 4.
                        var mPosX = (nPosX + posX) / 2;
                        var mPosZ = (nPosZ + posZ) / 2;
                        Graphics2D.DrawLine(8, posX, posZ, mPosX, mPosZ, 0);
                        Graphics2D.DrawLine(8, mPosX, mPosZ, nPosX, nPosZ, 1);
                    }
                }
                if (system.s != -1)
                {
                    var southSystem = GameState.systems[system.s];
                    if (southSystem != null)
                    {
                        var sPosX = southSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var sPosZ = southSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var mPosX = (sPosX + posX) / 2;
                        var mPosZ = (sPosZ + posZ) / 2;
                        Graphics2D.DrawLine(8, sPosX, sPosZ, mPosX, mPosZ, 0);
                        Graphics2D.DrawLine(8, mPosX, mPosZ, posX, posZ, 1);
                    }
                }
                if (system.e != -1)
                {
                    var eastSystem = GameState.systems[system.e];
                    if (eastSystem != null)
                    {
                        var ePosX = eastSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var ePosZ = eastSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var mPosX = (ePosX + posX) / 2;
                        var mPosZ = (ePosZ + posZ) / 2;
                        Graphics2D.DrawLine(8, posX, posZ, mPosX, mPosZ, 0);
                        Graphics2D.DrawLine(8, mPosX, mPosZ, ePosX, ePosZ, 1);
                    }
                }
                if (system.w != -1)
                {
                    var westSystem = GameState.systems[system.w];
                    if (westSystem != null)
                    {
                        var wPosX = westSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var wPosZ = westSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var mPosX = (wPosX + posX) / 2;
                        var mPosZ = (wPosZ + posZ) / 2;
                        Graphics2D.DrawLine(8, wPosX, wPosZ, mPosX, mPosZ, 0);
                        Graphics2D.DrawLine(8, mPosX, mPosZ, posX, posZ, 1);
                    }
                }
            }
            
            var inSystemPosX = inSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
            var inSystemPosZ = inSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
            // The camera is on the current system only when its screen cell is exactly the screen
            // centre.
            var atCurrentSystem = false;
            if (inSystemPosX == ProgramState.midScreenX && inSystemPosZ == ProgramState.midScreenY)
            {
                atCurrentSystem = true;
            }
            else
            {
                // When the camera has panned away, a colour 10 line joins the screen centre (the
                // ship) to the current system.
                Graphics2D.DrawLine(10, ProgramState.midScreenX,
                    ProgramState.midScreenY, inSystemPosX, inSystemPosZ);
            }
            
            // Over the grey links, the current system's links are redrawn in colour 1, with a
            // direction arrow at each link's midpoint. These use the same south-to-north and
            // west-to-east ordering as the first pass.
            if (atCurrentSystem && ProgramState.showUi)
            {
                if (inSystem.n > -1 && GameState.systems[inSystem.n] != null)
                {
                    var nPosX = GameState.systems[inSystem.n].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var nPosZ = GameState.systems[inSystem.n].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var mPosX = (nPosX + inSystemPosX) / 2;
                    var mPosZ = (nPosZ + inSystemPosZ) / 2;
                    
                    Graphics2D.DrawLine(1, inSystemPosX, inSystemPosZ, mPosX, mPosZ, 0);
                    Graphics2D.DrawLine(1, mPosX, mPosZ, nPosX, nPosZ, 1);
                    Graphics2D.DrawCharacter(10, '↑', mPosX, mPosZ);
                }

                if (inSystem.s > -1 && GameState.systems[inSystem.s] != null)
                {
                    var sPosX = GameState.systems[inSystem.s].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var sPosZ = GameState.systems[inSystem.s].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var mPosX = (sPosX + inSystemPosX) / 2;
                    var mPosZ = (sPosZ + inSystemPosZ) / 2;
                    
                    Graphics2D.DrawLine(1, sPosX, sPosZ, mPosX, mPosZ, 0);
                    Graphics2D.DrawLine(1, mPosX, mPosZ, inSystemPosX, inSystemPosZ, 1);
                    Graphics2D.DrawCharacter(10, '↓', mPosX, mPosZ);
                }

                if (inSystem.e > -1 && GameState.systems[inSystem.e] != null)
                {
                    var ePosX = GameState.systems[inSystem.e].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var ePosZ = GameState.systems[inSystem.e].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var mPosX = (ePosX + inSystemPosX) / 2;
                    var mPosZ = (ePosZ + inSystemPosZ) / 2;
                    
                    Graphics2D.DrawLine(1, ePosX, ePosZ, mPosX, mPosZ, 0);
                    Graphics2D.DrawLine(1, mPosX, mPosZ, inSystemPosX, inSystemPosZ, 1);
                    Graphics2D.DrawCharacter(10, '→', mPosX, mPosZ);
                }

                if (inSystem.w > -1 && GameState.systems[inSystem.w] != null)
                {
                    var wPosX = GameState.systems[inSystem.w].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var wPosZ = GameState.systems[inSystem.w].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var mPosX = (wPosX + inSystemPosX) / 2;
                    var mPosZ = (wPosZ + inSystemPosZ) / 2;
                    
                    Graphics2D.DrawLine(1, wPosX, wPosZ, mPosX, mPosZ, 0);
                    Graphics2D.DrawLine(1, mPosX, mPosZ, inSystemPosX, inSystemPosZ, 1);
                    Graphics2D.DrawCharacter(10, '←', mPosX, mPosZ);
                }
            }

            // Systems are drawn after all links so each glyph sits on top of the line ends meeting
            // at it.
            for (var i = 0; i < GameState.systemCount; i++)
            {
                var system = GameState.systems[i];
                var systemPosX = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                // If the type has no entry, TryGetValue leaves centreCharacter as the default
                // '\0'.
                Constant.CENTRE_CHARACTERS.TryGetValue(system.type, out char centreCharacter);
                
                // The background colour comes from the system's space colour, and any unmatched
                // value stays at 0.
                short colour = 0;
                switch (system.spaceColour)
                {
                    case Constant.SPACE_BLACK: colour = 0; break;
                    case Constant.SPACE_BLUE: colour = 1; break;
                    case Constant.SPACE_GREY: colour = 8; break;
                    case Constant.SPACE_PURPLE: colour = 5; break;
                }
                
                // Foreground is 8 for visited systems and 15 for unvisited ones. The
                // transmission's target system swaps its background to 1 on flash frames, so it
                // blinks while the UI is shown.
                if (transmission != null && transmission.systemIndex == i && ProgramState.showUi)
                {
                    Graphics2D.DrawCharacter(system.visited ? (short) 8 : (short) 15,
                        ProgramState.flash ? (short) 1 : colour, centreCharacter, systemPosX, systemPosZ);
                }
                else
                {
                    Graphics2D.DrawCharacter(system.visited ? (short) 8 : (short) 15,
                        colour, centreCharacter, systemPosX, systemPosZ);
                }
            }

            // The current system's name appears one cell right and one cell below it, and only on
            // flash frames, so it blinks.
            if (atCurrentSystem && ProgramState.showUi && ProgramState.flash)
            {
                inSystem = GameUtil.GetCurrentSystem();
                var systemPosX = inSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = inSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                Graphics2D.DrawText(inSystem.name, systemPosX + 1, systemPosZ + 1);
            }
        }

        /// <summary>
        /// Runs after DrawSystems, so each diamond lands one row above its system. Flag 0 means no
        /// flag, and any positive flag indexes FLAG_COLOURS for the diamond colour.
        /// </summary>
        private void DrawFlags()
        {
            for (var i = 0; i < GameState.systemCount; i++)
            {
                var system = GameState.systems[i];
                var systemPosX = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.flag > 0)
                {
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[system.flag], 0, '♦', systemPosX, systemPosZ - 1);
                }
            }
        }

        /// <summary>
        /// Recursively draws links outward from a system. The direction codes are 0 north, 1 east,
        /// 2 south and 3 west, and the same codes are passed as the last DrawLine argument. Each
        /// recursive call passes the opposite code as excludeDirection, so the neighbour skips the
        /// link leading straight back.
        /// </summary>
        private void DrawLines(int systemIndex, byte excludeDirection)
        {
            var system = GameState.systems[systemIndex];
            // The starting system's own links are colour 1 when it is the current system and the
            // UI is shown, otherwise grey 8.
            var colour = systemIndex == GameState.inSystem && ProgramState.showUi ? (short) 1 : (short) 8;
            var posX = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
            var posZ = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
            
            if (excludeDirection != 0 && system.n > -1)
            {
                var directionSystemIndex = system.n;
                var directionSystem = GameState.systems[directionSystemIndex];
                var directionSystemPosX = directionSystem.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var directionSystemPosZ = directionSystem.z - GameState.cosmosPosZ + ProgramState.midScreenY;

                // A link into the current system is always drawn in colour 1. It gets an arrow
                // glyph one cell down and right of this system, facing the opposite way to the
                // link.
                if (system.n == GameState.inSystem && ProgramState.showUi)
                {
                    Graphics2D.DrawLine(1, posX, posZ, directionSystemPosX, directionSystemPosZ, 0);
                    Graphics2D.DrawCharacter(10, '↓', posX + 1, posZ + 1);
                }
                else
                {
                    Graphics2D.DrawLine(colour, posX, posZ, directionSystemPosX, directionSystemPosZ, 0);
                }

                DrawLines(system.n, 2);
            }

            if (excludeDirection != 2 && system.s > -1)
            {
                var systemPosX = GameState.systems[system.s].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = GameState.systems[system.s].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.s == GameState.inSystem && ProgramState.showUi)
                {
                    Graphics2D.DrawLine(1, posX, posZ, systemPosX, systemPosZ, 2);
                    Graphics2D.DrawCharacter(10, '↑', posX + 1, posZ + 1);
                }
                else
                {
                    Graphics2D.DrawLine(colour, posX, posZ, systemPosX, systemPosZ, 2);
                }

                DrawLines(system.s, 0);
            }

            if (excludeDirection != 1 && system.e > -1)
            {
                var systemPosX = GameState.systems[system.e].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = GameState.systems[system.e].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.e == GameState.inSystem && ProgramState.showUi)
                {
                    Graphics2D.DrawLine(1, posX, posZ, systemPosX, systemPosZ, 1);
                    Graphics2D.DrawCharacter(10, '←', posX + 1, posZ + 1);
                }
                else
                {
                    Graphics2D.DrawLine(colour, posX, posZ, systemPosX, systemPosZ, 1);
                }

                DrawLines(system.e, 3);
            }

            if (excludeDirection != 3 && system.w > -1)
            {
                var systemPosX = GameState.systems[system.w].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = GameState.systems[system.w].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.w == GameState.inSystem && ProgramState.showUi)
                {
                    Graphics2D.DrawLine(1, posX, posZ, systemPosX, systemPosZ, 3);
                    Graphics2D.DrawCharacter(10, '→', posX + 1, posZ + 1);
                }
                else
                {
                    Graphics2D.DrawLine(colour, posX, posZ, systemPosX, systemPosZ, 3);
                }

                DrawLines(system.w, 1);
            }
        }
        
        /// <summary>
        /// Drawn after systems, so the ship arrow replaces whatever system glyph sits at the screen
        /// centre. GetArrow4 maps shipDirection to the glyph.
        /// </summary>
        private void DrawEntities()
        {
            Graphics2D.DrawCharacter(15, Graphics2D.GetArrow4(GameState.shipDirection), ProgramState.midScreenX, ProgramState.midScreenY);
        }

        /// <summary>
        /// Draws the transmission edge marker first, so the header button and bottom-left panel
        /// drawn afterwards cover it where they overlap.
        /// </summary>
        private void DrawUi(System inSystem)
        {
            Constant.CENTRE_CHARACTERS.TryGetValue(inSystem.type, out char centreCharacter);
            
            DrawTransmissionMarker();
            
            // The header button shows the current system's type glyph and name in the top-left
            // corner, with its flag diamond, if any, at column 2, row 1.
            Graphics2D.DrawButton(centreCharacter + " " + inSystem.name, ProgramState.actionInterfaceColour, 0, 0);
            if (inSystem.flag > 0)
            {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[inSystem.flag], '♦', 2, 1);
            }

            // The panel spans columns 0–16 and the bottom seven rows. Its key hints sit on rows
            // screenHeight-6 to screenHeight-2, and row screenHeight-3 is left empty.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 7,
                16, ProgramState.screenHeight);
            
            // Worm-hole travel is only offered in type 3 systems, and only when the worm hole
            // add-on is installed.
            if (inSystem.type == 3 && AttributeUtil.Contains(GameState.addons, (byte)Constant.AddonType.WormHole))
            {
                Graphics2D.DrawText(ProgramState.language.GetText("wormHoleTravel"),
                    1, ProgramState.screenHeight - 6, 'h');
            }
            Graphics2D.DrawText(ProgramState.language.GetText("flagSystem"), 1, ProgramState.screenHeight - 5, 'f');
            // The zoom-in hint appears only when GameState.systemAvailable is set.
            if (GameState.systemAvailable)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("zoomIn"), 1, ProgramState.screenHeight - 4, 'i');
            }

            Graphics2D.DrawText(ProgramState.language.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');

            // The pan button sits just right of the panel, at column 18. It needs petroop above
            // zero and CanPerform(1) to pass.
            if (GameState.petroop > 0 && ActionUtil.CanPerform(1))
            {
                Graphics2D.DrawButton(ProgramState.language.GetText("pan"), ProgramState.actionInterfaceColour,
                    18, ProgramState.screenHeight - 3);
            }
        }

        /// <summary>
        /// Draws a blinking arrow on the screen border pointing toward the transmission's system,
        /// but only when that system lies off-screen; a systemIndex of -1 means no target.
        /// </summary>
        private void DrawTransmissionMarker()
        {
            Transmission transmission = GameUtil.GetCurrentTransmission();
            
            if (transmission != null && transmission.systemIndex > -1)
            {
                var system = GameState.systems[transmission.systemIndex];
                var systemPosX = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var systemPosZ = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (systemPosX < 0 || systemPosX >= ProgramState.screenWidth || systemPosZ < 0 || systemPosZ >= ProgramState.screenHeight)
                {
                    // The angle comes from the target's offset relative to the screen centre.
                    var angle = ProgramUtil.ATanFull(systemPosX - ProgramState.midScreenX, systemPosZ - ProgramState.midScreenY);
                    // Stepping a full screen width and height from the centre always overshoots
                    // the screen, and the clamps below pull the point back onto the border. At an
                    // angle of 90 degrees, sin is 1, so with a width of 80 and midScreenX 40,
                    // drawPosX is -40 and clamps to 0. Cos is 0, so drawPosY stays at midScreenY
                    // and the marker sits at the middle of the left edge.
                    var drawPosX = (int) (ProgramState.midScreenX - Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * ProgramState.screenWidth);
                    var drawPosY = (int) (ProgramState.midScreenY - Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * ProgramState.screenHeight);
                    if (drawPosX < 0)
                    {
                        drawPosX = 0;
                    }

                    if (drawPosY < 0)
                    {
                        drawPosY = 0;
                    }

                    if (drawPosX > ProgramState.screenWidth - 1)
                    {
                        drawPosX = ProgramState.screenWidth - 1;
                    }

                    if (drawPosY > ProgramState.screenHeight - 1)
                    {
                        drawPosY = ProgramState.screenHeight - 1;
                    }
                    
                    // Foreground and background swap between 1 and 15 on flash frames, and the
                    // arrow glyph is chosen from the same angle.
                    Graphics2D.DrawCharacter(ProgramState.flash ? (short) 1 : (short) 15,
                        ProgramState.flash ? (short) 15 : (short) 1,
                        Graphics2D.GetArrowDirection((int) angle), drawPosX, drawPosY);
                }
            }
        }

        /// <summary>
        /// Star grid sized from the screen dimensions when the renderer is created. DrawStars
        /// indexes it with the current screenWidth and screenHeight, so it relies on those still
        /// matching the size it was built with.
        /// </summary>
        private readonly byte[,] stars = InitialisationUtil.GenerateStarField(
            ProgramState.screenWidth, ProgramState.screenHeight);
    }
}
