/*
 * Loads the game's assets from named paths into public static fields in one pass: scene text
 * arrays, images as two-dimensional short arrays, a 48-slot Texture table, an item image table
 * indexed by id, and the intro and cutscene sequences built from those images. Each structure
 * image is also registered in Constant.BUILDING_IMAGES. Every field is null until Load runs, so
 * Load must run before any field is read. Images are loaded before the slides and registrations
 * that hold them, because those keep whatever array the field holds at that moment. Load reads
 * ProgramState.language and the screen sizes, so these must be set first.
 */
namespace Game
{
    class Resource
    {
        /// <summary>
        /// Every image field below holds the array ReadUtil.LoadImage returns for one path. Several
        /// fields and table entries can share one array, because assigning an array copies only the
        /// reference.
        /// </summary>
        public static short[,] title;

        public static short[,] transitionDoorTop;
        public static short[,] transitionDoorBottom;

        /// <summary>
        /// The intro images feed the SlidePuppet lists of introSlides. introChair, introConsole and
        /// introCattoLeft are each passed to several puppets, which then all hold the same array.
        /// </summary>
        public static short[,] introBlank;
        public static short[,] introLeftWall;
        public static short[,] introRightWall;
        public static short[,] introScreen;
        public static short[,] introConsole;
        public static short[,] introChair;
        public static short[,] introTower;
        public static short[,] introTowerTop;
        public static short[,] introGround;
        public static short[,] introShipBig;
        public static short[,] introCloud;
        public static short[,] introLeftBridge;
        public static short[,] introRightBridge;
        public static short[,] introBridge;
        public static short[,] introBridgeConsole;
        public static short[,] introBridgeConsoleLeft;
        public static short[,] introBridgeConsoleRight;
        public static short[,] introCattoLeft;
        public static short[,] introCattoRight;
        public static short[,] introStars;
        public static short[,] introPlanet;
        public static short[,] introShipSmall;

        /// <summary>
        /// The three explode images are handed together to a single CutsceneSlide, while ship and
        /// debris each get their own.
        /// </summary>
        public static short[,] cutsceneShip;
        public static short[,] cutsceneShipExplode1;
        public static short[,] cutsceneShipExplode2;
        public static short[,] cutsceneShipExplode3;
        public static short[,] cutsceneDebris;

        /// <summary>
        /// Each of these 18 structure images is also stored in Constant.BUILDING_IMAGES near the
        /// end of Load, under its own numeric key.
        /// </summary>
        public static short[,] biosphere;
        public static short[,] conduit;
        public static short[,] crystal;
        public static short[,] dwelling;
        public static short[,] explosionChamber;
        public static short[,] extractor;
        public static short[,] factory;
        public static short[,] garden;
        public static short[,] hotel;
        public static short[,] lab;
        public static short[,] mine;
        public static short[,] refinery;
        public static short[,] road;
        public static short[,] sunlightAbsorber;
        public static short[,] wall;
        public static short[,] yard;
        public static short[,] incinerator;
        public static short[,] picker;

        public static short[,] cobweb;

        public static short[,] planetSkybox;

        /// <summary>
        /// The three flag images are loaded from flags/ and kept only in these fields.
        /// </summary>
        public static short[,] enGb;
        public static short[,] enUs;
        public static short[,] jp;

        /// <summary>
        /// A jagged table: the outer array is indexed by item id, and each element is its own image
        /// array, or null for an id with no image.
        /// </summary>
        public static short[][,] items;

        /// <summary>
        /// Each scene field holds the string array ReadUtil.LoadScene returns for a path under
        /// scene/. All 17 are filled at the start of Load.
        /// </summary>
        public static string[] bridgeScene;
        public static string[] shipScene;
        public static string[] readyroomScene;
        public static string[] quartersScene;
        public static string[] cargoBayScene;
        public static string[] engineeringScene;
        public static string[] databaseScene;
        public static string[] partsScene;
        public static string[] pirateScene;
        public static string[] addonsScene;
        public static string[] scrapScene;
        public static string[] barScene;
        public static string[] barcadeScene;
        public static string[] arcadeScene;
        public static string[] tableScene;
        public static string[] bankScene;
        public static string[] administrationScene;

        /// <summary>
        /// Two timing lists for the intro, both built in Load. Their lengths are arranged so that
        /// their running totals line up, as traced there.
        /// </summary>
        public static Fade[] introFades;
        /// <summary>
        /// Each Slide receives its text and positions as values already computed inside Load, so
        /// the translated strings are those of the language active when Load ran. The first slide
        /// appends a run of spaces to its two translated lines, and later slides pass spaces alone
        /// in some of those positions.
        /// </summary>
        public static Slide[] introSlides;

        public static CutsceneSlide[] cutsceneSlides;

        /// <summary>
        /// A fixed table of 48 Texture objects looked up by index. Slots 21 and 24 also carry a
        /// second frame.
        /// </summary>
        public static Texture[] textures;

        /// <summary>
        /// Nothing stops a second call. Another run reloads every file, replaces every field's
        /// array with a new one, and repeats all 18 BUILDING_IMAGES.Add calls with the same keys.
        /// If any load throws, the exception leaves Load at that statement, and every field
        /// assigned after it keeps its earlier value, which is null on the first run.
        /// </summary>
        public static void Load()
        {

            // Scenes come first. No later step uses them, so their place in the order has no
            // effect on the rest.
            bridgeScene = ReadUtil.LoadScene("scene/bridge");
            shipScene = ReadUtil.LoadScene("scene/ship");
            quartersScene = ReadUtil.LoadScene("scene/quarters");
            readyroomScene = ReadUtil.LoadScene("scene/readyroom");
            cargoBayScene = ReadUtil.LoadScene("scene/cargoBay");
            engineeringScene = ReadUtil.LoadScene("scene/engineering");
            databaseScene = ReadUtil.LoadScene("scene/database");
            partsScene = ReadUtil.LoadScene("scene/parts");
            pirateScene = ReadUtil.LoadScene("scene/pirate");
            addonsScene = ReadUtil.LoadScene("scene/addons");
            scrapScene = ReadUtil.LoadScene("scene/scrap");
            barScene = ReadUtil.LoadScene("scene/bar");
            barcadeScene = ReadUtil.LoadScene("scene/barcade");
            arcadeScene = ReadUtil.LoadScene("scene/arcade");
            tableScene = ReadUtil.LoadScene("scene/table");
            bankScene = ReadUtil.LoadScene("scene/bank");
            administrationScene = ReadUtil.LoadScene("scene/administration");

            title = ReadUtil.LoadImage("title");

            transitionDoorTop = ReadUtil.LoadImage("transitionDoorTop");
            transitionDoorBottom = ReadUtil.LoadImage("transitionDoorBottom");

            // These must be loaded before cutsceneSlides is built at the end of Load, because each
            // CutsceneSlide takes the arrays these fields hold at that point.
            cutsceneShip = ReadUtil.LoadImage("cutscene/ship");
            cutsceneShipExplode1 = ReadUtil.LoadImage("cutscene/shipExplode1");
            cutsceneShipExplode2 = ReadUtil.LoadImage("cutscene/shipExplode2");
            cutsceneShipExplode3 = ReadUtil.LoadImage("cutscene/shipExplode3");
            cutsceneDebris = ReadUtil.LoadImage("cutscene/debris");

            // These are loaded ahead of the BUILDING_IMAGES registrations below, which store
            // whatever array each of these fields holds when Add runs. Registering first would
            // store null.
            biosphere = ReadUtil.LoadImage("structure/biosphere");
            conduit = ReadUtil.LoadImage("structure/conduit");
            crystal = ReadUtil.LoadImage("structure/crystal");
            dwelling = ReadUtil.LoadImage("structure/dwelling");
            explosionChamber = ReadUtil.LoadImage("structure/explosionChamber");
            extractor = ReadUtil.LoadImage("structure/extractor");
            factory = ReadUtil.LoadImage("structure/factory");
            garden = ReadUtil.LoadImage("structure/garden");
            hotel = ReadUtil.LoadImage("structure/hotel");
            lab = ReadUtil.LoadImage("structure/lab");
            mine = ReadUtil.LoadImage("structure/mine");
            refinery = ReadUtil.LoadImage("structure/refinery");
            road = ReadUtil.LoadImage("structure/road");
            sunlightAbsorber = ReadUtil.LoadImage("structure/sunlightAbsorber");
            wall = ReadUtil.LoadImage("structure/wall");
            yard = ReadUtil.LoadImage("structure/yard");
            incinerator = ReadUtil.LoadImage("structure/incinerator");
            picker = ReadUtil.LoadImage("structure/picker");

            // cobweb lives in its own field rather than in the items table, even though its file
            // sits under item/.
            cobweb = ReadUtil.LoadImage("item/cobweb");

            // The planet skybox is loaded as a plain image field and is not placed in the textures
            // table.
            planetSkybox = ReadUtil.LoadImage("texture/planet");

            enGb = ReadUtil.LoadImage("flags/en-gb");
            enUs = ReadUtil.LoadImage("flags/en-us");
            jp = ReadUtil.LoadImage("flags/jp");

            // Slots are filled by explicit index, not by statement order, so the entity textures
            // assigned after the ceiling ones still land at 23, 24 and 26.
            textures = new Texture[48];
            // Each texture gets 32 and 32 as its second and third arguments. Only the last
            // argument changes between entries, and it takes the values 0, 1 or 2.
            textures[0] = new Texture(ReadUtil.LoadImage("texture/wall/stationWall"), 32, 32, 0);
            textures[1] = new Texture(ReadUtil.LoadImage("texture/wall/stationDoorClosed"), 32, 32, 0);
            textures[2] = new Texture(ReadUtil.LoadImage("texture/wall/stationWindow"), 32, 32, 1);
            textures[3] = new Texture(ReadUtil.LoadImage("texture/wall/stationGrating"), 32, 32, 0);
            textures[4] = new Texture(ReadUtil.LoadImage("texture/wall/stationDisplay"), 32, 32, 2);
            textures[5] = new Texture(ReadUtil.LoadImage("texture/wall/stationDoorOpen"), 32, 32, 1);
            textures[6] = new Texture(ReadUtil.LoadImage("texture/wall/stationShopFront"), 32, 32, 1);
            textures[7] = new Texture(ReadUtil.LoadImage("texture/wall/stationCounter"), 32, 32, 2);
            textures[8] = new Texture(ReadUtil.LoadImage("texture/wall/stationShip"), 32, 32, 0);
            textures[9] = new Texture(ReadUtil.LoadImage("texture/wall/stationBank"), 32, 32, 0);
            textures[10] = new Texture(ReadUtil.LoadImage("texture/wall/stationScratchedWindow"), 32, 32, 1);
            textures[11] = new Texture(ReadUtil.LoadImage("texture/wall/stationScratchedClosedDoor"), 32, 32, 0);
            textures[12] = new Texture(ReadUtil.LoadImage("texture/wall/stationPirateDisplay"), 32, 32, 2);
            textures[13] = new Texture(ReadUtil.LoadImage("texture/wall/stationCounterClosed"), 32, 32, 2);
            // Maze wall files take slots 14 to 22, after the station wall files at 0 to 13.
            textures[14] = new Texture(ReadUtil.LoadImage("texture/wall/mazeWall"), 32, 32, 0);
            textures[15] = new Texture(ReadUtil.LoadImage("texture/wall/mazeGoal"), 32, 32, 2);
            textures[16] = new Texture(ReadUtil.LoadImage("texture/wall/mazeMap"), 32, 32, 0);
            textures[17] = new Texture(ReadUtil.LoadImage("texture/wall/mazeDoorClosed"), 32, 32, 0);
            textures[18] = new Texture(ReadUtil.LoadImage("texture/wall/mazeDoorOpen"), 32, 32, 2);
            textures[19] = new Texture(ReadUtil.LoadImage("texture/wall/mazeJefferiesTube"), 32, 32, 2);
            textures[20] = new Texture(ReadUtil.LoadImage("texture/wall/mazeCoreSurround"), 32, 32, 2);
            textures[21] = new Texture(ReadUtil.LoadImage("texture/wall/mazeCoreInterior1"), 32, 32, 1);
            // An animated texture is set up in two steps: the constructor receives the first
            // frame, then animated and secondFrame are set on that same object. The second frame
            // is loaded from its own file.
            textures[21].animated = true;
            textures[21].secondFrame = ReadUtil.LoadImage("texture/wall/mazeCoreInterior2");
            textures[22] = new Texture(ReadUtil.LoadImage("texture/wall/mazeWindow"), 32, 32, 2);

            // Floor images take slots 27 to 40 and ceiling images 41 to 47, following the wall
            // block at 0 to 22.
            textures[27] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetal"), 32, 32, 0);
            textures[28] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetal"), 32, 32, 0);
            textures[29] = new Texture(ReadUtil.LoadImage("texture/floor/redMetal"), 32, 32, 0);
            textures[30] = new Texture(ReadUtil.LoadImage("texture/floor/purpleMetal"), 32, 32, 0);
            textures[31] = new Texture(ReadUtil.LoadImage("texture/floor/goldMetal"), 32, 32, 0);
            textures[32] = new Texture(ReadUtil.LoadImage("texture/floor/grate"), 32, 32, 0);
            textures[33] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalNW"), 32, 32, 0);
            textures[34] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalNE"), 32, 32, 0);
            textures[35] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalSW"), 32, 32, 0);
            textures[36] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalSE"), 32, 32, 0);
            textures[37] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalNW"), 32, 32, 0);
            textures[38] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalNE"), 32, 32, 0);
            textures[39] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalSW"), 32, 32, 0);
            textures[40] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalSE"), 32, 32, 0);
            textures[41] = new Texture(ReadUtil.LoadImage("texture/ceiling/metal"), 32, 32, 0);
            textures[42] = new Texture(ReadUtil.LoadImage("texture/ceiling/window"), 32, 32, 1);
            textures[43] = new Texture(ReadUtil.LoadImage("texture/ceiling/grate"), 32, 32, 0);
            textures[44] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalNW"), 32, 32, 0);
            textures[45] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalNE"), 32, 32, 0);
            textures[46] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalSW"), 32, 32, 0);
            textures[47] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalSE"), 32, 32, 0);

            textures[23] = new Texture(ReadUtil.LoadImage("texture/entity/mazePoints"), 32, 32, 1);
            textures[24] = new Texture(ReadUtil.LoadImage("texture/entity/mazeBaddy"), 32, 32, 1);
            // Same two-step setup as slot 21, with mazeBaddy2 as the second frame.
            textures[24].animated = true;
            textures[24].secondFrame = ReadUtil.LoadImage("texture/entity/mazeBaddy2");
            // No statement assigns slot 25, so textures[25] is still null once Load finishes, and
            // a lookup of that index gets null.
            textures[26] = new Texture(ReadUtil.LoadImage("texture/entity/mazeKey"), 32, 32, 1);

            // The 18 keys here are all distinct, and each maps to a structure field loaded above.
            // The stored value is that same array, so the field and the table entry refer to one
            // object.
            Constant.BUILDING_IMAGES.Add(109, yard);
            Constant.BUILDING_IMAGES.Add(192, road);
            Constant.BUILDING_IMAGES.Add(196, conduit);
            Constant.BUILDING_IMAGES.Add(95, wall);
            Constant.BUILDING_IMAGES.Add(94, garden);
            Constant.BUILDING_IMAGES.Add(103, dwelling);
            Constant.BUILDING_IMAGES.Add(110, sunlightAbsorber);
            Constant.BUILDING_IMAGES.Add(111, explosionChamber);
            Constant.BUILDING_IMAGES.Add(105, mine);
            Constant.BUILDING_IMAGES.Add(106, extractor);
            Constant.BUILDING_IMAGES.Add(107, refinery);
            Constant.BUILDING_IMAGES.Add(108, factory);
            Constant.BUILDING_IMAGES.Add(122, biosphere);
            Constant.BUILDING_IMAGES.Add(123, hotel);
            Constant.BUILDING_IMAGES.Add(124, lab);
            Constant.BUILDING_IMAGES.Add(125, crystal);
            Constant.BUILDING_IMAGES.Add(112, incinerator);
            Constant.BUILDING_IMAGES.Add(113, picker);

            // Holds 256 entries, one for every byte id 0 to 255. Unlisted ids, including 0, 254 and
            // 255, stay null. An item id must have an image loaded here before it is drawn.
            items = new short[256][,];
            //Minerals
            items[1] = ReadUtil.LoadImage("item/lithrogen");
            items[2] = ReadUtil.LoadImage("item/calcygen");
            items[3] = ReadUtil.LoadImage("item/potanium");
            items[4] = ReadUtil.LoadImage("item/ranium");
            items[5] = ReadUtil.LoadImage("item/chronc");
            items[6] = ReadUtil.LoadImage("item/cobron");
            items[7] = ReadUtil.LoadImage("item/ird");
            items[8] = ReadUtil.LoadImage("item/nipper");
            items[9] = ReadUtil.LoadImage("item/subalt");
            items[10] = ReadUtil.LoadImage("item/gomium");
            items[11] = ReadUtil.LoadImage("item/nitygen");
            items[12] = ReadUtil.LoadImage("item/silitz");
            items[13] = ReadUtil.LoadImage("item/susnic");
            items[14] = ReadUtil.LoadImage("item/letin");
            items[15] = ReadUtil.LoadImage("item/oxorine");
            items[16] = ReadUtil.LoadImage("item/plasnon");
            //Refined minerals
            items[32] = ReadUtil.LoadImage("item/lithrogenCanister");
            // The refined files at 32 to 46 repeat the order of the mineral files at 1 to 15, 31
            // ids higher. For example, lithrogen at 1 pairs with lithrogenCanister at 32, and
            // oxorine at 15 with oxorineCanister at 46. Slot 47 holds meteor instead, and
            // plasnonCanister sits at 142.
            items[33] = ReadUtil.LoadImage("item/condensedCalcygen");
            items[34] = ReadUtil.LoadImage("item/potaniumLattice");
            items[35] = ReadUtil.LoadImage("item/powderedRanium");
            items[36] = ReadUtil.LoadImage("item/chroncBar");
            items[37] = ReadUtil.LoadImage("item/refinedCobron");
            items[38] = ReadUtil.LoadImage("item/irdBar");
            items[39] = ReadUtil.LoadImage("item/nipperBar");
            items[40] = ReadUtil.LoadImage("item/subaltBar");
            items[41] = ReadUtil.LoadImage("item/gomiumBar");
            items[42] = ReadUtil.LoadImage("item/nitygenCanister");
            items[43] = ReadUtil.LoadImage("item/silitzPellets");
            items[44] = ReadUtil.LoadImage("item/refinedSusnic");
            items[45] = ReadUtil.LoadImage("item/letinBar");
            items[46] = ReadUtil.LoadImage("item/oxorineCanister");
            items[47] = ReadUtil.LoadImage("item/meteor");
            //Mixes
            items[64] = ReadUtil.LoadImage("item/silird");
            // Mixes use only ids 64 and 65; ids 66 to 95 stay null.
            items[65] = ReadUtil.LoadImage("item/calron");
            //Organic
            items[96] = ReadUtil.LoadImage("item/organics");
            // Organic items use ids 96 and 97. Ids 98 to 127 stay null, as do 17 to 31 and 48 to
            // 63.
            items[97] = ReadUtil.LoadImage("item/lifeForms");
            //Fuel/food
            items[128] = ReadUtil.LoadImage("item/juice");
            items[129] = ReadUtil.LoadImage("item/fluff");

            //Special
            items[131] = ReadUtil.LoadImage("item/enrichedRanium");

            //Special
            items[132] = ReadUtil.LoadImage("item/support");
            items[133] = ReadUtil.LoadImage("item/crayons");
            items[134] = ReadUtil.LoadImage("item/plating");
            items[135] = ReadUtil.LoadImage("item/conductor");
            items[136] = ReadUtil.LoadImage("item/sunlightCup");
            items[137] = ReadUtil.LoadImage("item/valuables");
            items[138] = ReadUtil.LoadImage("item/fuel");
            items[139] = ReadUtil.LoadImage("item/glass");
            items[140] = ReadUtil.LoadImage("item/poison");
            items[141] = ReadUtil.LoadImage("item/softPlating");
            items[142] = ReadUtil.LoadImage("item/plasnonCanister");
            items[143] = ReadUtil.LoadImage("item/stiffFibres");
            // hardPlating goes to 130, between fluff at 129 and enrichedRanium at 131. Writing it
            // after 143 changes nothing, because the slot comes from the index, and ids 128 to 144
            // end up filled without a gap.
            items[130] = ReadUtil.LoadImage("item/hardPlating");
            items[144] = ReadUtil.LoadImage("item/gemstone");

            //Quest items
            items[206] = ReadUtil.LoadImage("item/greyOrb");
            // Quest ids 206 and 207 stand alone, with 145 to 205 and 208 to 239 left null.
            items[207] = ReadUtil.LoadImage("item/blueOrb");

            // Ids 240 to 253 form one unbroken block and are the highest filled slots.
            items[240] = ReadUtil.LoadImage("item/urchin");
            items[241] = ReadUtil.LoadImage("item/socks");
            items[242] = ReadUtil.LoadImage("item/record");
            items[243] = ReadUtil.LoadImage("item/ship");
            items[244] = ReadUtil.LoadImage("item/relic");
            items[245] = ReadUtil.LoadImage("item/437");
            items[246] = ReadUtil.LoadImage("item/scrolls");
            items[247] = ReadUtil.LoadImage("item/beandog");
            items[248] = ReadUtil.LoadImage("item/fossil");
            items[249] = ReadUtil.LoadImage("item/trash");
            items[250] = ReadUtil.LoadImage("item/blade");
            items[251] = ReadUtil.LoadImage("item/robuddy");
            items[252] = ReadUtil.LoadImage("item/footprint");
            items[253] = ReadUtil.LoadImage("item/flag");

            // The intro images are loaded just before introSlides is built from them. Moving the
            // slide construction above this block would give those puppets null arrays.
            introBlank = ReadUtil.LoadImage("intro/blank");
            introLeftWall = ReadUtil.LoadImage("intro/leftWall");
            introRightWall = ReadUtil.LoadImage("intro/rightWall");
            introScreen = ReadUtil.LoadImage("intro/screen");
            introConsole = ReadUtil.LoadImage("intro/console");
            introChair = ReadUtil.LoadImage("intro/chair");
            introTower = ReadUtil.LoadImage("intro/tower");
            introTowerTop = ReadUtil.LoadImage("intro/towerTop");
            introGround = ReadUtil.LoadImage("intro/ground");
            introShipBig = ReadUtil.LoadImage("intro/shipBig");
            introCloud = ReadUtil.LoadImage("intro/cloud");
            introLeftBridge = ReadUtil.LoadImage("intro/leftBridge");
            introRightBridge = ReadUtil.LoadImage("intro/rightBridge");
            introBridge = ReadUtil.LoadImage("intro/bridge");
            introBridgeConsole = ReadUtil.LoadImage("intro/bridgeConsole");
            introBridgeConsoleLeft = ReadUtil.LoadImage("intro/bridgeConsoleLeft");
            introBridgeConsoleRight = ReadUtil.LoadImage("intro/bridgeConsoleRight");
            introCattoLeft = ReadUtil.LoadImage("intro/cattoLeft");
            introCattoRight = ReadUtil.LoadImage("intro/cattoRight");
            introStars = ReadUtil.LoadImage("intro/stars");
            introPlanet = ReadUtil.LoadImage("intro/planet");
            introShipSmall = ReadUtil.LoadImage("intro/shipSmall");

            // The nine entries alternate true and false, starting and ending with true, and every
            // true entry has length 50. Summed in order, they end at 50, 600, 650, 1050, 1100,
            // 1350, 1400, 1850 and 1900. The five slide lengths below, 50, 600, 450, 300 and 500,
            // end at 50, 650, 1100, 1400 and 1900. So each slide boundary falls where a true entry
            // ends, and both lists total 1900. Changing a slide length without changing the false
            // entry before its boundary breaks that match.
            introFades = new Fade[]
            {
                new Fade(true, 50),
                new Fade(false, 550),
                new Fade(true, 50),
                new Fade(false, 400),
                new Fade(true, 50),
                new Fade(false, 250),
                new Fade(true, 50),
                new Fade(false, 450),
                new Fade(true, 50)
            };

            // The first slide takes only two arguments; the others take text, two positions, a
            // puppet list and a length. In the first puppet list, consoles and chairs come in four
            // groups of six. The console at 56, 32 has chairs at 60 and 70, four and fourteen to
            // its right and three lower, and the console at 54, 37 has chairs at 58 and 68. The
            // third and fourth groups use offsets of six and sixteen instead. In the third slide,
            // the four introBridge puppets sit 64 apart across and 32 apart down.
            introSlides = new Slide[]
            {
                new Slide(0, 50),
                new Slide(4,
                    $"{ProgramState.language.GetText("intro0_0")}                                    ",
                    $"{ProgramState.language.GetText("intro0_1")}                                    ",
                    ProgramState.language.GetText("intro0_2"),
                    ProgramState.midScreenX - 12,
                    ProgramState.screenHeight - 14,
                    new SlidePuppet[]
                    {
                        new SlidePuppet(introBlank, 16, 16, -0.05f, 0f),
                        new SlidePuppet(introLeftWall, 32, 16, -0.05f, 0f),
                        new SlidePuppet(introRightWall, 128, 16, -0.05f, 0f),
                        new SlidePuppet(introScreen, 64, 16, -0.05f, 0f),
                        new SlidePuppet(introConsole, 56, 32, -0.075f, 0f),
                        new SlidePuppet(introChair, 60, 35, -0.08f, 0f),
                        new SlidePuppet(introChair, 70, 35, -0.08f, 0f),
                        new SlidePuppet(introConsole, 54, 37, -0.1f, 0f),
                        new SlidePuppet(introChair, 58, 40, -0.105f, 0f),
                        new SlidePuppet(introChair, 68, 40, -0.105f, 0f),

                        new SlidePuppet(introConsole, 80, 32, -0.075f, 0f),
                        new SlidePuppet(introChair, 84, 35, -0.08f, 0f),
                        new SlidePuppet(introChair, 94, 35, -0.08f, 0f),
                        new SlidePuppet(introConsole, 78, 37, -0.1f, 0f),
                        new SlidePuppet(introChair, 82, 40, -0.105f, 0f),
                        new SlidePuppet(introChair, 92, 40, -0.105f, 0f),

                        new SlidePuppet(introConsole, 116, 32, -0.075f, 0f),
                        new SlidePuppet(introChair, 122, 35, -0.08f, 0f),
                        new SlidePuppet(introChair, 132, 35, -0.08f, 0f),
                        new SlidePuppet(introConsole, 134, 37, -0.1f, 0f),
                        new SlidePuppet(introChair, 140, 40, -0.105f, 0f),
                        new SlidePuppet(introChair, 150, 40, -0.105f, 0f),

                        new SlidePuppet(introConsole, 140, 32, -0.075f, 0f),
                        new SlidePuppet(introChair, 146, 35, -0.08f, 0f),
                        new SlidePuppet(introChair, 156, 35, -0.08f, 0f),
                        new SlidePuppet(introConsole, 158, 37, -0.1f, 0f),
                        new SlidePuppet(introChair, 164, 40, -0.105f, 0f),
                        new SlidePuppet(introChair, 174, 40, -0.105f, 0f)
                    },
                    600
                ),
                new Slide(9,
                    "                                    ",
                    "                                    ",
                    ProgramState.language.GetText("intro1_0"),
                    ProgramState.midScreenX - 8,
                    ProgramState.screenHeight - 14,
                    new SlidePuppet[]
                    {
                        new SlidePuppet(introGround, 16, 48, 0, -0.04f),
                        new SlidePuppet(introCloud, 96, 20, -0.1f, -0.04f),
                        new SlidePuppet(introCloud, 16, 30, -0.1f, -0.08f),
                        new SlidePuppet(introTowerTop, 18, 48, 0, -0.1f),
                        new SlidePuppet(introTower, 18, 64, 0, -0.1f),
                        new SlidePuppet(introTower, 18, 80, 0, -0.1f),
                        new SlidePuppet(introTower, 18, 96, 0, -0.1f),
                        new SlidePuppet(introTower, 18, 112, 0, -0.1f),
                        new SlidePuppet(introShipBig, 40, 70, 0, -0.2f, true)
                    },
                    450
                ),
                new Slide(0,
                    "                                    ",
                    ProgramState.language.GetText("intro2_0"),
                    "",
                    ProgramState.midScreenX - 12,
                    ProgramState.screenHeight - 14,
                    new SlidePuppet[]
                    {
                        new SlidePuppet(introBridge, 0, 0),
                        new SlidePuppet(introBridge, 64, 0),
                        new SlidePuppet(introBridge, 0, 32),
                        new SlidePuppet(introBridge, 64, 32),

                        new SlidePuppet(introBridgeConsoleLeft, 4, 13),
                        new SlidePuppet(introBridgeConsoleLeft, 20, 12),
                        new SlidePuppet(introBridgeConsole, 36, 12),
                        new SlidePuppet(introBridgeConsole, 52, 12),
                        new SlidePuppet(introBridgeConsole, 68, 12),
                        new SlidePuppet(introBridgeConsoleRight, 84, 12),
                        new SlidePuppet(introBridgeConsoleRight, 100, 13),

                        new SlidePuppet(introCattoLeft, 72, 20, 0.0f, 0.0f, true),

                        new SlidePuppet(introLeftBridge, 25, 24),
                        new SlidePuppet(introRightBridge, 60, 24),

                        new SlidePuppet(introChair, 57, 30, 0.0f, 0.0f, true),
                        new SlidePuppet(introChair, 31, 32, 0.0f, 0.0f, true),
                        new SlidePuppet(introChair, 82, 32, 0.0f, 0.0f, true),

                        new SlidePuppet(introCattoLeft, 57, 27, 0.0f, 0.0f, true),
                        new SlidePuppet(introCattoLeft, 31, 29, 0.0f, 0.0f, true),
                        new SlidePuppet(introCattoRight, 82, 29, 0.0f, 0.0f, true),
                    },
                    300
                ),
                new Slide(0,
                    "",
                    "",
                    "",
                    0,
                    0,
                    new SlidePuppet[]
                    {
                        new SlidePuppet(introStars, 16, 16),

                        new SlidePuppet(introPlanet, 16, 28, -0.04f, 0.04f),
                        new SlidePuppet(introShipSmall, 32, 40, 0.04f, -0.02f),
                    },
                    500
                ),
            };

            // Cutscene texts are literal strings passed straight in, not looked up through
            // ProgramState.language as the intro texts are. The second slide uses the overload
            // that takes three images, cutsceneShipExplode1 to 3, while the first and third pass
            // one image each. This array is built last, after all five cutscene images are loaded.
            cutsceneSlides = new CutsceneSlide[]
            {
                new CutsceneSlide(0,
                "LOSER",
                "",
                "",
                cutsceneShip,
                10),
            new CutsceneSlide(2,
                "POW",
                "",
                "",
                cutsceneShipExplode1,
                cutsceneShipExplode2,
                cutsceneShipExplode3,
                20),
            new CutsceneSlide(0,
                "...",
                "",
                "",
                cutsceneDebris,
                5),
            };
        }
    }
}
