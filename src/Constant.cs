using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Fixed numbers, names and tables the game shares. Tile ids are those of the language's tile
    /// table, colours the codes 0 to 15 of its colour table (16 is transparent), and system types
    /// the keys of its centre table.
    /// </summary>
    static class Constant
    {
        // Modes and rooms. The processors' keys decide the rooms: b bridge, e engineering, c cargo
        // bay, u crew quarters, v the overview map, and a the ready room from the bridge.
        public const byte MODE_PLAY = GameMode.Game;
        public const byte MODE_QUIT = GameMode.Close;

        public const byte PERSPECTIVE_MAP = Perspective.Overview;
        public const byte PERSPECTIVE_BRIDGE = Perspective.Bridge;
        public const byte PERSPECTIVE_ENGINEERING = Perspective.Engineering;
        public const byte PERSPECTIVE_CARGO = Perspective.CargoBay;
        public const byte PERSPECTIVE_QUARTERS = Perspective.Quarters;
        public const byte PERSPECTIVE_READYROOM = Perspective.Readyroom;

        // Menu windows (ProgramState.menuMode).
        public const byte MENU_TITLE = 0;
        public const byte MENU_PLAY = 1;
        public const byte MENU_GENERATION = 2;
        public const byte MENU_CREDITS = 3;
        public const byte MENU_OPTIONS = 4;
        public const byte MENU_CONFIRM_DELETE = 5;

        /// <summary>
        /// The menu planet grows to full size; the buttons rise until this many rows from the
        /// bottom.
        /// </summary>
        public const float MENU_TITLE_MAX_SIZE = 1f;
        public const int MENU_TITLE_BUTTON_OFFSET = 4;
        public const float WINDOW_SCALE_RATE = 0.1f;

        /// <summary>
        /// Menu timers in milliseconds.
        /// </summary>
        public const int INPUT_TICK_TIME = 20;
        public const int GENERATION_TICK_TIME = 100;

        /// <summary>
        /// Autosave intervals in milliseconds; intervals up to 10000 count as autosave off.
        /// </summary>
        public const int AUTOSAVE_SHORT = 10000;
        public const int AUTOSAVE_LONG = 600000;

        /// <summary>
        /// Highest music mode: 0 off, 1 cycle, 2 dynamic.
        /// </summary>
        public const byte MAX_MUSIC_MODE = 2;

        /// <summary>
        /// The options each platform offers, in the order the options menu lists them; the
        /// terminal refresh is Linux-only and the music player Windows-only.
        /// </summary>
        public static readonly string[] LINUX_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep", "linuxWindowRefresh", "neutralInterfaceColour", "actionInterfaceColour", "highlightCharacterMode" };
        public static readonly string[] WINDOWS_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep", "musicMode", "neutralInterfaceColour", "actionInterfaceColour", "highlightCharacterMode" };
        public static readonly string[] UNITY_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep", "neutralInterfaceColour", "actionInterfaceColour", "highlightCharacterMode" };

        // Colours.
        /// <summary>
        /// Colour codes by look, for the renderers that name them.
        /// </summary>
        public enum Colour : byte
        {
            black = 0,
            deepBlue = 1,
            darkGreen = 2,
            turquoise = 3,
            deepRed = 4,
            purple = 5,
            brown = 6,
            grey = 7,
            darkGrey = 8,
            blue = 9,
            deepGreen = 10,
            lightBlue = 11,
            yellow = 14,
            bright = 15
        }

        /// <summary>
        /// The interface colours the options menu steps through, in cycle order.
        /// </summary>
        public const byte COLOUR_CODE_BLACK = 0;
        public const byte COLOUR_CODE_BLUE = 1;
        public const byte COLOUR_CODE_GREEN = 2;
        public const byte COLOUR_CODE_TURQUOISE = 3;
        public const byte COLOUR_CODE_PURPLE = 5;
        public const byte COLOUR_CODE_GOLD = 6;
        public const byte COLOUR_CODE_DARK_GREY = 8;
        public const byte COLOUR_CODE_CYAN = 9;
        public const byte COLOUR_CODE_MINT = 10;
        public const byte COLOUR_CODE_TEAL = 11;

        /// <summary>
        /// Last colour of the sprite editor's palette; it includes 16, transparent.
        /// </summary>
        public const short DEV_LAST_COLOUR = 16;

        public const byte NEUTRAL_COLOUR = 7;
        public const byte INVERTED_NEUTRAL_COLOUR = 15;
        public const byte ARROW_SELECTOR_COLOUR = 4;
        public const byte SOLID_BACKGROUND = 0;

        /// <summary>
        /// Colour of each flag 1 to 7 (FlagSystem and FlagEntity cycle 0 to 7; 0 is no flag).
        /// </summary>
        public static readonly byte[] FLAG_COLOURS = { 0, 12, 14, 10, 9, 13, 11, 15 };

        // Texts.
        public const string CHIT_DISPLAY = "¢";
        public const string TRANSMISSION_ICON = "‼";

        /// <summary>
        /// Hint keys the station shows, each the key StationProcessor reads for that place.
        /// </summary>
        public const char ADDONS_SHOP_KEY = 'a';
        public const char PARTS_SHOP_KEY = 'p';
        public const char LEAVE_KEY = 'l';
        public const char DATABASE_KEY = 'd';
        public const char SCRAP_DEALER_KEY = 'c';
        public const char BAR_KEY = 'b';
        public const char BANK_KEY = 'k';
        public const char QUIT_KEY = 'q';
        public const char LOG_KEY = '`';
        public const char RADIO_KEY = 'r';

        // Name parts for LanguageUtil and the cosmos name.
        public static readonly string[] VESSEL_TITLES = { "SS ", "HMS ", "ISS ", "CSV ", "RSV " };
        public static readonly string[] VESSEL_NAME_PREFIXES = { "Star", "Void", "Nova", "Dawn", "Iron", "Comet", "Solar", "Night", "Swift", "Silver" };
        public static readonly string[] VESSEL_NAME_SUFFIXES = { "runner", "seeker", "hawk", "blade", "wind", "strider", "fall", "wing", "light", "breaker" };
        public static readonly string[] PLANET_NAME_PREFIXES = { "Kal", "Ven", "Tor", "Ar", "Zel", "Mor", "Quen", "Bel", "Oss", "Rin", "Thal", "Ix" };
        public static readonly string[] PLANET_NAME_SUFFIXES = { "ora", "ax", "is", "on", "ara", "eth", "ium", "os", "une", "ia" };
        public static readonly string[] COSMOS_NAME_PREFIXES = { "Ka", "Ze", "Or", "Ty", "Mi", "Ve", "Lu", "Ar", "Sol", "Ne" };
        public static readonly string[] COSMOS_NAME_SUFFIXES = { "ron", "lix", "thea", "mara", "dor", "vos", "rion", "lune", "xis", "bel" };
        public static readonly string[] GALAXY_TYPE_NAMES = { "Spiral", "Elliptical", "Lenticular", "Irregular", "Ring", "Cluster" };

        /// <summary>
        /// Lines shown on drifting material's display; at most 12 characters, the width of its
        /// screen.
        /// </summary>
        public static readonly string[] RANDOM_SCRAP_STRINGS = { "01101110", "ERR 0x3F", "SOS", "NO SIGNAL", "CARGO 4/9", "DOCK 7 OK", "LOG 2291", "VALVE SHUT", "PWR 12%", "HELP", "0xDEADBEEF", "O2 LOW" };

        // Actions, as ActionUtil.CanPerform checks them against the crew's roles. Ids 1 to 3 are
        // piloting in the cosmos, a system and over a body, which callers pass as numbers; the
        // bridge's action stations and the engineers' jobs fill 4 to 23.
        public const byte TOKEN_ACTION_HAIL = 4;
        public const byte TOKEN_ACTION_JAM = 5;
        public const byte TOKEN_ACTION_SCAN = 6;
        public const byte ACTION_BEAM_UP = 7;
        public const byte TOKEN_ACTION_BEAM_IN = 8;
        public const byte TOKEN_ACTION_BEAM_OUT = 9;
        public const byte TOKEN_ACTION_RAM = 10;
        public const byte TOKEN_ACTION_BACK_AWAY = 11;
        public const byte TOKEN_ACTION_EVADE = 12;
        public const byte TOKEN_ACTION_PARKING = 13;
        public const byte TOKEN_ACTION_FUTONS = 14;
        public const byte TOKEN_ACTION_ZAP = 15;
        public const byte TOKEN_ACTION_DESTROY = 16;
        public const byte ACTION_TELEPOP = 17;
        public const byte ACTION_REMOVE = 18;
        public const byte ACTION_JETTISON = 19;
        public const byte ACTION_BUILD = 20;
        public const byte ACTION_MINE_EXTRACT = 21;
        public const byte ACTION_REPAIR = 22;
        public const byte ACTION_CONTROLS = 23;

        // Ship.
        public const byte ADDON_BEAMER = (byte)AddonType.Grabber;
        public const short PETROOP_UPGRADE_REQUIREMENT = 10;

        /// <summary>
        /// Engineering turns this much fuel from the cargo bay into one petroop once its count
        /// of cosmos ticks (about a second each) is reached; the fuel pump add-on counts double.
        /// </summary>
        public const byte TILE_FUEL = 138;
        public const short FUEL_CONVERSION_AMOUNT = 5;
        public const int FUEL_CONVERSION_TICKS = 60;

        /// <summary>
        /// Add-on codes as GameState.addons holds them; the three thrusters only set the engine
        /// colour and are never stored.
        /// </summary>
        public enum AddonType : byte
        {
            Grabber = 1,
            WormHole = 2,
            PinkThrusters = 3,
            CyanThrusters = 4,
            MintThrusters = 5,
            Zoom = 6,
            RadiationCompensator = 7,
            FuelPump = 8,
            ZippEngine = 9
        }

        /// <summary>
        /// Columns of ADDONS_MENU.
        /// </summary>
        public enum AddonsMenuProperties : byte
        {
            AddonType = 0,
            BuyPrice = 1
        }

        public static readonly short[,] ADDONS_MENU =
        {
            { (short)AddonType.Grabber, 500 },
            { (short)AddonType.WormHole, 1500 },
            { (short)AddonType.PinkThrusters, 100 },
            { (short)AddonType.CyanThrusters, 100 },
            { (short)AddonType.MintThrusters, 100 },
            { (short)AddonType.Zoom, 1000 },
            { (short)AddonType.RadiationCompensator, 800 },
            { (short)AddonType.FuelPump, 600 },
            { (short)AddonType.ZippEngine, 700 }
        };

        /// <summary>
        /// Repair costs, indexed like GameState.shipComponents.
        /// </summary>
        public static readonly BuildTemplate[] REPAIR_MENU =
        {
            new BuildTemplate(0, new byte[,] { { 130, 3 }, { 135, 2 } }),
            new BuildTemplate(0, new byte[,] { { 134, 2 }, { 135, 1 } }),
            new BuildTemplate(0, new byte[,] { { 135, 2 }, { 139, 1 } }),
            new BuildTemplate(0, new byte[,] { { 135, 2 }, { 131, 1 } })
        };

        /// <summary>
        /// What can be built on a body and its cost, in the order of the build menu. The opening
        /// colony (a mine, a dwelling, a sunlight absorber, roads, conduits, a refinery and yards)
        /// is paid for by the starting cargo and the shopping list of story0B.
        /// </summary>
        public static readonly BuildTemplate[] BUILD_MENU =
        {
            new BuildTemplate(109, new byte[,] { { 134, 1 } }),
            new BuildTemplate(192, new byte[,] { { 133, 1 } }),
            new BuildTemplate(196, new byte[,] { { 135, 1 } }),
            new BuildTemplate(95, new byte[,] { { 130, 1 } }),
            new BuildTemplate(94, new byte[,] { { 96, 2 } }),
            new BuildTemplate(103, new byte[,] { { 134, 2 }, { 132, 2 }, { 129, 4 }, { 128, 1 } }),
            new BuildTemplate(110, new byte[,] { { 136, 2 }, { 135, 1 } }),
            new BuildTemplate(111, new byte[,] { { 130, 2 }, { 131, 1 }, { 135, 1 } }),
            new BuildTemplate(105, new byte[,] { { 134, 3 }, { 132, 2 }, { 135, 1 } }),
            new BuildTemplate(106, new byte[,] { { 134, 2 }, { 132, 2 }, { 139, 1 }, { 135, 1 } }),
            new BuildTemplate(107, new byte[,] { { 38, 3 }, { 132, 3 }, { 135, 2 }, { 143, 1 } }),
            new BuildTemplate(108, new byte[,] { { 130, 3 }, { 132, 3 }, { 135, 2 }, { 139, 1 } }),
            new BuildTemplate(122, new byte[,] { { 139, 4 }, { 132, 2 }, { 96, 2 } }),
            new BuildTemplate(123, new byte[,] { { 134, 3 }, { 141, 2 }, { 129, 2 } }),
            new BuildTemplate(124, new byte[,] { { 130, 2 }, { 139, 2 }, { 135, 2 }, { 143, 1 } }),
            new BuildTemplate(125, new byte[,] { { 144, 1 }, { 135, 2 } }),
            new BuildTemplate(112, new byte[,] { { 130, 2 }, { 135, 1 } }),
            new BuildTemplate(113, new byte[,] { { 134, 2 }, { 132, 1 }, { 135, 1 } })
        };

        /// <summary>
        /// Structure preview images by tile id, filled by Resource.Load.
        /// </summary>
        public static readonly Dictionary<byte, short[,]> BUILDING_IMAGES = new Dictionary<byte, short[,]>();

        // Shops: item, buy price (-1 not sold) and sell price.
        public static readonly ShopItem[] BAR_MENU =
        {
            new ShopItem(97, 50, 25),
            new ShopItem(128, 20, 10),
            new ShopItem(129, 15, 7)
        };

        public static readonly ShopItem[] PARTS_MENU =
        {
            new ShopItem(134, 25, 12),
            new ShopItem(132, 30, 15),
            new ShopItem(135, 35, 17),
            new ShopItem(130, 40, 20),
            new ShopItem(139, 30, 15),
            new ShopItem(136, 50, 25),
            new ShopItem(141, 30, 15),
            new ShopItem(143, 45, 22),
            new ShopItem(133, 30, 15),
            new ShopItem(38, 66, 33),
            new ShopItem(131, 60, 30),
            new ShopItem(96, 10, 5),
            new ShopItem(138, 30, 15),
            new ShopItem(144, 200, 100)
        };

        public static readonly ShopItem[] SCRAP_MENU =
        {
            new ShopItem(1, -1, 5), new ShopItem(2, -1, 6), new ShopItem(3, -1, 8), new ShopItem(4, -1, 12),
            new ShopItem(5, -1, 9), new ShopItem(6, -1, 10), new ShopItem(7, -1, 11), new ShopItem(8, -1, 9),
            new ShopItem(9, -1, 14), new ShopItem(10, -1, 20), new ShopItem(11, -1, 7), new ShopItem(12, -1, 8),
            new ShopItem(13, -1, 10), new ShopItem(14, -1, 9), new ShopItem(15, -1, 4), new ShopItem(16, -1, 15),
            new ShopItem(32, -1, 15), new ShopItem(33, -1, 18), new ShopItem(34, -1, 24), new ShopItem(35, -1, 36),
            new ShopItem(36, -1, 27), new ShopItem(37, -1, 30), new ShopItem(38, -1, 33), new ShopItem(39, -1, 27),
            new ShopItem(40, -1, 42), new ShopItem(41, -1, 60), new ShopItem(42, -1, 21), new ShopItem(43, -1, 24),
            new ShopItem(44, -1, 30), new ShopItem(45, -1, 27), new ShopItem(46, -1, 12), new ShopItem(64, -1, 40),
            new ShopItem(65, -1, 40), new ShopItem(47, -1, 25)
        };

        public static readonly ShopItem[] PIRATE_MENU =
        {
            new ShopItem(140, 80, 40),
            new ShopItem(131, 70, 35),
            new ShopItem(137, 120, 60),
            new ShopItem(144, 150, 90),
            new ShopItem(206, -1, 500),
            new ShopItem(207, -1, 500)
        };

        /// <summary>
        /// Columns of WORK_OPTIONS: the item asked for, how many, the species of the delegate
        /// (as GameUtil.GetRandomFrame takes it), the chits paid and the rating the job raises.
        /// Only the last is read by name.
        /// </summary>
        public enum WorkOptionsProperties : byte
        {
            BarType = 4
        }

        /// <summary>
        /// Rating types, as Entity.ModifyRating numbers them.
        /// </summary>
        public enum WorkBarType : byte
        {
            Science = 0,
            Tourism = 1,
            Production = 2
        }

        public static readonly short[,] WORK_OPTIONS =
        {
            { 36, 10, 1, 300, (short)WorkBarType.Production },
            { 131, 5, 3, 400, (short)WorkBarType.Science },
            { 129, 10, 1, 250, (short)WorkBarType.Tourism },
            { 139, 8, 2, 300, (short)WorkBarType.Science },
            { 128, 12, 7, 250, (short)WorkBarType.Tourism },
            { 134, 10, 3, 350, (short)WorkBarType.Production },
            { 137, 3, 4, 500, (short)WorkBarType.Tourism },
            { 40, 6, 2, 350, (short)WorkBarType.Science }
        };

        /// <summary>
        /// What grabbing drifting material gives: item, one more than the most given, and the roll
        /// out of 100 below which the row applies.
        /// </summary>
        public static readonly short[,] MATERIAL_LOOT_TABLE =
        {
            { 134, 6, 30 },
            { 132, 6, 50 },
            { 135, 5, 65 },
            { 139, 5, 80 },
            { 137, 3, 92 },
            { 144, 2, 99 }
        };

        // Entity types (Entity.type). Bodies with maps are 1 to 4 and the station 7.
        public const byte ENTITY_ROCKS = 1;
        public const byte ENTITY_MOON = 2;
        public const byte ENTITY_PLANET = 3;
        public const byte ENTITY_GAS_GIANT = 4;
        public const byte ENTITY_STATION = 7;
        public const byte ENTITY_WORM = 8;
        public const byte ENTITY_WHALE = 9;

        /// <summary>
        /// Entity types as the bridge sees them.
        /// </summary>
        public const byte BLIP_ROCKS = 1;
        public const byte BLIP_MOON = 2;
        public const byte BLIP_PLANET = 3;
        public const byte BLIP_GAS_GIANT = 4;
        public const byte BLIP_MATERIAL = 5;
        public const byte BLIP_SHIP = 6;
        public const byte BLIP_STATION = 7;
        public const byte BLIP_WORM = 8;
        public const byte BLIP_WHALE = 9;
        public const byte BLIP_HEART = 10;

        /// <summary>
        /// Transmission frame of a hailed ship's captain.
        /// </summary>
        public const byte CAPTAIN_FRAME = 8;

        /// <summary>
        /// A ship's varB after the bridge jams, rams or evades it, and after shields or backing
        /// away; any value but 0 shows its crew on the bridge screen.
        /// </summary>
        public const int SHIP_PAUSE = 1;
        public const int SHIP_SHIELD = 2;

        /// <summary>
        /// Map character of each entity type.
        /// </summary>
        public static readonly Dictionary<byte, char> ENTITY_CHARACTERS = new Dictionary<byte, char>
        {
            { 1, '∙' }, { 2, '○' }, { 3, 'O' }, { 4, 'Ö' }, { 5, '÷' },
            { 6, '►' }, { 7, '╬' }, { 8, '~' }, { 9, 'W' }, { 10, '♥' }
        };

        // Planet subtypes (Entity.subType of type 3); 5 to 8 are water worlds.
        public const byte STAR_BLUE = 1;
        public const byte STAR_ORANGE = 2;
        public const byte STAR_YELLOW = 3;
        public const byte STAR_RED = 4;
        public const byte STAR_GREY = 5;
        public const byte STAR_WHITE = 6;
        public const byte STAR_PULSAR = 7;
        public const byte STAR_DEFUNCT = 8;

        // Systems.
        /// <summary>
        /// The system types without starlight: black dwarfs, brown dwarfs (the lintorian home)
        /// and black dwarf binaries (the beeboop home).
        /// </summary>
        public const byte SYSTEM_DARK = 8;
        public const byte SYSTEM_LINTORIAN = 9;
        public const byte SYSTEM_BEEBOOP = 25;

        /// <summary>
        /// System.spaceColour values.
        /// </summary>
        public const byte SPACE_BLACK = 0;
        public const byte SPACE_BLUE = 1;
        public const byte SPACE_GREY = 2;
        public const byte SPACE_PURPLE = 3;

        /// <summary>
        /// The centre a system decays to when an energy funnel charges from it, indexed by type:
        /// stars age a step (giants to dwarfs, dwarfs towards black dwarfs) and a binary ages its
        /// brighter star.
        /// </summary>
        public static readonly byte[] SYSTEM_CENTRE_DECAY_RESULT =
        {
            0, 1, 2, 3, 4, 4, 4, 7, 8, 8, 9, 8, 15, 10, 16, 11, 4,
            17, 18, 18, 19, 18, 21, 20, 17, 25, 25, 26, 25, 28, 27, 18, 26, 32, 26, 34, 33, 19,
            33, 27, 39, 38, 20, 28, 43, 39, 21, 44, 40, 22, 41, 23, 24
        };

        /// <summary>
        /// Map character of each system type, as the database's system types page lists them.
        /// </summary>
        public static readonly Dictionary<byte, char> CENTRE_CHARACTERS = BuildCentreCharacters();

        // Tiles.
        public const byte TILE_BLACK = 0;
        public const byte TILE_AIR_INACTIVE = 0;
        public const byte TILE_AIR_WATER_REFLECTION = 1;
        public const byte TILE_WALL = 95;
        public const byte TILE_GROUND_PLAIN = 98;
        public const byte TILE_LIFE_FORMS = 97;
        public const byte TILE_DWELLING = 103;
        public const byte TILE_GROUND_DOCK = 104;
        public const byte TILE_YARD = 109;
        public const byte TILE_PICKER = 113;
        public const byte TILE_PICKER_OFF = 87;
        public const byte TILE_OCCUPIED_DWELLING = 121;
        public const byte TILE_FUEL_PUMP = 126;
        public const byte TILE_HARD_PLATING = 130;
        public const byte TILE_PLATING = 134;
        public const byte TILE_BLUE_ORB = 207;
        public const byte TILE_VERSE_PORTAL = 212;
        public const byte TILE_TERRAFORMER = 215;
        public const byte TILE_ENERGY_FUNNEL = 216;
        public const byte TILE_CHARGED_ENERGY_FUNNEL = 217;
        public const byte TILE_STRUCTURE_PART = 218;
        public const byte COLLECTIBLE_GOLDEN_RECORD = 242;
        public const byte TILE_ID_FABRIBLADE = 250;

        /// <summary>
        /// Which body interface is open (GameState.userInterface).
        /// </summary>
        public const byte UI_NONE = 0;
        public const byte UI_TERRAFORMER = 1;
        public const byte UI_ENERGY_FUNNEL = 2;

        /// <summary>
        /// Sides a body is lit from, and the ship particle direction that does not move.
        /// </summary>
        public const int TOP = 0;
        public const int RIGHT = 1;
        public const int BOTTOM = 2;
        public const int LEFT = 3;
        public const byte CENTRE = 8;

        /// <summary>
        /// Glyph and colour of every tile id, and past 255 of the particle types: 256 and 257
        /// drifting dust, 258 to 261 red, white, yellow and blue star corona. Oxorine (15) is the
        /// clear air over planets, so its colour is transparent and the ground shows through.
        /// Structures and power (127, a Z) have the glyphs the database's pages show beside them.
        /// </summary>
        public static readonly char[] AIR_CHARACTERS = new char[262];
        public static readonly byte[] AIR_FRONT_COLOURS = new byte[262];

        /// <summary>
        /// Cloud maps are 320 by 80 cells for planets and gas giants.
        /// </summary>
        public const int PLANET_CLOUD_MAP_WIDTH = 320;
        public const int DEFAULT_CLOUD_MAP_HEIGHT = 80;

        // Super structures. Patterns are written by row (z) then column (x), as
        // TileUtil.CheckForSuperStructure reads them; 254 is any rock or soil and 255 any clear
        // air, power or life forms.
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND = Fill(5, 5, 254);
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR =
        {
            { 95, 95, 106, 95, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 95, 125, 95, 95 }
        };

        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_GROUND =
        {
            { 254, 254, 254, 254, 254 },
            { 254, 109, 109, 109, 254 },
            { 254, 109, 254, 109, 254 },
            { 254, 109, 109, 109, 254 },
            { 254, 254, 254, 254, 254 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_AIR =
        {
            { 255, 255, 122, 255, 255 },
            { 255, 255, 255, 255, 255 },
            { 122, 255, 94, 255, 122 },
            { 255, 255, 255, 255, 255 },
            { 255, 255, 122, 255, 255 }
        };

        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_GROUND =
        {
            { 254, 254, 254 },
            { 254, 109, 254 },
            { 254, 254, 254 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_AIR =
        {
            { 108, 95, 108 },
            { 95, 255, 95 },
            { 108, 95, 108 }
        };

        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_GROUND =
        {
            { 196, 196, 254, 196, 196 },
            { 196, 254, 254, 254, 196 },
            { 254, 254, 254, 254, 254 },
            { 196, 254, 254, 254, 196 },
            { 196, 196, 254, 196, 196 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_AIR =
        {
            { 255, 255, 125, 255, 255 },
            { 255, 255, 255, 255, 255 },
            { 125, 255, 255, 255, 125 },
            { 255, 255, 255, 124, 255 },
            { 255, 255, 125, 255, 255 }
        };

        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND =
        {
            { 254, 254, 254, 254, 254 },
            { 254, 196, 196, 254, 254 },
            { 254, 196, 254, 196, 254 },
            { 254, 196, 196, 196, 254 },
            { 254, 254, 254, 254, 254 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_AIR =
        {
            { 110, 110, 110, 110, 110 },
            { 110, 255, 255, 125, 110 },
            { 110, 255, 111, 255, 110 },
            { 110, 255, 255, 255, 110 },
            { 110, 110, 110, 110, 110 }
        };

        /// <summary>
        /// The grey orb grows from a blue orb walled in with an empty ring round it.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_ORB_GROUND = Fill(5, 5, 254);
        public static readonly byte[,] SUPER_STRUCTURE_ORB_AIR =
        {
            { 95, 95, 95, 95, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 255, 207, 255, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 95, 95, 95, 95 }
        };

        // Stations. Room numbers are those StationProcessor switches on.
        public const byte STATION_DATABASE_ROOM = 0;
        public const byte STATION_BAR_ROOM = 1;
        public const byte STATION_PARTS_ROOM = 3;
        public const byte STATION_ADDONS_ROOM = 4;
        public const byte STATION_MAIN_ROOM = 5;
        public const byte STATION_SCRAP_ROOM = 6;
        public const byte PIRATE_PORT_ROCK_BLASTER_ROOM = 7;
        public const byte PIRATE_PORT_ENTRANCE = 8;
        public const byte PIRATE_PORT_SPACEJACK_ROOM = 9;
        public const byte PIRATE_PORT_BANK = 10;
        public const byte PIRATE_PORT_MAZE_BASE_ROOM = 11;
        public const byte STATION_ADMINISTRATION_ROOM = 12;

        // The 7 by 7 station around the walk ring, indexed [x, z] as GameState.wall3dTiles is,
        // so each row below is one column x. Wall codes are GeometryUtil's: an octagon of windows
        // with the bank (1) on the west, the hangar (18) on the east, the database (10, pirate
        // display 23) on the north, a door (13, scratched 20) on the south and shop fronts and
        // counters on the corners, round a walled core.
        public static readonly short[,] STATION_3D_WALLS =
        {
            { 0, 0, 15, 1, 15, 0, 0 },
            { 0, 2, 0, 0, 0, 5, 0 },
            { 9, 0, 7, 16, 8, 0, 6 },
            { 10, 0, 12, 0, 11, 0, 13 },
            { 9, 0, 8, 4, 7, 0, 6 },
            { 0, 14, 0, 0, 0, 17, 0 },
            { 0, 0, 3, 18, 3, 0, 0 }
        };
        public static readonly short[,] PIRATE_STATION_3D_WALLS =
        {
            { 0, 0, 4, 1, 4, 0, 0 },
            { 0, 2, 0, 0, 0, 5, 0 },
            { 21, 0, 7, 16, 8, 0, 22 },
            { 23, 0, 12, 0, 11, 0, 20 },
            { 21, 0, 8, 4, 7, 0, 22 },
            { 0, 14, 0, 0, 0, 19, 0 },
            { 0, 0, 16, 18, 16, 0, 0 }
        };

        /// <summary>
        /// Floor and ceiling indexes into FLOOR_TILE_TEXTURES and CEILING_TILE_TEXTURES; 0 is
        /// none, so space shows outside the hull.
        /// </summary>
        public static readonly short[,] STATION_3D_FLOORS =
        {
            { 0, 0, 1, 1, 1, 0, 0 },
            { 0, 1, 1, 1, 1, 1, 0 },
            { 1, 1, 1, 1, 1, 1, 1 },
            { 1, 1, 1, 6, 1, 1, 1 },
            { 1, 1, 1, 1, 1, 1, 1 },
            { 0, 1, 1, 1, 1, 1, 0 },
            { 0, 0, 1, 1, 1, 0, 0 }
        };
        public static readonly short[,] PIRATE_STATION_3D_FLOORS =
        {
            { 0, 0, 3, 3, 3, 0, 0 },
            { 0, 3, 6, 6, 6, 3, 0 },
            { 3, 6, 3, 3, 3, 6, 3 },
            { 3, 6, 3, 6, 3, 6, 3 },
            { 3, 6, 3, 3, 3, 6, 3 },
            { 0, 3, 6, 6, 6, 3, 0 },
            { 0, 0, 3, 3, 3, 0, 0 }
        };
        public static readonly short[,] STATION_3D_CEILINGS =
        {
            { 0, 0, 1, 1, 1, 0, 0 },
            { 0, 1, 3, 2, 3, 1, 0 },
            { 1, 3, 1, 1, 1, 3, 1 },
            { 1, 2, 1, 0, 1, 2, 1 },
            { 1, 3, 1, 1, 1, 3, 1 },
            { 0, 1, 3, 2, 3, 1, 0 },
            { 0, 0, 1, 1, 1, 0, 0 }
        };

        /// <summary>
        /// Resource.textures index of each floor index (floors are textures 27 to 40) and each
        /// ceiling index (41 to 47).
        /// </summary>
        public static readonly int[] FLOOR_TILE_TEXTURES = { 0, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40 };
        public static readonly int[] CEILING_TILE_TEXTURES = { 0, 41, 42, 43, 44, 45, 46, 47 };

        // 3D drawing.
        public const double DEGREES_TO_RADIANS = global::System.Math.PI / 180;

        /// <summary>
        /// Box-aliasing characters by which pairs of a cell's four pixels match (8 top row, 4
        /// bottom row, 2 left column, 1 right column); drawn in the top-left colour over the
        /// bottom-right one.
        /// </summary>
        public static readonly char[] ALIAS_DETAIL_3D_CHARACTERS =
        {
            '▒', '▌', '▌', '▌', '▀', '▀', '█', '█', '▀', '█', '▀', '█', '▀', '█', '█', '█'
        };

        /// <summary>
        /// The floor fades out over DITHER_HEIGHT rows below the horizon band; true rows are drawn.
        /// </summary>
        public const int DITHER_WIDTH = 4;
        public const int DITHER_HEIGHT = 4;
        public static readonly bool[,] DITHER_PATTERN = Mask("###.", "#.#.", ".#..", "...#");

        /// <summary>
        /// The splash screen's logo, 7 rows by 14 columns: the letters R and D.
        /// </summary>
        public static readonly bool[,] RD_LOGO = Mask(
            "#####...#####.",
            "#....#..#....#",
            "#....#..#....#",
            "#####...#....#",
            "#..#....#....#",
            "#...#...#....#",
            "#....#..#####.");

        static Constant()
        {
            (byte first, byte last, char character, byte colour)[] looks =
            {
                (0, 0, ' ', 0),
                (1, 1, '≈', 9), (2, 2, '∙', 15), (3, 3, '•', 6), (4, 4, '•', 10), (5, 5, '•', 8),
                (6, 6, '•', 3), (7, 7, '•', 7), (8, 8, '•', 12), (9, 9, '•', 11), (10, 10, '•', 14),
                (11, 11, '≈', 13), (12, 12, '*', 15), (13, 13, '∙', 5), (14, 14, '•', 4),
                (15, 15, ' ', 16), (16, 16, '≈', 5), (17, 17, '≈', 8),
                (32, 46, '■', 7), (47, 47, 'o', 8), (64, 64, '■', 7), (65, 65, '■', 14),
                (87, 87, 'ì', 8), (88, 88, '◘', 8), (89, 89, '¥', 8), (90, 90, '±', 8),
                (91, 91, 'A', 8), (92, 92, '∩', 8), (93, 93, '°', 7), (94, 94, '╪', 10),
                (95, 95, '█', 7), (96, 96, '♣', 2), (97, 97, '☺', 14), (98, 98, '░', 8),
                (99, 99, '░', 6), (100, 100, '"', 10), (101, 101, '♣', 2), (102, 102, '▒', 15),
                (103, 103, '⌂', 7), (104, 104, 'Θ', 15), (105, 105, '¥', 14), (106, 106, '±', 11),
                (107, 107, 'A', 12), (108, 108, '∩', 13), (109, 109, '▒', 8), (110, 110, '≡', 9),
                (111, 111, 'Ω', 12), (112, 112, '◘', 4), (113, 113, 'ì', 10), (121, 121, '⌂', 15),
                (122, 122, '∩', 10), (123, 123, 'ß', 13), (124, 124, '8', 11), (125, 125, '♦', 9),
                (126, 126, 'ƒ', 14), (127, 127, 'Z', 14),
                (128, 143, '▬', 7), (144, 144, '♦', 13),
                (192, 192, '═', 7), (196, 196, '│', 14), (204, 204, '☻', 12), (205, 205, '○', 4),
                (206, 206, 'O', 7), (207, 207, 'O', 9), (212, 212, '◙', 13), (213, 213, 'Φ', 11),
                (214, 214, '╬', 7), (215, 215, '♣', 10), (216, 216, '☼', 6), (217, 217, '☼', 14),
                (218, 218, '▓', 8), (240, 253, '?', 14), (254, 255, ' ', 0)
            };
            foreach (var (first, last, character, colour) in looks)
            {
                for (int tile = first; tile <= last; tile++)
                {
                    AIR_CHARACTERS[tile] = character;
                    AIR_FRONT_COLOURS[tile] = colour;
                }
            }

            // Refined materials 32 to 46 keep the colour of their element (id minus 31), and the
            // products 128 to 143 each have their own.
            new byte[] { 9, 15, 6, 10, 8, 3, 7, 12, 11, 14, 13, 15, 5, 4, 1 }.CopyTo(AIR_FRONT_COLOURS, 32);
            new byte[] { 12, 15, 7, 10, 6, 13, 7, 14, 14, 14, 4, 11, 2, 8, 5, 6 }.CopyTo(AIR_FRONT_COLOURS, 128);

            "·∙····".CopyTo(0, AIR_CHARACTERS, 256, 6);
            new byte[] { 8, 7, 12, 15, 14, 9 }.CopyTo(AIR_FRONT_COLOURS, 256);
        }

        private static Dictionary<byte, char> BuildCentreCharacters()
        {
            var characters = new Dictionary<byte, char> { { 1, '•' }, { 2, '○' }, { 3, 'Θ' }, { 4, 'Φ' }, { 5, 'Φ' }, { 6, 'Φ' }, { 7, '§' }, { 8, '•' } };
            for (byte type = 9; type <= 16; type++)
            {
                characters.Add(type, '☼');
            }
            for (byte type = 17; type <= 52; type++)
            {
                characters.Add(type, '∞');
            }
            return characters;
        }

        /// <summary>
        /// Turns rows of '#' and '.' into a [row, column] mask.
        /// </summary>
        private static bool[,] Mask(params string[] rows)
        {
            var mask = new bool[rows.Length, rows[0].Length];
            for (int row = 0; row < rows.Length; row++)
            {
                for (int column = 0; column < rows[row].Length; column++)
                {
                    mask[row, column] = rows[row][column] == '#';
                }
            }
            return mask;
        }

        private static byte[,] Fill(int rows, int columns, byte tile)
        {
            var pattern = new byte[rows, columns];
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    pattern[row, column] = tile;
                }
            }
            return pattern;
        }
    }
}
