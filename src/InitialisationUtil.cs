/*
 * Sets default settings and builds the random backdrop data a session starts with. ResetSettings
 * puts language, audio, window, autosave, colour and display options back to their defaults. For
 * the language it uses SwitchLanguage, which falls back to the default language for an unknown
 * code and keeps the selector index in step. GenerateStarField and GenerateClouds fill grids from
 * one shared Random, the clouds by short random walks that wrap around the edges.
 */
using System;

namespace Game {
    class InitialisationUtil {
        /// <summary>
        /// Shared by star-field and cloud generation.
        /// </summary>
        private static readonly Random random;
        static InitialisationUtil() => random = new Random();

        public static void ResetSettings() {
            SwitchLanguage("en-gb");

            ProgramState.squished = false;

            ProgramState.musicMode = 2;

            GameState.cosmosName = "no_name";

            GameState.buildUnlimited = false;

            ProgramState.refreshLinuxTerminalOnDraw = true;

            ProgramState.autosaveInterval = Constant.AUTOSAVE_LONG; //(Every 10 mins)

            ProgramState.windowX = 400;
            ProgramState.windowY = 40;

            ProgramState.obfuscatePlayerData = true;

            GameState.transitionCinematics = true;

            ProgramState.beeperOn = true;

            ProgramState.neutralInterfaceColour = 6;
            ProgramState.actionInterfaceColour = 1;

            ProgramState.highlightCharacterMode = false;
        }

        /// <summary>
        /// An unknown code falls back to en-gb with the default language object. The selector then
        /// takes the position of that name in availableLanguages; if the name is not listed, the
        /// selector keeps its previous value.
        /// </summary>
        public static void SwitchLanguage (string language) {
			if(ProgramState.languages.TryGetValue(language, out Language result)) {
                ProgramState.languageName = language;
                ProgramState.language = result;
            } else {
                ProgramState.languageName = "en-gb";
                ProgramState.language = ProgramState.defaultLanguage;
            }
            for(byte i = 0; i < ProgramState.availableLanguages.Count; i++)
                if (ProgramState.availableLanguages[i].Equals(ProgramState.languageName)) {
                    ProgramState.languageSelector = i;
                    break;
                }
		}

        /// <summary>
        /// Each pixel has a 1 in 50 chance for each of the values 1, 2 and 3, so about 6% of pixels
        /// become stars and the rest stay 0; a 320×200 field gets around 3840.
        /// </summary>
        public static byte[,] GenerateStarField(int screenWidth, int screenHeight) {
            var starField = new byte[screenWidth, screenHeight];

            for(short x = 0; x < screenWidth; x++)
                for(short y = 0; y < screenHeight; y++)
                    switch(random.Next(50)) {
                        case 0:
                            starField[x, y] = 1;
                            break;
                        case 1:
                            starField[x, y] = 2;
                            break;
                        case 2:
                            starField[x, y] = 3;
                            break;
                    }

            return starField;
        }

        /// <summary>
        /// The moon map is 160×40 with 32 walks; the gas-giant map has the planet map's size but
        /// 256 walks instead of 64, so it comes out denser.
        /// </summary>
        public static void GenerateClouds() {
            GameState.moonCloudMap = GenerateClouds(160, 40, 32);
            GameState.planetCloudMap = GenerateClouds(Constant.PLANET_CLOUD_MAP_WIDTH, Constant.DEFAULT_CLOUD_MAP_HEIGHT, 64);
            GameState.gasGiantCloudMap = GenerateClouds(Constant.PLANET_CLOUD_MAP_WIDTH, Constant.DEFAULT_CLOUD_MAP_HEIGHT, 256);
        }

        /// <summary>
        /// Each seed starts at a random cell and takes 32 one-cell steps, marking every cell it
        /// lands on; the start cell stays unmarked unless the walk returns to it. Steps lean
        /// towards +x, and both axes wrap, so clouds carry across the map edges.
        /// </summary>
        private static bool[,] GenerateClouds(int width, int depth, int seeds) {
            var clouds = new bool[width, depth];

            for(int seed = 0; seed < seeds; seed++) {
                var x = random.Next(0, width);
                var z = random.Next(0, depth);

                for(int step = 0; step < 32; step++) {
                    var direction = random.Next(0, 20);
                    if(direction < 10) //50%
                        x++;
                    if(direction == 10) //5%
                        z++;
                    else if(direction == 11) //5%
                        z--;
                    else if(direction > 11) //40%
                        x--;

                    // A step never moves more than one cell, so a single add or subtract of the
                    // size brings the coordinate back into range.
                    if(x > width - 1)
                        x -= width;
                    if(x < 0)
                        x += width;

                    if(z > depth - 1)
                        z -= depth;
                    if(z < 0)
                        z += depth;

                    clouds[x, z] = true;
                }
            }

            return clouds;
        }
    }
}
