using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Program-wide state outside any one cosmos: the mode, screen layout, settings, language,
    /// messages and the menus' own state. Settings are given their values by
    /// InitialisationUtil.ResetSettings.
    /// </summary>
    static class ProgramState
    {
        // Mode
        public static byte mode = GameMode.Splash;
        public static byte transitionToMode;
        public static bool isWindows = global::System.OperatingSystem.IsWindows();
        public static bool isUnity;
        public static bool loading;

        // Screen. The size is set at start-up; the Renderer works out the rest from it.
        public static short screenWidth;
        public static short screenHeight;
        public static short midScreenX;
        public static short midScreenY;
        public static short halfMidScreenX;
        public static short halfMidScreenY;
        public static short doubleScreenY;
        public static bool squished;
        public static int windowX;
        public static int windowY;
        public static bool refreshLinuxTerminalOnDraw;
        public static byte wipeColour;
        public static bool showUi = true;
        public static bool showDebug;

        // Settings
        public static byte neutralInterfaceColour;
        public static byte actionInterfaceColour;
        public static bool highlightCharacterMode;
        public static int autosaveInterval;
        public static bool obfuscatePlayerData;
        public static bool beeperOn;
        public static byte musicMode;
        public static byte lastMusicMode;
        public static int musicTrack = -1;
        public static int lastMusicTrack = -1;
        public static int optionsChoice;
        public static bool optionsModified;

        /// <summary>
        /// The built-in language is the only one registered, under "en-gb", and is the fallback
        /// InitialisationUtil.SwitchLanguage uses for any code not in languages.
        /// </summary>
        public static Language defaultLanguage = new DefaultLanguage();
        public static Dictionary<string, Language> languages = new Dictionary<string, Language> { { "en-gb", defaultLanguage } };
        public static List<string> availableLanguages = new List<string> { "en-gb" };
        public static Language language = defaultLanguage;
        public static string languageName = "en-gb";
        public static byte languageSelector;

        // Messages and typing
        public static string message;
        public static string warning;
        public static int messageTick;
        public static int messageQuantity = 1;
        public static byte lastMessageResource;
        public static bool typing;
        public static string typedString = "";
        public static bool keyLock;

        // Clocks
        public static bool flash;
        public static int generalAngle;
        public static int marqueeIndex;
        public static int loadingSpinner;
        public static short savingTick;
        public static int transitionDoor;
        public static byte transitionStage;

        // Splash and menu
        public static int creditsSplashPosition;
        public static int creditsSplashEntryPosition;
        public static int creditsSplashExitPosition;
        public static byte menuMode;
        public static float menuZoom;
        public static float menuTitlePosition;
        public static float menuButtonPosition;
        public static int menuStarsX;

        // Developer tools
        public static bool devMode;
        public static bool itemMode;
        public static byte debugItem;
        public static short[,] devImage = new short[32, 32];
        public static short devColour;
        public static int devCursorX;
        public static int devCursorY;

        /// <summary>
        /// Backdrop drawn under the sprite editor's image: a grey checkerboard.
        /// </summary>
        public static short[,] devHash = new short[32, 32];

        static ProgramState()
        {
            for (int x = 0; x < 32; x++)
                for (int y = 0; y < 32; y++)
                    devHash[x, y] = (short)((x + y) % 2 == 0 ? 7 : 8);
        }
    }
}
