namespace Game
{
    /// <summary>
    /// Draws images, scenes, character portraits and small indicators. Images are colour codes
    /// indexed [x, y], 16 meaning transparent; each console cell shows two pixel rows, so an
    /// image 32 pixels tall takes 16 rows.
    /// </summary>
    class ImageDrawUtil
    {
        /// <summary>
        /// Portrait rows for each species, 7 cells wide: ears or antennae on the top row, which
        /// sits on the frame's border, then the face. The eyes are drawn over the second row.
        /// Species order follows GameUtil.GetRandomFrame: catto, beeboop, vectron, lintorian, grog
        /// A, grog B, doggo.
        /// </summary>
        private static readonly string[,] faces =
        {
            { " ▲   ▲ ", "(     )", "(  ▼  )", " ╘═══╛ " },
            { "   ╥   ", "[     ]", "[ ═══ ]", " ╨   ╨ " },
            { "  ▄█▄  ", "<     >", " < ≡ > ", "  ▀▀▀  " },
            { " ≈≈≈≈≈ ", "{     }", "{  ─  }", " {___} " },
            { " ♠   ♠ ", "(     )", "( ─── )", " (___) " },
            { "  ♣ ♣  ", "/     \\", "\\ ═══ /", " └───┘ " },
            { "▄     ▄", "█     █", "▀  ▼  ▀", "  └─┘  " }
        };

        private static readonly short[] faceColours = { 6, 7, 10, 3, 2, 5, 14 };

        /// <summary>
        /// The 12 border cells of the 5 by 3 spinner, clockwise from the top left, as column and
        /// row offsets.
        /// </summary>
        private static readonly int[,] spinnerCells =
        {
            { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 4, 1 },
            { 4, 2 }, { 3, 2 }, { 2, 2 }, { 1, 2 }, { 0, 2 }, { 0, 1 }
        };

        /// <summary>
        /// Draws an image with its top left at column x, row y; each cell shows two pixels as a
        /// half block, the upper one in front.
        /// </summary>
        public static void DrawImage(short[,] image, int x, int y)
        {
            int height = image.GetLength(1);

            for (int i = 0; i < image.GetLength(0); i++)
            {
                for (int j = 0; j < height; j += 2)
                {
                    short top = image[i, j];
                    short bottom = j + 1 < height ? image[i, j + 1] : Graphics2D.Transparent;

                    // Transparent (16) colours leave the cell's own, so a transparent bottom
                    // pixel keeps the background under the upper half.
                    if (top == Graphics2D.Transparent)
                    {
                        Graphics2D.DrawCharacter(bottom, '▄', x + i, y + j / 2);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter(top, bottom, '▀', x + i, y + j / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the image's opaque pixels into the buffer with its top left at pixel x, y; the
        /// parts that fall outside the buffer are dropped. The intro builds each frame this way.
        /// </summary>
        public static void BufferImage(short[,] buffer, short[,] image, float x, float y)
        {
            for (int i = 0; i < image.GetLength(0); i++)
            {
                for (int j = 0; j < image.GetLength(1); j++)
                {
                    int bufferX = (int)x + i;
                    int bufferY = (int)y + j;

                    if (image[i, j] != Graphics2D.Transparent && bufferX >= 0 && bufferX < buffer.GetLength(0) && bufferY >= 0 && bufferY < buffer.GetLength(1))
                    {
                        buffer[bufferX, bufferY] = image[i, j];
                    }
                }
            }
        }

        public static void WipeBuffer(short[,] buffer, short colour)
        {
            for (int i = 0; i < buffer.GetLength(0); i++)
            {
                for (int j = 0; j < buffer.GetLength(1); j++)
                {
                    buffer[i, j] = colour;
                }
            }
        }

        public static void DrawScene(string[] scene)
        {
            DrawScene(scene, true);
        }

        /// <summary>
        /// Draws a scene's lines from the top left of the screen in light grey. Spaces are
        /// transparent unless transparent is false, when they are drawn blank over what lies
        /// below.
        /// </summary>
        public static void DrawScene(string[] scene, bool transparent)
        {
            for (int y = 0; y < scene.Length; y++)
            {
                for (int x = 0; x < scene[y].Length; x++)
                {
                    if (scene[y][x] != ' ')
                    {
                        Graphics2D.DrawCharacter(7, scene[y][x], x, y);
                    }
                    else if (!transparent)
                    {
                        Graphics2D.DrawCharacter(7, ProgramState.wipeColour, ' ', x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 7 by 4 portrait whose top row (ears, antennae) sits on row y, the top border
        /// of the box the callers draw around it. Frames 0 to 23 are four poses for each of
        /// species 1 to 6 and 27 to 30 the poses for doggos: 0 faces right, 1 left, 2 left with
        /// eyes shut, 3 right with eyes shut. 26 and 31 are a hurt catto and doggo, and 24 and 25
        /// are the two frames of radio static.
        /// </summary>
        public static void DrawCharacterFrame(byte frame, int x, int y)
        {
            if (frame == 24 || frame == 25)
            {
                for (int i = 0; i < 7; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        Graphics2D.DrawCharacter(8, 7, (i + j + frame) % 2 == 0 ? '░' : '▒', x + i, y + j);
                    }
                }

                return;
            }

            int species = frame < 24 ? frame / 4 : frame == 26 ? 0 : 6;
            int pose = frame < 24 ? frame % 4 : frame - 27;

            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 7; i++)
                {
                    if (faces[species, j][i] != ' ')
                    {
                        Graphics2D.DrawCharacter(faceColours[species], faces[species, j][i], x + i, y + j);
                    }
                }
            }

            // Eyes look the way the pose faces, one column off centre.
            int eyeX = x + (pose == 1 || pose == 2 ? 1 : 3);
            char eye = frame == 26 || frame == 31 ? 'x' : pose >= 2 ? '-' : 'o';
            Graphics2D.DrawCharacter(15, eye, eyeX, y + 1);
            Graphics2D.DrawCharacter(15, eye, eyeX + 2, y + 1);
        }

        /// <summary>
        /// The bar's news reader: a beeboop who blinks with the flash.
        /// </summary>
        public static void DrawNewsAnchor(int x, int y)
        {
            DrawCharacterFrame(ProgramState.flash ? (byte)4 : (byte)7, x, y);
        }

        /// <summary>
        /// A lamp showing on (green) or off (red).
        /// </summary>
        public static void DrawTrafficLight(bool on, int x, int y)
        {
            DrawTrafficLight(on ? 2 : 0, x, y);
        }

        /// <summary>
        /// A lamp for a three-way setting: 0 red, 1 gold, 2 green; any other value shows red.
        /// </summary>
        public static void DrawTrafficLight(int state, int x, int y)
        {
            Graphics2D.DrawCharacter(state == 1 ? (short)6 : state == 2 ? (short)2 : (short)4, '■', x, y);
        }

        /// <summary>
        /// Spins a lit cell round the border of a 5 by 3 box, one step per loadingSpinner frame
        /// (0 to 11), with a fading two-cell tail behind it.
        /// </summary>
        public static void DrawLoadingSpinner(int x, int y)
        {
            for (int i = 0; i < 12; i++)
            {
                int behind = (ProgramState.loadingSpinner - i + 12) % 12;
                Graphics2D.DrawCharacter(behind == 0 ? (short)15 : behind < 3 ? (short)7 : (short)8, behind == 0 ? '■' : '·', x + spinnerCells[i, 0], y + spinnerCells[i, 1]);
            }
        }

        /// <summary>
        /// Draws the flag for a language code, such as "en-gb"; codes without a flag draw nothing.
        /// </summary>
        public static void DrawFlag(string language, int x, int y)
        {
            short[,] flag = language switch
            {
                "en-gb" => Resource.enGb,
                "en-us" => Resource.enUs,
                "jp" => Resource.jp,
                _ => null
            };

            if (flag != null)
            {
                DrawImage(flag, x, y);
            }
        }

        /// <summary>
        /// The sprite editor's palette down column 1 from row 10, one row per colour code up to
        /// DEV_LAST_COLOUR with its name beside it; the editor puts its marker in column 0. Code 16,
        /// transparent, is shown as the editor's checkerboard.
        /// </summary>
        public static void DrawDevColourSwatch()
        {
            for (short colour = 0; colour <= Constant.DEV_LAST_COLOUR; colour++)
            {
                if (colour < Graphics2D.Transparent)
                {
                    Graphics2D.DrawCharacter(colour, '█', 1, 10 + colour);
                }
                else
                {
                    Graphics2D.DrawCharacter(7, 8, '▒', 1, 10 + colour);
                }

                Graphics2D.DrawText(ProgramState.language.GetColourName((byte)colour), 3, 10 + colour);
            }
        }
    }
}
