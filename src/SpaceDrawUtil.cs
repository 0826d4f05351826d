using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Draws stars, bodies and backdrops in console cells. Cells are about twice as tall as they
    /// are wide, so every round shape is half as many rows tall as it is columns wide.
    /// </summary>
    class SpaceDrawUtil
    {
        /// <summary>
        /// Disc cell offsets by radius, worked out once and reused every frame. The processors
        /// empty it on zooming between the cosmos and a system, from their own thread while the
        /// renderer reads it, hence the concurrent dictionary.
        /// </summary>
        private static readonly ConcurrentDictionary<int, Coordinates2D[]> circleBuffer = new ConcurrentDictionary<int, Coordinates2D[]>();

        /// <summary>
        /// Radius, lit colour and rim colour of the single system centres 0 to 16, in the order
        /// of the language's centre names (1 black hole ... 16 blue giant). The star radii match
        /// the corona sizes SystemProcessor emits for them.
        /// </summary>
        private static readonly byte[] centreRadii = { 0, 5, 5, 4, 3, 3, 3, 12, 6, 7, 7, 7, 11, 13, 15, 21, 19 };
        private static readonly short[] centreLitColours = { 0, 0, 15, 13, 15, 9, 13, 5, 8, 6, 12, 15, 14, 12, 9, 12, 9 };
        private static readonly short[] centreRimColours = { 0, 8, 7, 5, 9, 1, 5, 1, 0, 4, 4, 7, 6, 4, 1, 4, 1 };

        /// <summary>
        /// Binary centres 17 to 52 pair these eight types, first with itself, then with each later
        /// one in turn.
        /// </summary>
        private static readonly byte[] binaryMembers = { 1, 8, 9, 10, 11, 12, 13, 14 };

        private static readonly short[] galaxyColours = { 15, 7, 8, 9, 11, 14, 13 };
        private const string GalaxyCharacters = "··.∙°*+.·∙";
        private static readonly short[] rockColours = { 7, 8, 6, 14, 8 };
        private const string RockCharacters = "▓▒░█▄▀";

        public static void ClearCircleBuffer()
        {
            circleBuffer.Clear();
        }

        /// <summary>
        /// The cells within radius of the centre, counting each row as two columns of distance.
        /// </summary>
        private static Coordinates2D[] GetCircle(int radius)
        {
            return circleBuffer.GetOrAdd(radius, r =>
            {
                List<Coordinates2D> cells = new List<Coordinates2D>();
                for (int dy = -r / 2; dy <= r / 2; dy++)
                {
                    for (int dx = -r; dx <= r; dx++)
                    {
                        if (dx * dx + 4 * dy * dy <= r * r)
                        {
                            cells.Add(new Coordinates2D(dx, dy));
                        }
                    }
                }

                return cells.ToArray();
            });
        }

        public static void DrawFilledCircle(short colour, int x, int y, int radius)
        {
            foreach (Coordinates2D cell in GetCircle(radius))
            {
                Graphics2D.DrawCharacter(colour, colour, '█', x + cell.X, y + cell.Y);
            }
        }

        public static void DrawCircle(short colour, int x, int y, int radius, char character)
        {
            DrawCircle(colour, Graphics2D.Transparent, x, y, radius, character);
        }

        /// <summary>
        /// An outline of the character, one cell per degree round the circle.
        /// </summary>
        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character)
        {
            for (int angle = 0; angle < 360; angle++)
            {
                Graphics2D.DrawCharacter(frontColour, backColour, character,
                    x + (int)Math.Round(Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius),
                    y + (int)Math.Round(-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius * 0.5));
            }
        }

        /// <summary>
        /// A body lit from its sun. Bodies sit at angle around the system centre (0 above it,
        /// turning clockwise, as SystemProcessor places them), so the half facing back towards
        /// the centre gets the light colour and the rest the dark one. Cells within shading / 100
        /// of the terminator are dithered; callers pass a body's distance / 10, so far bodies get
        /// a softer edge.
        /// </summary>
        public static void DrawSphere(short lightColour, short darkColour, int x, int y, int radius, double angle, double shading)
        {
            double lightX = -Math.Sin(angle * Constant.DEGREES_TO_RADIANS);
            double lightY = Math.Cos(angle * Constant.DEGREES_TO_RADIANS);

            foreach (Coordinates2D cell in GetCircle(radius))
            {
                double light = radius == 0 ? 1 : (cell.X * lightX + cell.Y * 2 * lightY) / radius;

                if (Math.Abs(light) < shading / 100)
                {
                    Graphics2D.DrawCharacter(lightColour, darkColour, '▒', x + cell.X, y + cell.Y);
                }
                else
                {
                    short colour = light > 0 ? lightColour : darkColour;
                    Graphics2D.DrawCharacter(colour, colour, '█', x + cell.X, y + cell.Y);
                }
            }
        }

        /// <summary>
        /// An egg-shaped body: a full sphere with a narrower one on top, lit like DrawSphere.
        /// </summary>
        public static void DrawEgg(short lightColour, short darkColour, int x, int y, int radius, double angle)
        {
            DrawSphere(lightColour, darkColour, x, y + radius / 8, radius, angle, 0);
            DrawSphere(lightColour, darkColour, x, y - radius / 4, radius * 3 / 4, angle, 0);
        }

        /// <summary>
        /// A haze ring between the two radii, drawn before the body so the body covers its inner
        /// edge.
        /// </summary>
        public static void DrawAtmosphere(short colour, int x, int y, int innerRadius, int outerRadius)
        {
            foreach (Coordinates2D cell in GetCircle(outerRadius))
            {
                if (cell.X * cell.X + 4 * cell.Y * cell.Y > innerRadius * innerRadius)
                {
                    Graphics2D.DrawCharacter(colour, '░', x + cell.X, y + cell.Y);
                }
            }
        }

        /// <summary>
        /// A banded gas giant: stripes four rows deep alternate the two colours and ripple
        /// sideways as angle turns. turbulence (0 to 1) sets how far the stripes wave, so each
        /// system's giant looks different.
        /// </summary>
        public static void DrawGasGiant(short colour1, short colour2, int x, int y, int radius, float turbulence, double angle)
        {
            foreach (Coordinates2D cell in GetCircle(radius))
            {
                double wave = Math.Sin((cell.X * 6 + angle) * Constant.DEGREES_TO_RADIANS) * turbulence * 4;
                short colour = Math.Abs((int)Math.Floor((cell.Y + wave) / 4)) % 2 == 0 ? colour1 : colour2;
                Graphics2D.DrawCharacter(colour, colour, '█', x + cell.X, y + cell.Y);
            }
        }

        /// <summary>
        /// Draws a system's centre at x, y, every radius multiplied by scale. Types 1 to 16 are
        /// single bodies with a rim; 17 to 52 are binaries whose two members circle each other
        /// with pulsarAngle. Any other type is drawn as its map character.
        /// </summary>
        public static void DrawCentre(byte type, int x, int y, float scale)
        {
            if (type < centreRadii.Length)
            {
                DrawStar(type, x, y, scale);
            }
            else if (type <= 52)
            {
                // Walk the pairs in the language's order to find the two members.
                int pair = 17;
                for (int i = 0; i < binaryMembers.Length; i++)
                {
                    for (int j = i; j < binaryMembers.Length; j++, pair++)
                    {
                        if (pair == type)
                        {
                            byte first = binaryMembers[i];
                            byte second = binaryMembers[j];
                            double separation = (centreRadii[first] + centreRadii[second]) * scale / 2 + 2;
                            int offsetX = (int)(Math.Cos(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * separation);
                            int offsetY = (int)(Math.Sin(GameState.pulsarAngle * Constant.DEGREES_TO_RADIANS) * separation / 2);
                            DrawStar(first, x + offsetX, y + offsetY, scale);
                            DrawStar(second, x - offsetX, y - offsetY, scale);
                            return;
                        }
                    }
                }
            }
            else
            {
                Constant.CENTRE_CHARACTERS.TryGetValue(type, out char character);
                Graphics2D.DrawCharacter(15, character, x, y);
            }
        }

        private static void DrawStar(byte type, int x, int y, float scale)
        {
            int radius = (int)(centreRadii[type] * scale);
            DrawFilledCircle(centreRimColours[type], x, y, radius + 1);
            DrawFilledCircle(centreLitColours[type], x, y, radius);
        }

        /// <summary>
        /// A two-armed spiral of stars round x, y out to radius, turned by angle. Each star's
        /// look comes from its place along the arm, so the pattern holds still as it turns.
        /// </summary>
        public static void DrawGalaxy(int x, int y, int radius, float angle)
        {
            for (int i = 0; i < radius * 3; i++)
            {
                double distance = i / 3.0;
                // Each step out winds the arm further round; the three stars per step fan out
                // a little either side of the arm.
                double theta = (angle + distance * 3 + (i % 3 - 1) * 8 + (i % 2) * 180) * Constant.DEGREES_TO_RADIANS;
                Graphics2D.DrawCharacter(GetGalaxyColour(i % 7), ProgramState.wipeColour, GetGalaxyCharacter(i % 10),
                    x + (int)(Math.Sin(theta) * distance), y + (int)(-Math.Cos(theta) * distance * 0.5));
            }
        }

        public static short GetGalaxyColour(int index)
        {
            return galaxyColours[index % galaxyColours.Length];
        }

        public static char GetGalaxyCharacter(int index)
        {
            return GalaxyCharacters[index % GalaxyCharacters.Length];
        }

        /// <summary>
        /// A rock colour fixed by the seed, so a given asteroid cell looks the same every frame.
        /// </summary>
        public static short GetRandomRockColour(int seed)
        {
            return rockColours[(seed * 31 + 7) % rockColours.Length];
        }

        public static char GetRandomRockCharacter(int seed)
        {
            return RockCharacters[(seed * 17 + 3) % RockCharacters.Length];
        }

        /// <summary>
        /// The star field behind a scene. Which cells hold a star is fixed per system (seeded by
        /// its position) and the field slides one screen width per full turn of the body's
        /// angle, so the sky drifts as the body orbits. Either argument may be null, outside a
        /// system or away from a body.
        /// </summary>
        public static void DrawBackground(System system, Entity entity)
        {
            int seed = system == null ? 0 : system.x * 7919 + system.z;
            int drift = entity == null ? 0 : entity.angle * ProgramState.screenWidth / 360;

            for (int x = 0; x < ProgramState.screenWidth; x++)
            {
                int fieldX = (x + drift) % ProgramState.screenWidth;
                for (int y = 0; y < ProgramState.screenHeight; y++)
                {
                    int hash = (fieldX * 73856093) ^ (y * 19349663) ^ (seed * 83492791);
                    int star = ((hash ^ (hash >> 13)) & 0x7fffffff) % 60;
                    if (star < 3)
                    {
                        Graphics2D.DrawCharacter(star == 0 ? (short)15 : star == 1 ? (short)7 : (short)8, ProgramState.wipeColour, '·', x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the planet skybox image in the 3D view's sky, sitting on the horizon to the
        /// north (+z), so it slides across as the camera turns and is hidden when behind.
        /// </summary>
        public static void DrawBackgroundPlanet()
        {
            double angle = Graphics3D.AngleTo3D(new Coordinates3D(GameState.camera3dX, GameState.camera3dZ + 1000)) * Constant.DEGREES_TO_RADIANS;

            if (Math.Cos(angle) <= 0)
            {
                return;
            }

            // The 3D view's sizes are in pixels, two per cell across and two per row down.
            int centreX = Graphics3D.offsetX + (int)(Graphics3D.midScreenX + Math.Sin(angle) * GameState.doubleFov) / 2;
            ImageDrawUtil.DrawImage(Resource.planetSkybox, centreX - Resource.planetSkybox.GetLength(0) / 2,
                Graphics3D.offsetY + Graphics3D.midScreenY / 2 - Resource.planetSkybox.GetLength(1) / 2);
        }
    }
}
