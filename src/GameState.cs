/*
 * Holds the running game's state as static fields that processors read and write directly. The
 * cutscene processor advances cutsceneFrame and cutsceneSlide. The events processor reads
 * cosmosClock, systems, inSystem and inEntity and writes headline. Arrays start at fixed sizes, so
 * indexing them is safe before a cosmos is loaded, while fields with no initialiser stay null or
 * zero until something sets them. The static constructor alone depends on another class,
 * ProgramState, for its sizes.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The state of the cosmos being played, shared by every processor and renderer. Most of it
    /// is set by GameUtil.ResetPlayer or by loading a cosmos; the arrays read before either of
    /// those runs start at the sizes the reset gives them.
    /// </summary>
    static class GameState
    {
        // Cosmos
        public static string cosmosName;
        public static string desiredCosmosName;
        public static string cosmosReadout;
        public static CosmosInfo[] cosmosInfos = new CosmosInfo[0];
        public static int highlightedCosmos;
        public static bool justGenerated;
        /// <summary>
        /// Only the first systemCount entries are in use; the events processor draws a system index
        /// below systemCount and reads systems with it, so systemCount must never exceed
        /// systems.Length.
        /// </summary>
        public static System[] systems = new System[0];
        public static int systemCount;
        /// <summary>
        /// The events processor breaks its own news when this is a positive multiple of 600, such
        /// as 600 or 1200; at 0 no news is made, even though 0 % 600 is 0.
        /// </summary>
        public static long cosmosClock;
        public static int cosmosTick;
        public static int storyPoint;
        public static int visitedSystems;
        /// <summary>
        /// Overwritten by each new piece of news; a meteor headline is built from three language
        /// texts joined with the body and system names.
        /// </summary>
        public static string headline;
        public static bool doggos;
        public static bool playerDataObfuscated;
        public static bool transitionCinematics;
        public static bool buildUnlimited;
        /// <summary>
        /// These four start at -1, which lies outside the range of indices into systems.
        /// </summary>
        public static int lintorianSystem = -1;
        public static int beeboopSystem = -1;
        public static int grogSystem = -1;
        public static int wormHoleTargetSystem = -1;

        // Where the ship is and what it looks at
        public static byte location;
        /// <summary>
        /// After a self-destruct, the cutscene's end passes location and perspective straight to
        /// GameUtil.Transition, so they must already name the home planet's surface by then.
        /// </summary>
        public static byte perspective;
        public static byte seekingLocation;
        public static byte seekingPerspective;
        /// <summary>
        /// Index into systems and into that system's entities; a meteor landing announces a message
        /// to the player only when both indices match the spot where it fell.
        /// </summary>
        public static int inSystem;
        public static int inEntity;
        public static int targetEntity;
        public static int lastSystem;
        public static int lastEntity;
        public static int cosmosPosX;
        public static int cosmosPosZ;
        public static int systemPosX;
        public static int systemPosZ;
        public static int lastSystemPosX;
        public static int lastSystemPosZ;
        public static int bodyPosX;
        public static int bodyPosZ;
        public static int lastBodyPosX;
        public static int lastBodyPosZ;
        public static int camPosX;
        public static int camPosZ;
        public static byte shipDirection;
        /// <summary>
        /// Used for types 2 and 3, whose map is twice the editable width; the second half is the
        /// far side.
        /// </summary>
        public static bool flipSide;
        public static bool systemAvailable;
        public static bool bodyAvailable;
        public static bool parkingOrbit;
        public static int orbitAngle;
        public static System menuSystem;
        public static Entity menuPlanet;

        // The ship and its crew
        public static int chits;
        public static int bankChits;
        public static int bankTransactionSize = 1;
        public static int fine;
        public static int petroop;
        public static int maxPetroop;
        public static bool convertFuelToPetroop;
        public static int fuelConversionTicks;
        public static byte[] addons = new byte[6];
        public static bool[] shipComponents = new bool[4];
        public static byte[] collectibles = new byte[16];
        public static short engineColour;
        public static short[,] inventory = new short[30, 4];
        /// <summary>
        /// Six crew slots with two bytes each; crewFrames has one entry per slot, so its length
        /// must stay equal to crew's first dimension.
        /// </summary>
        public static byte[,] crew = new byte[6, 2];
        public static byte[] crewFrames = new byte[6];
        public static byte selectedCrewMember;
        public static int cargoChoice;
        public static int pickedUpCargo = -1;
        public static int componentChoice;
        public static int lookingAtCollectible;
        public static bool shields;
        public static bool actionStations;
        public static byte destructionCode;
        public static int destructionCountdown;
        public static bool destructionSystemOn;
        public static long lastCountdownTime;
        public static bool suppliedMineFlag;
        public static bool suppliedRefineryFlag;
        public static int rockBlasterHighScore;

        // Captain's log, transmissions and bridge chat
        public static string[] captainsLog = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public static int captainsLogLine;
        public static bool captainsLogOpen;
        public static List<Transmission> transmissions = new List<Transmission>();
        public static int viewingTransmission;
        public static bool transmissionsOpen;
        public static bool flashTransmission;
        public static long transmissionStaticUpdate;
        /// <summary>
        /// Unlike the log, these six-entry chat arrays start filled with nulls.
        /// </summary>
        public static string[] leftBridgeChat = new string[6];
        public static string[] rightBridgeChat = new string[6];
        public static int lastLeftBridgeChatIndex;
        public static int lastRightBridgeChatIndex;
        public static long lastBridgeMessageTime = -1L;
        public static long lastFutonJoke;

        // Bridge encounters
        public static short bridgeDrawOffsetX;
        public static short bridgeDrawOffsetY;
        public static bool drawEvasion;
        public static bool drawRamLines;
        public static int evasionAngle;
        public static int encounterCountdown;

        // Working on a body
        public static byte userInterface;
        public static bool buildMenuOpen;
        public static byte buildChoice;
        public static short showInfoForTile = -1;
        public static int mineTick;
        public static byte transientGroundTile;
        public static byte transientAirTile;
        public static byte transientAirStatus;
        public static byte transientReflectionTile;
        public static int transientReflectionOffsetX;
        public static int transientReflectionOffsetZ;
        public static int transientPlayerTileX;
        public static int transientPlayerTileZ;
        public static int checkForSuperStructureX = -1;
        public static int checkForSuperStructureZ = -1;
        public static bool bodyHasTerraformer;
        public static bool bodyHasEnergyFunnel;
        public static int energyFunnelAimSystem;
        public static int energyFunnelAimEntity;
        public static bool energyFunnelZoomedIn;
        public static int energyFunnelFired;
        public static int energyFunnelFiredPosX;
        public static int energyFunnelFiredPosY;
        public static int energyFunnelDrawToX;

        // Active tiles and flood fill
        public static ActiveTile[] activeTiles;
        public static int lastActiveTile;
        public static int firstUnusedActiveTile;
        public static bool activeTilesDirty;
        public static int activeTileTick;
        /// <summary>
        /// Sized for the largest tile map: a type 3 body is 256 wide with depth 64, and its array
        /// holds 64 * 2 = 128 rows for both layers. A gas giant's 128 by 128 and every smaller map
        /// therefore fit inside it.
        /// </summary>
        public static bool[,] floodFillMap = new bool[256, 128];
        public static int floodFillResets;
        public static bool cancelFlood;
        public static int cancelFloodOnX;
        public static int cancelFloodOnZ;
        public static int lastFilledX = -1;
        public static int lastFilledZ = -1;
        public static int pickedFromX;
        public static int pickedFromZ;
        public static int pickedFromX2 = -1;
        public static int pickedFromZ2 = -1;
        public static short pickedResource = -1;
        public static short pickedTileResult = -1;

        // Space stations
        public static byte room;
        public static ShopItem[] currentMenu;
        public static byte menuChoice;
        public static Transmission conversation;
        public static bool conversationCanBeRecruited;
        public static byte conversationRecruitSpecies;
        public static byte conversationRecruitPosition;
        public static int jobIndex = -1;
        public static int databasePage;
        public static bool[,] databaseFadeImage = new bool[60, 14];
        public static int stationTorusAngle;
        public static int spaceStationWalkAngleOffset;
        public static int target3DAngleFrom = -1;
        public static int target3DAngleTo = -1;
        public static Map3D spaceStationMap;
        public static Map3D pirateSpaceStationMap;
        public static Map3D currentMap;

        // 3D views: space station and mini-games
        public static short[,] wall3dTiles = new short[20, 20];
        public static short[,] floor3dTiles = new short[20, 20];
        public static short[,] ceiling3dTiles = new short[20, 20];
        /// <summary>
        /// Up to 128 figures; entityCount3d tells how many leading slots are in use.
        /// </summary>
        public static Entity3D[] entities3d = new Entity3D[128];
        public static int entityCount3d;
        public static int tileCount3d;
        public static bool recalculating3dGeometry;
        public static int player3dX;
        public static int player3dZ;
        public static byte player3dDirection;
        public static double camera3dX;
        public static double camera3dY;
        public static double camera3dZ;
        public static double camera3dAngleX;
        public static double camera3dAngleY;
        public static double fov;
        public static double doubleFov;
        public static double fovOverlap;
        public static byte detail3dLevel;
        public static double animatedFlatSampleU;
        public static double animatedFlatSampleV;

        // Animation clocks and particles
        public static int tileFrame;
        public static int fluidFrameX;
        public static int fluidFrameZ;
        public static float galaxyAngle;
        public static int gasGiantAngle;
        public static int pulsarAngle;
        public static int wormAngle;
        public static float whaleAngle;
        public static float centreScale = 1;
        /// <summary>
        /// The three cloud maps have no initial arrays and are null until built.
        /// </summary>
        public static bool[,] moonCloudMap;
        public static bool[,] planetCloudMap;
        public static bool[,] gasGiantCloudMap;
        public static ShipParticle[] shipParticles = new ShipParticle[256];
        public static int lastShipParticle;
        public static GravityParticle[] gravityParticles = new GravityParticle[256];
        public static int lastGravityParticle;
        public static float windowScale;

        // Intro and cutscenes
        public static int introSlide;
        public static int introFade;
        public static int introFrame;
        public static bool vibrate;
        public static short[,] bufferedIntroImage;
        public static short[,] fadeImage;
        public static int cutscene;
        /// <summary>
        /// Counts 200 ms steps within the current slide. When it reaches that slide's displayFor it
        /// goes back to 0 and the slide advances, so a slide with displayFor 5 stays up for about
        /// one second.
        /// </summary>
        public static int cutsceneFrame;
        /// <summary>
        /// Once this reaches Resource.cutsceneSlides.Length, the cutscene processor ends the
        /// cutscene before it would index past the array.
        /// </summary>
        public static int cutsceneSlide;

        /// <summary>
        /// The intro buffers cover the screen, so the screen size must be set in ProgramState
        /// before GameState is first used. The fade image is a quarter of the screen (in half-
        /// character pixel rows), drawn once into each quadrant.
        /// </summary>
        static GameState()
        {
            // Each text row holds two pixel rows, so an 80 by 25 screen gives an 80 by 50 buffer.
            bufferedIntroImage = new short[ProgramState.screenWidth, ProgramState.screenHeight * 2];
            // For an 80 by 25 screen this is 40 by 25, a quarter of the 80 by 50 buffer; an odd
            // width such as 81 rounds down to 40.
            fadeImage = new short[ProgramState.screenWidth / 2, ProgramState.screenHeight];
        }
    }
}
