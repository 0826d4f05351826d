/*
 * Fills the English text tables the game reads: colour names, tile names and descriptions, tile
 * status labels, star-system centre types, a keyed table of interface, story and event strings,
 * and two paged database screens. All of it happens in one constructor. It adds entries one after
 * another to collections reached through Language, then assigns two rectangular string arrays. The
 * Add calls and both array assignments share one try block. An ArgumentException from any Add,
 * such as one raised by a repeated key, stops population at that entry, so everything after it,
 * including both arrays, is left as it was before this constructor ran.
 */
using System;

namespace Game {
	/// <summary>
	/// Language variant whose content is written entirely as literals in this class. Nothing is
	/// read from a file here, so the English text always exists even when no other language data
	/// loads.
	/// </summary>
	internal class DefaultLanguage: Language {
		/// <summary>
		/// The implicit base constructor runs first, so Language must already have created the
		/// collections used below. A null collection would raise NullReferenceException, which the
		/// ArgumentException catch at the end does not handle, and construction would fail.
		/// </summary>
		public DefaultLanguage() {
			// One try block covers every Add and both array assignments. On the standard
			// Dictionary type, Add throws ArgumentException when the key is already present;
			// indexer assignment would overwrite silently instead. Any repeated key in the lists
			// below therefore ends population at that line.
			try {
				// Colour keys 0 to 15 name sixteen visible colours in order; for example, key 4 is
				// "Red" and key 12 is "Pink". Keep the numbers contiguous, because each key must
				// appear once and the names are found only by number.
				colour.Add(0, "Black");
				colour.Add(1, "Blue");
				colour.Add(2, "Green");
				colour.Add(3, "Turquoise");
				colour.Add(4, "Red");
				colour.Add(5, "Purple");
				colour.Add(6, "Gold");
				colour.Add(7, "Light grey");
				colour.Add(8, "Dark grey");
				colour.Add(9, "Cyan");
				colour.Add(10, "Mint");
				colour.Add(11, "Teal");
				colour.Add(12, "Pink");
				colour.Add(13, "Magenta");
				colour.Add(14, "Beige");
				colour.Add(15, "White");
				// Transparent sits one past the last visible colour, at 16. A range 0..15 covers
				// exactly the sixteen visible colours, while a lookup of 16 still finds a name.
				colour.Add(16, "Transparent");

				// Tile ids fall into bands that the names make plain: 0 is empty space, 1 to 17
				// are raw elements, 32 to 46 are refined forms, 64 and 65 are compounds, roughly
				// 87 to 127 are terrain and structures, 128 to 144 are products, 192 to 218 are
				// infrastructure, creatures and superstructures, and 240 to 255 are collectibles
				// and two catch-all labels. Ids between the bands, such as 18 to 31, have no
				// entry.
				tile.Add(0, "Space");
				// Raw elements 1 to 15 line up with refined forms 32 to 46 at an offset of 31. For
				// example, 1 Lithrogen pairs with 32 Lithrogen canister, and 14 Letin ore pairs
				// with 45 Letin bar. Plasnon at 16 breaks the pattern, because 47 is Meteor and
				// its canister is 142. Polluted gas at 17 has no refined form.
				tile.Add(1, "Lithrogen");
				tile.Add(2, "Calcygen powder");
				tile.Add(3, "Potanium ore");
				tile.Add(4, "Ranium ore");
				tile.Add(5, "Chronc ore");
				tile.Add(6, "Cobron chunks");
				tile.Add(7, "Ird ore");
				tile.Add(8, "Nipper ore");
				tile.Add(9, "Subalt ore");
				tile.Add(10, "Gomium ore");
				tile.Add(11, "Nitygen gas");
				tile.Add(12, "Silitz crystals");
				tile.Add(13, "Susnic powder");
				tile.Add(14, "Letin ore");
				tile.Add(15, "Oxorine gas");
				tile.Add(16, "Plasnon");
				tile.Add(17, "Polluted oxorine gas");
				// This begins the refined band, 32 to 46. Each entry is the processed form of the
				// raw element 31 ids below it.
				tile.Add(32, "Lithrogen canister");
				tile.Add(33, "Condensed calcygen");
				tile.Add(34, "Potanium lattice");
				tile.Add(35, "Powdered ranium");
				tile.Add(36, "Chronc bar");
				tile.Add(37, "Refined cobron");
				tile.Add(38, "Ird bar");
				tile.Add(39, "Nipper bar");
				tile.Add(40, "Subalt bar");
				tile.Add(41, "Gomium bar");
				tile.Add(42, "Nitygen canister");
				tile.Add(43, "Silitz pellets");
				tile.Add(44, "Refined susnic");
				tile.Add(45, "Letin bar");
				tile.Add(46, "Oxorine canister");
				// These are the two compounds. The database production page shows each made from
				// two elements, Si with Ir and Ca with Co.
				tile.Add(64, "Silird chunk");
				tile.Add(65, "Calron chunk");
				// Keys are added out of numeric order here: 94, 95, then 93, and later 47 and 127.
				// A keyed lookup depends only on the key, so the order of these lines changes
				// nothing. Only a repeated id matters, because it makes Add throw.
				tile.Add(94, "Garden");
				tile.Add(95, "Wall");
				tile.Add(93, "Crater edge");
				tile.Add(96, "Organics");
				// Meteor takes id 47, directly after the last refined form. It therefore sits
				// numerically inside the refined band but is listed with terrain.
				tile.Add(47, "Meteor");
				tile.Add(97, "Life forms");
				tile.Add(98, "Rock");
				tile.Add(99, "Soil");
				tile.Add(100, "Grass");
				tile.Add(101, "Tree");
				tile.Add(102, "Ice");
				// Power takes 127, the last id before the product band starting at 128, although
				// it is listed among the structures.
				tile.Add(127, "Power");
				// 103 is the empty dwelling. 121 below is its occupied form, and both carry the
				// same description in tileInfo.
				tile.Add(103, "Dwelling");
				tile.Add(104, "Dock");
				tile.Add(105, "Mine");
				tile.Add(106, "Extractor");
				tile.Add(107, "Refinery");
				tile.Add(108, "Factory");
				// Incinerator 112 and Picker 113 sit after the 109 to 111 gap in this listing
				// order but are numerically next to them.
				tile.Add(112, "Incinerator");
				tile.Add(113, "Picker");
				// Ids 87 to 92 repeat the display names of 105 to 108, 112 and 113, with identical
				// descriptions in tileInfo. The pairs are 105/89 Mine, 106/90 Extractor, 107/91
				// Refinery, 108/92 Factory, 112/88 Incinerator and 113/87 Picker. Values may
				// repeat freely; only keys must be unique.
				tile.Add(89, "Mine");
				tile.Add(90, "Extractor");
				tile.Add(91, "Refinery");
				tile.Add(92, "Factory");
				tile.Add(88, "Incinerator");
				tile.Add(87, "Picker");
				// Yard, Sunlight absorber and Explosion chamber fill 109 to 111, the ids between
				// Factory 108 and Incinerator 112.
				tile.Add(109, "Yard");
				tile.Add(110, "Sunlight absorber");
				tile.Add(111, "Explosion chamber");
				// These are structures 121 to 126. They follow the occupied dwelling, and 127
				// Power was listed earlier.
				tile.Add(121, "Occupied dwelling");
				tile.Add(122, "Biosphere");
				tile.Add(123, "Hotel");
				tile.Add(124, "Laboratory");
				tile.Add(125, "Resonating crystal");
				tile.Add(126, "Fuel pump");
				// The product band runs 128 to 144. The database production pages show most of
				// these as factory outputs made from the refined forms in 32 to 46.
				tile.Add(128, "Juice");
				tile.Add(129, "Fluff");
				tile.Add(130, "Hard plating");
				tile.Add(131, "Enriched ranium");
				tile.Add(132, "Support");
				tile.Add(133, "Crayons");
				tile.Add(134, "Plating");
				tile.Add(135, "Conductor");
				tile.Add(136, "Sunlight cup");
				tile.Add(137, "Valuables");
				tile.Add(138, "Fuel");
				tile.Add(139, "Glass");
				tile.Add(140, "Poison");
				tile.Add(141, "Soft plating");
				tile.Add(142, "Plasnon canister");
				tile.Add(143, "Stiff fibres");
				tile.Add(144, "Gemstone");
				// Road 192 and Conduit 196 leave 193 to 195 without entries. A lookup of those ids
				// finds nothing in this table.
				tile.Add(192, "Road");
				tile.Add(196, "Conduit");
				// Creatures and orbs take 204 to 207. 208 to 211 have no entry.
				tile.Add(204, "Tytopop");
				tile.Add(205, "Hive");
				tile.Add(206, "Grey orb");
				tile.Add(207, "Blue orb");
				// Superstructures take 212 to 218. 216 and 217 share the name "Energy funnel" but
				// have different descriptions: one collects solar energy, the other powers
				// facilities. 218 names a tile that belongs to a structure spanning several tiles.
				tile.Add(212, "Verse portal");
				tile.Add(213, "Particle accelerator");
				tile.Add(214, "Ship factory");
				tile.Add(215, "Terraformer");
				tile.Add(216, "Energy funnel");
				tile.Add(217, "Energy funnel");
				tile.Add(218, "Part of larger structure");
				// Collectibles take 240 to 253, fourteen ids. Each one has a matching
				// "collectable" description in tileInfo and, for most of them, a generationNo
				// message in the text table.
				tile.Add(240, "A purple sea urchin");
				tile.Add(241, "A matching pair of socks");
				tile.Add(242, "A golden record");
				tile.Add(243, "A toy spaceship");
				tile.Add(244, "A subterranean relic");
				tile.Add(245, "Codepage 437");
				tile.Add(246, "The scrolls of Vectron");
				tile.Add(247, "Beandog");
				tile.Add(248, "A fossil");
				tile.Add(249, "A plastic can harness");
				tile.Add(250, "A blade");
				tile.Add(251, "Ro-Buddy");
				tile.Add(252, "A footprint");
				tile.Add(253, "The pirate's flag");
				// 254 and 255 name categories rather than single tiles. Their tileInfo text is the
				// same as the name.
				tile.Add(254, "Any ground");
				tile.Add(255, "Any air");

				// Descriptions use the same key set as the tile names, added in the same order.
				// Adding a tile id to one table and not the other leaves a name with no
				// description, or the reverse, because the two tables are filled independently.
				tileInfo.Add(0, "Nothing to see here");
				tileInfo.Add(1, "A liquid raw material");
				tileInfo.Add(2, "A solid raw material");
				tileInfo.Add(3, "A solid raw material");
				tileInfo.Add(4, "A solid, radioactive raw material");
				tileInfo.Add(5, "A solid raw material");
				tileInfo.Add(6, "A solid raw material");
				tileInfo.Add(7, "A solid raw material");
				tileInfo.Add(8, "A solid, conductive raw material");
				tileInfo.Add(9, "A solid, photovoltaic raw material");
				tileInfo.Add(10, "A solid, valuable raw material");
				tileInfo.Add(11, "A gaseous raw material");
				tileInfo.Add(12, "A solid, crystalline raw material");
				tileInfo.Add(13, "A solid, poisonous raw material");
				tileInfo.Add(14, "A solid raw material");
				tileInfo.Add(15, "A gaseous raw material");
				tileInfo.Add(16, "Super-heated gases");
				// 17 is the only raw entry described as a by-product. The others up to 15 are raw
				// materials, and 16 is superheated gas.
				tileInfo.Add(17, "A poisonous, gaseous by-product");
				tileInfo.Add(32, "A canister of life-sustaining liquid");
				tileInfo.Add(33, "A dense powdery substance");
				tileInfo.Add(34, "A strong metal mesh");
				tileInfo.Add(35, "A radioactive powder");
				tileInfo.Add(36, "A refined bar of ductile material");
				tileInfo.Add(37, "A purified, combustible briquette");
				tileInfo.Add(38, "A general-purpose metal");
				tileInfo.Add(39, "A refined bar of conductive material");
				tileInfo.Add(40, "A refined bar of photovoltaic material");
				tileInfo.Add(41, "A refined bar of valuable material");
				tileInfo.Add(42, "A canister of energy-dense gas");
				tileInfo.Add(43, "Ground regular crystals");
				tileInfo.Add(44, "A flaky, odorous mixture");
				tileInfo.Add(45, "A refined bar of soft metal");
				tileInfo.Add(46, "A canister of life-sustaining gas");
				tileInfo.Add(64, "A strong fibrous composite material");
				tileInfo.Add(65, "A strong organic compound");
				// The <br/> marker divides a description into lines. Here the second line states
				// the effect on adjacent dwellings. Longer entries below use two or more markers.
				tileInfo.Add(94, "A place for life forms to relax<br/>Increases production rate of adjacent dwellings");
				tileInfo.Add(95, "A nearly impenetrable barrier");
				tileInfo.Add(93, "The edge of a crater");
				tileInfo.Add(96, "Various plants and bio-matter");
				tileInfo.Add(47, "A rare lump of valuable material");
				tileInfo.Add(97, "Various working creatures");
				tileInfo.Add(98, "A heavy, condensed mineral");
				tileInfo.Add(99, "Life sustaining medium comprised of organic substances");
				tileInfo.Add(100, "Short, wiggly green plants");
				tileInfo.Add(101, "A tall majestic green plant");
				tileInfo.Add(102, "Frozen dust & dirt");
				tileInfo.Add(127, "Zippy zappy stuff (we're not sure)");
				// This description has three segments joined by <br/>. Entry 121 repeats it word
				// for word, so editing one without the other makes the two dwelling states read
				// differently.
				tileInfo.Add(103, "A place for life forms to propagate along roads from<br/>Will produce life forms continuously along adjacent roads when occupied<br/>Will produce life forms faster if adjacent to plantlife");
				tileInfo.Add(104, "A port to attach ships");
				tileInfo.Add(105, "A drill for extracting solid raw materials from the ground<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(106, "A collector for extracting liquid and gaseous raw materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(107, "A processing facility for a variety of raw materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(108, "A processing facility for a variety of advanced materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(112, "A large furnace that will destroy any materials nearby<br/>Requires adjacent powered conduit");
				// Here one sentence is split across a <br/>, with "and move them into an adjacent
				// yard" continuing the first line, before a separate requirements line.
				tileInfo.Add(113, "A device which will select nearby materials of a particular type<br/>and move them into an adjacent yard<br/>Requires adjacent powered conduit and a specified material beamed onto it");
				tileInfo.Add(89, "A drill for extracting solid raw materials from the ground<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(90, "A collector for extracting liquid and gaseous raw materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(91, "A processing facility for a variety of raw materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(92, "A processing facility for a variety of advanced materials<br/>Requires adjacent powered conduit and life forms via a populated road");
				tileInfo.Add(88, "A large furnace that will destroy any materials nearby<br/>Requires adjacent powered conduit");
				tileInfo.Add(87, "A device which will select nearby materials of a particular type<br/>and move them into an adjacent yard<br/>Requires adjacent powered conduit and a specified material beamed onto it");
				tileInfo.Add(109, "A connectable concourse for moving materials around");
				tileInfo.Add(110, "Will produce low amounts of power that flows along adjacent conduits<br/>Requires sunlight");
				tileInfo.Add(111, "Will produce high quantities of power that flows along adjacent conduits<br/>Requires adjacent lithrogen for coolant");
				// This text is identical to entry 103; only the tile name differs between the
				// empty and occupied dwelling.
				tileInfo.Add(121, "A place for life forms to propagate along roads from<br/>Will produce life forms continuously along adjacent roads when occupied<br/>Will produce life forms faster if adjacent to plantlife");
				tileInfo.Add(122, "Boosts science and tourism ratings<br/>Increases production rate of adjacent dwellings");
				tileInfo.Add(123, "Boosts tourism rating");
				tileInfo.Add(124, "Boosts science rating");
				// Descriptions for 122 to 126 state effects and requirements in the same
				// <br/>-separated style as the structures above.
				tileInfo.Add(125, "This structure's properties have not been fully explored<br/>Use at own risk");
				// The fuel pump description uses "petroop", the fuel word that also appears in
				// many keys of the text table.
				tileInfo.Add(126, "Allows ships to refuel petroop");
				tileInfo.Add(128, "All life forms love to drink juice, it is tasty");
				tileInfo.Add(129, "Sometimes gets clogged in the intakes on extractors");
				tileInfo.Add(130, "A sturdy plating used for volatile storage");
				tileInfo.Add(131, "Radioactive capsules");
				tileInfo.Add(132, "Framework for various structures");
				tileInfo.Add(133, "Coloured wax drawing implements");
				tileInfo.Add(134, "A general-purpose plating used in various applications");
				tileInfo.Add(135, "Conductive cabling used for transferring power");
				tileInfo.Add(136, "A photovoltaic collection module");
				tileInfo.Add(137, "Treasure & riches");
				tileInfo.Add(138, "Refined volatile material");
				tileInfo.Add(139, "Basic transparent material");
				tileInfo.Add(140, "Don't drink this");
				tileInfo.Add(141, "Maleable food-grade material");
				tileInfo.Add(142, "A canister of plasma");
				tileInfo.Add(143, "Woven composite material");
				tileInfo.Add(144, "A rough crystal of even consistency");
				tileInfo.Add(192, "Provides life forms a route to get to work");
				tileInfo.Add(196, "Provides power a route to get to work");
				tileInfo.Add(204, "A small alien");
				tileInfo.Add(205, "The entrance to a subterranean nest of aliens");
				tileInfo.Add(206, "A hard grey ball");
				tileInfo.Add(207, "A hard blue ball");
				tileInfo.Add(212, "A small portal allowing another universe's influence to seep through");
				tileInfo.Add(213, "An advanced scientific facility<br/>Produces plasnon canisters as a by-product");
				tileInfo.Add(214, "Produces a small band of rogue ships in the system");
				tileInfo.Add(215, "Allows manipulation of organics on an entity");
				tileInfo.Add(216, "Allows mass-solar collection for large power needs");
				// 217 describes the powering role; 216 above describes the collecting role. The
				// tile names do not tell them apart.
				tileInfo.Add(217, "Provides power to all facilities on this entity");
				tileInfo.Add(218, "Some structures are so large that they don't fit on one tile");
				// Collectible descriptions mostly repeat the tile name with "collectable"
				// inserted, so renaming a collectible means editing both tables.
				tileInfo.Add(240, "A collectable purple sea urchin");
				tileInfo.Add(241, "A collectable matching pair of socks");
				tileInfo.Add(242, "A collectable golden record");
				tileInfo.Add(243, "A collectable toy spaceship");
				tileInfo.Add(244, "A collectable subterranean relic");
				tileInfo.Add(245, "A collectable Codepage 437");
				tileInfo.Add(246, "The collectable scrolls of Vectron");
				tileInfo.Add(247, "Collectable Beandog");
				tileInfo.Add(248, "A collectable fossil");
				tileInfo.Add(249, "A collectable plastic can harness");
				tileInfo.Add(250, "A collectable blade");
				tileInfo.Add(251, "Collectable Ro-Buddy");
				tileInfo.Add(252, "A collectable footprint");
				tileInfo.Add(253, "The collectable pirate's flag");
				// The two catch-all entries repeat their names exactly as descriptions.
				tileInfo.Add(254, "Any ground");
				tileInfo.Add(255, "Any air");

				// Status labels 1 to 9 are wrapped in parentheses, and several come in opposite
				// pairs: 1 and 2 Off/On, 3 and 4 Unhappy/Happy, 8 and 9 Cool/Uncool. Key 0 has no
				// visible label text.
				tileStatus.Add(0, "");
				tileStatus.Add(1, "(Off)");
				tileStatus.Add(2, "(On)");
				tileStatus.Add(3, "(Unhappy)");
				tileStatus.Add(4, "(Happy)");
				// "(No sun)" and "(Unobscured)" at 5 and 7 read as opposite sunlight states.
				// "(Blocked)" sits between them at 6.
				tileStatus.Add(5, "(No sun)");
				tileStatus.Add(6, "(Blocked)");
				tileStatus.Add(7, "(Unobscured)");
				tileStatus.Add(8, "(Cool)");
				tileStatus.Add(9, "(Uncool)");

				// Centre keys start at 1 with no key 0. Keys 1 to 16 name single objects, and 17
				// to 52 name binaries.
				centre.Add(1, "Black hole");
				centre.Add(2, "White hole");
				centre.Add(3, "Worm hole");
				centre.Add(4, "Neutron star");
				centre.Add(5, "Pulsar");
				centre.Add(6, "Magnetar");
				centre.Add(7, "Nebula");
				centre.Add(8, "Black dwarf");
				centre.Add(9, "Brown dwarf");
				centre.Add(10, "Red dwarf");
				centre.Add(11, "White dwarf");
				// The three main-sequence types at 12 to 14 join black hole, black dwarf, brown
				// dwarf, red dwarf and white dwarf as the eight types that form binaries. Neutron
				// stars, pulsars, magnetars, giants, nebulae and worm or white holes never appear
				// in a binary.
				centre.Add(12, "Yellow main sequence");
				centre.Add(13, "Red main sequence");
				centre.Add(14, "Blue main sequence");
				centre.Add(15, "Red giant");
				centre.Add(16, "Blue giant");
				// Binaries list every unordered pair of the eight eligible types, each type paired
				// with itself and then with each later type: 8 + 7 + ... + 1 = 36 entries, so 17
				// to 52. For example, black hole pairs take 17 to 24, and the final type, blue
				// main sequence, has only its own binary at 52.
				centre.Add(17, "Black hole binary");
				centre.Add(18, "Black hole & black dwarf binary");
				centre.Add(19, "Black hole & brown dwarf binary");
				centre.Add(20, "Black hole & red dwarf binary");
				centre.Add(21, "Black hole & white dwarf binary");
				centre.Add(22, "Black hole & yellow main sequence binary");
				centre.Add(23, "Black hole & red main sequence binary");
				centre.Add(24, "Black hole & blue main sequence binary");
				// Black dwarf pairs take 25 to 31. They start from black dwarf itself, because the
				// pairing with black hole was already listed at 18.
				centre.Add(25, "Black dwarf binary");
				centre.Add(26, "Black dwarf & brown dwarf binary");
				centre.Add(27, "Black dwarf & red dwarf binary");
				centre.Add(28, "Black dwarf & white dwarf binary");
				centre.Add(29, "Black dwarf & yellow main sequence binary");
				centre.Add(30, "Black dwarf & red main sequence binary");
				centre.Add(31, "Black dwarf & blue main sequence binary");
				centre.Add(32, "Brown dwarf binary");
				centre.Add(33, "Brown dwarf & red dwarf binary");
				centre.Add(34, "Brown dwarf & white dwarf binary");
				centre.Add(35, "Brown dwarf & yellow main sequence binary");
				centre.Add(36, "Brown dwarf & red main sequence binary");
				centre.Add(37, "Brown dwarf & blue main sequence binary");
				centre.Add(38, "Red dwarf binary");
				centre.Add(39, "Red dwarf & white dwarf binary");
				centre.Add(40, "Red dwarf & yellow main sequence binary");
				centre.Add(41, "Red dwarf & red main sequence binary");
				centre.Add(42, "Red dwarf & blue main sequence binary");
				centre.Add(43, "White dwarf binary");
				centre.Add(44, "White dwarf & yellow main sequence binary");
				centre.Add(45, "White dwarf & red main sequence binary");
				centre.Add(46, "White dwarf & blue main sequence binary");
				centre.Add(47, "Yellow main sequence binary");
				centre.Add(48, "Yellow main sequence & red main sequence binary");
				centre.Add(49, "Yellow main sequence & blue main sequence binary");
				centre.Add(50, "Red main sequence binary");
				centre.Add(51, "Red main sequence & blue main sequence binary");
				// This is the last centre key, 52. A new eligible type would add a full row of
				// pairings, so every number after the insertion point would have to shift, or the
				// new entries would have to go past 52.
				centre.Add(52, "Blue main sequence binary");

				// The text table is keyed by strings. Values containing {0} or {1} are
				// composite-format patterns of the kind string.Format fills by argument index, and
				// values without braces are shown as they stand.
				text.Add("intro0_0", "Tower: We are go for launch.");
				text.Add("intro0_1", "Catto Command: Go for launch.");
				text.Add("intro0_2", "Crew: Go.");
				// Intro keys follow a group_line pattern. Group 0 has three lines, 0_0 to 0_2,
				// each prefixed with its speaker; groups 1 and 2 have one line each.
				text.Add("intro1_0", "Yaaay!!!");
				text.Add("intro2_0", "Thrusters at maximum!");
				// "on" and "off" are plain toggle labels. Status text with parentheses lives
				// separately in tileStatus.
				text.Add("on", "On");
				text.Add("off", "Off");
				text.Add("cycle", "Cycle");
				text.Add("dynamic", "Dynamic");
				text.Add("newGame", "New game");
				text.Add("regenerate", "Regenerate cosmos");
				text.Add("play", "Play");
				text.Add("delete", "Delete");
				text.Add("chooseCosmos", "Choose cosmos");
				text.Add("noCosmos", "No cosmos generated");
				text.Add("generateCosmos", "Generate cosmos");
				text.Add("generation", "Generation");
				text.Add("cosmosName", "Cosmos name:");
				text.Add("newCosmosName", "Randomise name");
				text.Add("playAs", "Play as:");
				text.Add("doggos", "Doggos");
				text.Add("cattos", "Cattos");
				text.Add("cosmosListPrompt", "Go to the cosmos list to play your new cosmos");
				text.Add("credits", "Credits");
				text.Add("options", "Options");
				text.Add("confirmDelete", "Confirm delete");
				// One argument is inserted. For example, "Are you sure you want to delete {0}?"
				// with "Alpha" becomes "Are you sure you want to delete Alpha?".
				text.Add("confirmDeleteCosmos", "Are you sure you want to delete {0}?");
				text.Add("confirm", "I'm sure");
				text.Add("cancel", "Cancel");
				text.Add("devModeOn", "Developer mode on");
				text.Add("devModeOff", "Developer mode off");
				text.Add("itemModeOn", "Item preview mode on");
				text.Add("itemModeOff", "Item preview mode off");
				text.Add("buildUnlimitedOn", "Unlimited build mode on");
				text.Add("buildUnlimitedOff", "Unlimited build mode off");
				text.Add("discordLink", "https://community.example/invite");
				// These literals hold Unicode arrow characters, as do several prompts below. They
				// depend on the source file keeping its Unicode encoding and on the output being
				// able to draw them.
				text.Add("optionsSelect", "Select with ↑↓ change value with ←→");
				text.Add("language", "Language");
				text.Add("noLanguages", "No languages available");
				text.Add("autosave", "Auto-save");
				text.Add("obfuscateSave", "Obfuscate saved player data");
				text.Add("transitionCinematics", "Transition cinematics");
				text.Add("interfaceBeep", "Interface beep");
				text.Add("linuxWindowRefresh", "Automatic terminal refresh");
				text.Add("musicMode", "Music mode");
				text.Add("neutralInterfaceColour", "Neutral interface colour");
				text.Add("actionInterfaceColour", "Action interface colour");
				// "highlightCharacterMode" is labelled "Highlight character", and "front" holds a
				// single word. Both are short option strings.
				text.Add("sampleText", "Sample text");
				text.Add("highlightCharacterMode", "Highlight character");
				text.Add("front", "Front");
				// Credit keys start at credits3. There are no credits1 or credits2 entries in this
				// table, so those keys do not resolve here.
				text.Add("credits3", "Programming and artwork by Alex Example");
				text.Add("credits4", "Intro music by Sam Sample/Tune Works");
				text.Add("credits5", "In-game music by SoundSmith & TuneMaker");
				text.Add("credits6", "Thanks to those who support Startron on TIG forums");
				text.Add("credits7", "Special thanks to:");
				text.Add("credits8", "'PixelFan', 'CodeHelper', 'TuneMaker' & 'BetaTester'");
				text.Add("credits9", "Made possible with:");
				text.Add("credits10", ".NET Core, NCursesW, Visual Studio & C#");
				// This credit is a single smiley character, with no text around it.
				text.Add("credits11", "☺");
				text.Add("credits12", "homepage.example");
				// Two separate keys split this help into two lines instead of joining them with
				// <br/>.
				text.Add("squishedHelp1", "Your game window has been squished vertically so it fits better ☺");
				text.Add("squishedHelp2", "Optimum resolution is 1280x1024 or greater");
				text.Add("generating", "Generating cosmos");
				text.Add("saving", "Saving");
				text.Add("loading", "Loading");
				// generateCosmosStart and generateStart further down hold the same text under
				// different keys. The generate* sequence lists the generation stages in order,
				// ending with saving.
				text.Add("generateCosmosStart", "Generating cosmos...");
				text.Add("generateSystems", "Generating systems...");
				text.Add("generateConnections", "Generating system connections...");
				text.Add("generateCollectibles", "Generating collectibles...");
				text.Add("generatePlayer", "Generating player...");
				text.Add("generateHomeworlds", "Generating homeworlds...");
				text.Add("generateCleanup", "Cleaning up cosmos...");
				text.Add("generateSaving", "Saving...");
				// This entry labels an invalid entity. "rocks" and the materialName keys that
				// follow are generic names for unnamed objects.
				text.Add("invalid", "Invalid entity");
				text.Add("rocks", "Rocks");
				// Material names are numbered from 1 to 4, with no materialName0.
				text.Add("materialName1", "Debris");
				text.Add("materialName2", "Materials");
				text.Add("materialName3", "Junk");
				text.Add("materialName4", "Scrap");
				// The six name* values are single nouns for station-like entities.
				text.Add("minor", "Minor");
				text.Add("unknownEntity", "Unidentified entity");
				text.Add("nameStation", "Station");
				text.Add("namePlatform", "Platform");
				text.Add("nameOutpost", "Outpost");
				text.Add("nameBase", "Base");
				text.Add("nameArray", "Array");
				text.Add("nameConstruct", "Construct");
				// Every readout line ends with <br/>, so the lines can be joined one after another
				// into one block. For example, "{0} systems<br/>" with 12 gives "12 systems<br/>"
				// under the title line, which takes no argument.
				text.Add("generationReadoutTitle", "Cosmos generated with:<br/>");
				text.Add("generationReadoutSystems", "{0} systems<br/>");
				text.Add("generationReadoutWormholes", "{0} wormholes<br/>");
				text.Add("generationReadoutRockyPlanets", "{0} rocky planets<br/>");
				text.Add("generationReadoutGasPlanets", "{0} gas planets<br/>");
				text.Add("generationReadoutMoons", "{0} moons<br/>");
				text.Add("generationReadoutAsteroids", "{0} asteroid fields<br/>");
				text.Add("generationReadoutDebris", "{0} chunks of debris<br/>");
				text.Add("generationReadoutSpaceStations", "{0} space stations<br/>");
				text.Add("generationReadoutShips", "{0} other ships<br/>");
				// Each generationNo message also ends with <br/>, so it can be appended to the
				// readout in the same way as the counts above.
				text.Add("generationNoUrchin", "No collectible urchin though :(<br/>");
				text.Add("generationNoSocks", "No collectible pair of socks though :(<br/>");
				text.Add("generationNoShip", "No collectible toy ship though :(<br/>");
				text.Add("generationNoRelic", "No collectible floating relic though :(<br/>");
				text.Add("generationNo437", "No collectible codepage 437 though :(<br/>");
				text.Add("generationNoScrolls", "No collectible scrolls of Vectron though :(<br/>");
				text.Add("generationNoBeandog", "No beandogs though :(<br/>");
				text.Add("generationNoFossil", "No collectible fossil though :(<br/>");
				text.Add("generationNoTrash", "No trash to clean up though :(<br/>");
				text.Add("generationNoBlade", "No pointless McGuffin blade though :(<br/>");
				text.Add("generationNoRobuddy", "No collectible robuddy though :(<br/>");
				text.Add("generationNoFootprint", "No collectible footprint to find though :(<br/>");
				// Place names take the name as {0}. For example, "{0} system" with "Alpha" gives
				// "Alpha system".
				text.Add("system", "{0} system");
				text.Add("nebula", "{0} nebula");
				text.Add("wormHole", "{0} worm hole");
				text.Add("zoomIn", "Zoom in");
				text.Add("zoomOut", "Zoom out");
				text.Add("quit", "Quit");
				text.Add("bridge", "Bridge");
				text.Add("readyroom", "Ready room");
				text.Add("quarters", "Crew quarters");
				text.Add("cargoBay", "Cargo bay");
				text.Add("engineering", "Engineering");
				text.Add("overview", "Overview");
				// Some action labels include their key hint in parentheses, here a backtick;
				// beamUp, beamDown, refuel and buildPrompt use "(space)".
				text.Add("log", "Log (`)");
				text.Add("transmissions", "Transmissions");
				text.Add("noTransmissions", "No transmissions received");
				// "Ctrl+↑ / Ctrl+↓" appears here and again under buildMenuInstructions as separate
				// keys, so each can change on its own.
				text.Add("scrollTransmissions", "Ctrl+↑ / Ctrl+↓ to browse");
				text.Add("incomingTransmission", "Incoming transmission");
				// This value is 21 spaces, the same character count as "Incoming transmission", so
				// swapping one for the other keeps the same width.
				text.Add("incomingTransmissionBlank", "                     ");
				// This pattern takes two arguments in order. For example, 3 and 7 give "3 of 7".
				text.Add("transmission", "{0} of {1}");
				text.Add("captainsLog", "Captain's log");
				text.Add("wormHoleTravel", "Use worm hole");
				text.Add("autosaving", "Auto-saving");
				// Navigation hints name arrow keys directly, so they stay correct only while those
				// keys are bound to the described actions.
				text.Add("pan", "Pan with ↑←↓→");
				text.Add("flagSystem", "Flag system");
				text.Add("select", "Select with ↑↓");
				text.Add("goToEntity", "Go to entity");
				text.Add("flagEntity", "Flag entity");
				text.Add("science", "Science:");
				text.Add("tourism", "Tourism:");
				text.Add("production", "Production:");
				text.Add("flip", "Flip sides");
				// The two beam labels share the "(space)" hint. They differ only in direction.
				text.Add("beamUp", "Beam up (space)");
				text.Add("beamDown", "Beam down (space)");
				text.Add("fillYard", "Fill yard");
				text.Add("jettison", "Jettison");
				text.Add("moveCargo", "Move cargo");
				text.Add("placeCargo", "Place cargo");
				text.Add("deconstruct", "Deconstruct");
				text.Add("collect", "Collect all");
				text.Add("toggle", "Toggle");
				text.Add("mine", "Mine");
				text.Add("mining", "Mining");
				text.Add("dock", "Dock");
				text.Add("refuel", "Refuel (space)");
				text.Add("buildMenu", "Build menu");
				text.Add("buildMenuInstructions", "Ctrl+↑ / Ctrl+↓");
				// "Build {0}" takes a structure name. "built" below uses the same argument order,
				// with the name first.
				text.Add("build", "Build {0}");
				text.Add("buildInstructions", "Space/Enter to build");
				text.Add("buildPrompt", "Build (space)");
				// Both take one argument, for the thing above ground and on the ground
				// respectively.
				text.Add("aboveGround", "Above ground: {0}");
				text.Add("onGround", "On ground: {0}");
				text.Add("info", "Info");
				text.Add("actionStations", "Action stations");
				text.Add("generalStats", "General stats");
				text.Add("crew", "Crew listing");
				text.Add("inSystem", "System");
				text.Add("targetEntity", "Heading");
				text.Add("parkingOrbitOn", "Parking orbit around");
				text.Add("parkingOrbitOff", "Standard orbit around");
				text.Add("overTile", "Local area");
				text.Add("chits", "Chits");
				text.Add("shieldsUp", "Shields up");
				text.Add("shieldsDown", "Shields down");
				// Action-station entries start with "-". Those with {0} take a target name; jam,
				// shields, ram, backAway, evasiveManeuvers, parkingOrbit and destruct take no
				// argument.
				text.Add("hail", "-Hail {0}");
				text.Add("jam", "-Jam all frequencies");
				text.Add("shields", "-Toggle shields");
				text.Add("scan", "-Scan {0}");
				text.Add("beamIn", "-Beam in from {0}");
				text.Add("beamOut", "-Beam out to {0}");
				text.Add("grab", "-Grab {0}");
				text.Add("ram", "-Prepare for ramming speed");
				text.Add("backAway", "-Back away slowly");
				text.Add("evasiveManeuvers", "-Evasive manoeuvres");
				text.Add("parkingOrbit", "-Toggle parking orbit");
				text.Add("fireFutons", "-Fire futons at {0}");
				text.Add("zap", "-Zap {0}");
				text.Add("destruct", "-Emergency destruction system");
				// The self-destruct text is uppercase throughout. destructProcedure3 takes the
				// countdown in seconds as {0}.
				text.Add("destructTitle", "DANGER");
				text.Add("destructDisclaimer", "EMERGENCY DESTRUCTION SYSTEM");
				text.Add("destructProcedure1", "SELF DESTRUCT PROCEDURE:");
				text.Add("destructProcedure2", "TYPE 'DEAD'");
				text.Add("destructProcedure3", "ON ACTIVATION SHIP WILL DETONATE IN T MINUS {0} SECONDS");
				text.Add("destructAbort", "ABORT DESTRUCTION SEQUENCE");
				text.Add("shelfSelect", "Browse with ←→");
				text.Add("noCollectible", "Nothing");
				text.Add("dust", "Dust");
				text.Add("cobweb", "Cobweb");
				text.Add("repair", "Repair");
				text.Add("addons", "Addons");
				text.Add("noAddon", "No addon");
				text.Add("grabberAddon", "Exterior manipulator");
				text.Add("wormHoleAddon", "Integrity field emitter");
				text.Add("pinkThrustersAddon", "Pink thruster trails");
				text.Add("mintThrustersAddon", "Mint thruster trails");
				text.Add("cyanThrustersAddon", "Cyan thruster trails");
				text.Add("zoomDriveAddon", "Zoom drive");
				text.Add("radiationCompensatorAddon", "Radiation compensator");
				text.Add("fuelPumpAddon", "Fuel pump");
				text.Add("zippEngineAddon", "Zipp engine");
				text.Add("shipComponents", "Ship components");
				text.Add("cosmosDrive", "Cosmos drive");
				text.Add("systemDrive", "System drive");
				text.Add("communications", "Communications array");
				text.Add("telepopper", "Telepopper relay");
				text.Add("damaged", "DAMAGED");
				text.Add("repairCost", "Cost to repair:");
				text.Add("petroop", "Petroop");
				text.Add("convertFuelOn", "Converting fuel to petroop");
				text.Add("convertFuelOff", "Not converting fuel to petroop");
				text.Add("upgradePetroop", "Upgrade petroop storage");
				text.Add("noCargo", "No cargo");
				text.Add("leave", "Leave");
				text.Add("fine", "Fine");
				text.Add("scrapShop", "Bob's Scrapyard");
				// Bar names are numbered 0 to 5. Adding a bar means adding bar6, not reusing an
				// existing number.
				text.Add("bar0", "Lepton's Bar");
				text.Add("bar1", "Planck's Bar");
				text.Add("bar2", "BARyon");
				text.Add("bar3", "Kelvin's Bar");
				text.Add("bar4", "Gluon's Bar");
				text.Add("bar5", "Space Bar");
				text.Add("rockBlaster", "Rock Blaster");
				text.Add("mazeBase", "Maze Base");
				text.Add("talk", "Talk to patrons");
				text.Add("playSpacejack", "Play Spacejack");
				text.Add("work", "Work");
				text.Add("spacejack", "Spacejack");
				// These are the activity menu labels. talk, playSpacejack and work sit next to the
				// game titles rockBlaster, mazeBase and spacejack listed above.
				text.Add("randomPatron", "Random patron at the bar");
				text.Add("partsShop", "Parts shop");
				text.Add("addonsShop", "Addons shop");
				text.Add("database", "Cosmic database");
				text.Add("pirateHideout", "Pirate hideout");
				text.Add("bank", "Bank");
				text.Add("administration", "Administration");
				// yourBank and inBank hold the same text under two keys.
				text.Add("you", "On you");
				text.Add("yourBank", "In bank");
				text.Add("inBank", "In bank");
				text.Add("buy", "Buy");
				text.Add("sell", "Sell");
				text.Add("increase", "Increase");
				text.Add("decrease", "Decrease");
				text.Add("withdraw", "Withdraw");
				text.Add("deposit", "Deposit");
				text.Add("buyHelp", "Buy with enter");
				text.Add("sellHelp", "Sell with backspace");
				// This pattern takes two arguments. For example, 2 and 5 give "Page 2 of 5".
				text.Add("page", "Page {0} of {1}");
				text.Add("alreadyPurchased", "This addon has already been installed");
				text.Add("walk", "Walk with ↑↓");
				// The cent sign comes directly before {0}, so the argument should be a bare
				// number. For example, 150 gives "¢150".
				text.Add("fine1", "Your activities have incurred a fine of: ¢{0}");
				text.Add("fine2", "You're not flying away from {0} until it's paid");
				text.Add("pay", "Pay fine");
				text.Add("scienceDelegate", "A scientist is requesting assistance");
				text.Add("tourismDelegate", "A casino owner needs a favour");
				text.Add("productionDelegate", "A business-friend wants help");
				text.Add("handIn", "Hand in");
				text.Add("gained", "You are rewarded: ¢{0}");
				// These work messages use named slots {amount}, {resource} and {reward} instead of
				// numeric indexes. Whatever fills them must match those exact names; string.Format
				// by itself would reject these braces.
				text.Add("workScience", "The labs aboard require {amount}x {resource}<br/>and will be happy to pay ¢{reward} upon receipt");
				text.Add("workTourism", "We need {amount}x {resource}<br/>to satisfy the gambling demands of our customers.<br/>In exchange, your cut will be ¢{reward}");
				text.Add("workProduction", "A shipment of {amount}x {resource}<br/>has been requested nearby<br/>You will be reimbursed ¢{reward}<br/>for your assistance");
				// Single-argument notices that take an item or structure name, such as "{0} built"
				// with "Mine".
				text.Add("built", "{0} built");
				text.Add("received", "Received {0}");
				text.Add("collectedCollectible", "You found {0}");
				text.Add("receivedLoot", "Received a collection of resources");
				text.Add("nothingToGrab", "There is nothing grabbable");
				text.Add("notBeamable", "There is nothing small enough in range");
				text.Add("collected", "Beamed all resources from storage yards to cargo bay");
				text.Add("noYard", "No storage yards found on surface");
				text.Add("buildWarningInvalid", "Cannot build this here");
				text.Add("buildWarningInsufficient", "Not enough resources to build this");
				text.Add("buildWarningNotClear", "Unstable building conditions");
				text.Add("noFunds", "You do not have sufficient chits for that");
				text.Add("notAvailable", "That is not available for purchase");
				text.Add("fullInventory", "Inventory full");
				text.Add("noBeamSite", "Beam down site is blocked");
				text.Add("nothingToBeam", "Nothing to beam down");
				text.Add("nothingToJettison", "Nothing to jettison");
				text.Add("wormHoled", "Worm holed to the {0} system");
				text.Add("wormHoledFail", "This worm hole does not appear to have an exit");
				text.Add("collectibleWarning", "Something seems to be blocking us");
				text.Add("crewFull", "Cannot add any more crew");
				// This warning text mentions the earlier version of a loaded cosmos.
				text.Add("oldVersion", "This cosmos has been loaded from a previous version");
				// The damaged and damagedUse entries for each component hold identical texts. The
				// damagedMisuse entries further down hold different wording.
				text.Add("damagedCosmosDrive", "Your cosmos drive has worn out from use - head to engineering to repair it");
				text.Add("damagedSystemDrive", "Your system drive has worn out from use - head to engineering to repair it");
				text.Add("damagedCommunications", "Your communications array has worn out from use - head to engineering to repair it");
				text.Add("damagedTelepopper", "Your telepopper relay has worn out from use - head to engineering to repair it");
				text.Add("damagedUseCosmosDrive", "Your cosmos drive has worn out from use - head to engineering to repair it");
				text.Add("damagedUseSystemDrive", "Your system drive has worn out from use - head to engineering to repair it");
				text.Add("damagedUseCommunications", "Your communications array has worn out from use - head to engineering to repair it");
				text.Add("damagedUseTelepopper", "Your telepopper relay has worn out from use - head to engineering to repair it");
				// The four damagedMisuse entries share one sentence, with only the component name
				// changed.
				text.Add("damagedMisuseCosmosDrive", "Your cosmos drive has sustained heavy damaged - head to engineering to repair it");
				text.Add("damagedMisuseSystemDrive", "Your system drive has sustained heavy damaged - head to engineering to repair it");
				text.Add("damagedMisuseCommunications", "Your communications array has sustained heavy damaged - head to engineering to repair it");
				text.Add("damagedMisuseTelepopper", "Your telepopper relay has sustained heavy damaged - head to engineering to repair it");
				text.Add("telepopperMiningDoubled", "Surface operation time doubled due to manual resource transfer (telepopper relay damaged)");
				text.Add("nothingToHail", "There is nothing to hail");
				text.Add("hailedTransmission", "There is an incoming transmission for you Captain");
				text.Add("noResponse", "No response");
				text.Add("nothingToScan", "Scanners show nothing in our vicinity");
				text.Add("scanRocks", "Scanners are picking up a collection of medium to large<br/>asteroids in the vicinity");
				text.Add("scanMoon", "Scanners are picking up various minerals on the surface<br/>of the nearby moon sized world");
				text.Add("scanPlanet", "Scanners are picking up various minerals and possible<br/>life forms on the surface of the nearby world");
				text.Add("scanGasGiant", "Scanners are picking up a collection of medium to large<br/>land masses within the nearby gas giant");
				text.Add("scanMaterial", "Scanners indicate this object to be of unknown origin but<br/>containing various precious materials");
				text.Add("scanShip", "Scanners indicate another ship in the vicinity with<br/>unknown intent and allegiance");
				text.Add("scanStation", "Scanners indicate there are numerous life forms and<br/>precious materials aboard the nearby space station");
				text.Add("scanWorm", "Scanners show this life form to be some kind of giant worm<br/>Its method of propulsion and nourishment cannot be determined");
				text.Add("scanWhale", "Scanners are unable to determine if this is a life form but<br/>it appears to have what looks like a heart and possibly a circulatory system");
				text.Add("scanHeart", "Scanners indicate this is the heart of a large interstellar life form");
				text.Add("futonsFired", "Firing futons! ... we don't have anywhere to sleep anymore :(");
				text.Add("noFutonsFired", "We have no more futons :(");
				text.Add("nothingToEvade", "What are we evading?");
				text.Add("evadeStatic", "It's not as though we're going to hit it");
				text.Add("evadeLargeObject", "I don't think it's going to jump out at us");
				text.Add("evadeObject", "Performing evasive manoeuvres");
				// Ship responses come in sets keyed by target kind: nothingTo…, …Materials,
				// …LargeObject, …Ship, …Worm and …Whale. Evade, ram, jam and backAway each follow
				// this pattern, with small name variations such as evadeStatic, evadeObject and
				// jamInanimate.
				text.Add("nothingToRam", "What are we ramming?");
				text.Add("ramMaterials", "The sudden change in velocity has caused the object to disintegrate");
				text.Add("ramLargeObject", "Ramming that would not end well for us");
				text.Add("ramShip", "Ramming them has damaged both vessels considerably");
				text.Add("ramWorm", "Ramming the worm has damaged our vessel considerably");
				text.Add("ramWhale", "Ramming the whale has damaged our vessel considerably");
				text.Add("nothingToJam", "Jamming all communication in the area");
				text.Add("jamInanimate", "I don't believe this is transmitting anything<br/>But we're jamming it anyway");
				text.Add("jamLargeObject", "It's too large to jam all frequencies effectively");
				text.Add("jamShip", "Jamming their communications");
				text.Add("jamWorm", "Jamming all frequencies");
				text.Add("jamWhale", "Jamming all frequencies - the life form has become visibly agitated");
				// The four zap results run from no effect to destruction with side effects.
				text.Add("zapNoEffect", "Our attack has no effect");
				text.Add("zapDestroy", "We've destroyed the entity");
				text.Add("zapHeart", "We've destroyed the entity - but its heart has been left in tact");
				text.Add("zapAttacked", "We've destroyed the entity - but in its frenzy it damaged our ship");
				text.Add("nothingToBackAway", "Not sure what we're backing away from");
				text.Add("backAwayMaterials", "Putting some distance between us and it");
				text.Add("backAwayLargeObject", "We are a safe distance away already");
				text.Add("backAwayShip", "Putting some distance between us and them");
				text.Add("backAwayWorm", "Putting some distance between us and the worm");
				text.Add("backAwayWhale", "Putting some distance between us and the whale");
				text.Add("shieldsShip", "The captain wants to know why we have raised shields");
				text.Add("interference", "Communications interference from the centre of this system");
				text.Add("interferenceNeutralised", "Communications interference neutralised");
				// Two arguments in order: a count, then an item name. For example, 3 and "Fuel"
				// give "Converted 3x Fuel from the cargo bay to petroop".
				text.Add("fuelConvertSuccess", "Converted {0}x {1} from the cargo bay to petroop");
				text.Add("petroopUpgradeWarning", "This action requires {0}x {1} from the cargo bay");
				text.Add("petroopUpgradeSuccess", "Increased petroop storage using {0}x {1} from the cargo bay");
				text.Add("petroopEmpty", "Your ship cannot travel through interstellar space without petroop");
				text.Add("lowPetroop", "Your ship only has enough petroop for 1 more system hop");
				text.Add("fuelPumpWarning", "This action requires ¢{0}");
				text.Add("fuelPumpSuccess", "Purchased petroop for ¢{0}");
				text.Add("fuelPumpFull", "Your petroop storage is full");
				text.Add("selfDestructed", "You have been given a new ship - don't blow it up this time");
				text.Add("meteorLanded", "A meteor just landed");
				text.Add("cannotHandIn", "You do not have what they're asking for");
				text.Add("musicPlayerNotReady", "Music player was not ready");
				// This value ends with ": " and has no placeholder, so the delimiter text is
				// appended after it.
				text.Add("invalidDelimiter", "Invalid delimiter: ");
				text.Add("configFileLoaded", "Config file loaded");
				text.Add("noConfigFileLoaded", "No config file loaded");
				text.Add("playing", "Entering cosmos...");
				text.Add("generateStart", "Generating cosmos...");
				// Item name first, then count. For example, "Glass" and 4 give "Beamed up: Glass
				// (x4)".
				text.Add("pickedUp", "Beamed up: {0} (x{1})");
				text.Add("beamedDown", "Beamed down: {0} (x{1})");
				text.Add("jettisoned", "Jettisoned: {0} (x{1})");
				text.Add("jettisonLifeForms", "It would be immoral to do that");
				text.Add("warnHarvest", "There is nothing to beam up here");
				// The warn entries are advisory messages. The error entries below mostly carry
				// placeholders in square brackets or a coordinate pair.
				text.Add("warnSaving", "Hold on - interrupting saving will corrupt data");
				text.Add("warnFailedCosmosGeneration", "Cosmos generation went drastically wrong - trying again");
				text.Add("warnNoQualification", "Nobody onboard is sufficiently qualified to perform that task");
				text.Add("errorRender", "Invalid render data");
				text.Add("errorLoadingMap", "Error loading map");
				text.Add("errorLoadingImage", "Error loading image: [{0}]");
				text.Add("errorLoadingScene", "Error loading scene: [{0}]");
				text.Add("errorGenerating", "Error generating cosmos");
				// This takes two arguments separated by a comma after "T:".
				text.Add("errorNodeOverflow", "Too many 3D nodes @ T: {0},{1}");
				text.Add("errorSystems", "Error corrupt cosmos");
				text.Add("errorMusicPlayer", "Error playing music");
				// Species names are plain words. grogB uses the character ß, not the Greek β, so
				// any text compared or searched against it must use the same character.
				text.Add("catto", "Catto");
				text.Add("beeboop", "Beeboop");
				text.Add("vectron", "Vectron");
				text.Add("lintorian", "Lintorian");
				text.Add("grogA", "Grog α");
				text.Add("grogB", "Grog ß");
				text.Add("doggo", "Doggo");
				// Rank prefixes end with a space and role suffixes start with one, so they can be
				// joined directly around a name. For example, "Lt. " + name + " Engineer".
				text.Add("commander", "Cmdr. ");
				text.Add("lieutenantCommander", "Lt. Cmdr. ");
				text.Add("lieutenant", "Lt. ");
				text.Add("crewman", "Crewman ");
				text.Add("ensign", "Ensign ");
				text.Add("passenger", " Passenger");
				text.Add("engineer", " Engineer");
				text.Add("doctor", " Doctor");
				text.Add("waster", " Waster");
				// These prefixes also end with a space, so they go in front of a name in the same
				// way as the ranks.
				text.Add("pirateLord", "Pirate Lord ");
				text.Add("pirate", "Pirate ");
				text.Add("unknown", "Unknown ");
				// These crew labels come with "dismissed", which takes the crew member's name as
				// {0}.
				text.Add("recruit", "Recruit crew member");
				text.Add("dismiss", "Dismiss crew member");
				text.Add("dismissed", "Dismissed {0} from the ship");
				// Event headlines with no location are complete sentences. The others end in " on
				// " or " aboard " and expect an entity name to follow.
				text.Add("eventTamper", "Suspected sabotage attempt at Startron News Network");
				text.Add("eventSpaceCatto", "Cattos make it to space!");
				text.Add("eventSpaceDoggo", "Doggos make it to space!");
				// Event parts are joined in sequence. For example, "Tourism booms on " + "Rocky" +
				// " in the " + "Alpha" + " system" gives "Tourism booms on Rocky in the Alpha
				// system". The spaces at the ends of eventIn and eventSystem make this work.
				text.Add("eventHiveDestroyCatto", "Cattos destroy indigenous population on ");
				text.Add("eventHiveDestroyDoggo", "Doggos destroy indigenous population on ");
				text.Add("eventColonyCatto", "Cattos start off-world colony on ");
				text.Add("eventColonyDoggo", "Doggos start off-world colony on ");
				text.Add("eventGamble", "Gambler wins big at spacejack!");
				text.Add("eventPirate", "Pirate tax-evasion suspected aboard ");
				text.Add("eventCollectible", "Rare artefact discovered on ");
				text.Add("eventTourism", "Tourism booms on ");
				text.Add("eventScience", "Scientific discoveries made on ");
				text.Add("eventPollution", "Pollution concerns over colony on ");
				text.Add("eventGrogReveal", "Mysterious force awakens and begins transmitting in the cosmos");
				text.Add("eventMeteor", "Meteor landing spotted on ");
				text.Add("eventSpaceStationAttack", "Unprovoked attack on ");
				text.Add("eventIn", " in the ");
				text.Add("eventSystem", " system");
				text.Add("gameOver", "Game Over");
				// The two score labels each take a number.
				text.Add("score", "Score: {0}");
				text.Add("highScore", "High score: {0}");
				text.Add("pressSpace", "Press space to play");
				// Card-game labels. betChits and winnings place a number after the cent sign, as
				// the fine messages do.
				text.Add("deal", "Deal");
				text.Add("drawCard", "Draw another card");
				text.Add("bet", "Bet");
				text.Add("otherPlayersDrawing", "Other players are drawing cards");
				text.Add("fold", "Fold");
				text.Add("betChits", "Bet ¢{0}");
				text.Add("placeBet", "Place bet");
				text.Add("otherPlayersBetting", "Other players are betting");
				text.Add("playAgain", "Play again");
				text.Add("noWin", "Nobody won");
				text.Add("youWin", "You won!");
				// leftWin takes the winner's species as {0}. topWin and rightWin name fixed
				// species in the text.
				text.Add("leftWin", "The {0} on your left won!");
				text.Add("topWin", "The Lintorian opposite you won!");
				text.Add("rightWin", "The Beeboop on your right won!");
				text.Add("winnings", "Winnings: ¢{0}");
				// This label ends with a space, so a level number can follow it directly.
				text.Add("level", "Level: ");
				text.Add("mazeBaseBlurb0", "Rescue the green aliens");
				text.Add("mazeBaseBlurb1", "Fight off the red aliens");
				text.Add("mazeBaseBlurb2", "with your space sword");
				text.Add("mazeBaseLoseBlurb0", "Game over");
				text.Add("mazeBaseLoseBlurb1", "You were absorbed by fuzzy red aliens");
				text.Add("mazeBaseWinBlurb", "You won!");
				text.Add("mazeBaseAliensSaved", "Aliens saved: {0}");
				text.Add("mazeBaseWinCookie0", "You saved all the baby aliens!");
				text.Add("mazeBaseWinCookie1", "Please consume 1x cookie.");
				// The seven mock-victory lines are separate keys numbered 0 to 6, not one value
				// split with <br/>. Their spelling and capitals are kept exactly as written.
				text.Add("mazeBaseWinLolBlurb0", "CONGLATURATION !!!");
				text.Add("mazeBaseWinLolBlurb1", "YOU HAVE COMPLETED");
				text.Add("mazeBaseWinLolBlurb2", "A GREAT GAME.");
				text.Add("mazeBaseWinLolBlurb3", "AND PROOVED THE JUSTICE");
				text.Add("mazeBaseWinLolBlurb4", "OF OUR CULTURE.");
				text.Add("mazeBaseWinLolBlurb5", "NOW GO AND REST OUR");
				text.Add("mazeBaseWinLolBlurb6", "HERO !");
				text.Add("back", "Back");
				text.Add("mazeBaseKey", "I need a key to get through here");
				// Three display options for the 3D detail setting.
				text.Add("detail3dNormal", "Normal");
				text.Add("detail3dAliased", "Aliased");
				text.Add("detail3dChunky", "Chunky");
				// The eight compass points are listed clockwise from north, and noDir covers the
				// case with no direction.
				text.Add("north", "North");
				text.Add("northEast", "North east");
				text.Add("east", "East");
				text.Add("southEast", "South east");
				text.Add("south", "South");
				text.Add("southWest", "South west");
				text.Add("west", "West");
				text.Add("northWest", "North west");
				text.Add("noDir", "No direction");
				text.Add("interface", "Interface");
				text.Add("terraformer", "Terraformer");
				text.Add("soilColour", "Soil colour");
				text.Add("noSoil", "Unsuitable atmospheric conditions");
				text.Add("generateTree", "Grow trees");
				text.Add("generateGrass", "Grow grass");
				text.Add("energyFunnel", "Energy funnel");
				text.Add("energyFunnelLowScience", "The science rating here is too low to operate this");
				text.Add("energyFunnelOffline", "Funnel offline");
				text.Add("energyFunnelOnline", "Funnel online");
				// One sentence is split across two keys, "Funnel energy from" and "local star".
				text.Add("energyFunnelFunnel1", "Funnel energy from");
				text.Add("energyFunnelFunnel2", "local star");
				text.Add("energyFunnelCharged", "Funnel charged");
				text.Add("energyFunnelNotCharged", "Funnel not charged");
				text.Add("energyFunnelAimedAt", "Exhaust aimed at:");
				// Cosmos aiming lists four arrows and system aiming only two.
				text.Add("energyFunnelAimCosmos", "Aim funnel exhaust with ↑←↓→");
				text.Add("energyFunnelAimSystem", "Aim funnel exhaust with ↑↓");
				text.Add("energyFunnelZoomIn", "Zoom in");
				text.Add("energyFunnelZoomOut", "Zoom out");
				text.Add("energyFunnelNoEntity", "No entities");
				text.Add("energyFunnelEntityDestroyed", "Entity missing");
				// The asterisk here refers to the footnote in energyFunnelDisclaimer on the next
				// line.
				text.Add("energyFunnelFire", "Purge energy funnel*");
				text.Add("energyFunnelDisclaimer", "*Do not aim at eyes or face");
				text.Add("energyFunnelSelf", "Destroying current entity not recommended");
				// This takes a crew role as {0}, and its second sentence comes after a <br/>.
				text.Add("recruitConversation", "I am a {0} looking to board a starship.<br/>Permission to join your crew.");
				text.Add("patronConversation0", "1010100 1101000 1101001 1110011 0100000 1101001<br/>1110011 0100000 1100001 1101110 0100000 1101001<br/>1101110 1110110 1100001 1110011 1101001 1101111<br/>1101110 0100000 1101111 1100110 0100000 1110000<br/>1110010 1101001 1110110 1100001 1100011 1111001<br/>0100001");
				// Patron conversations are numbered 0 to 25 with no gaps, 26 entries in all. Each
				// uses <br/> to keep lines of similar width, and some use a double <br/> for a
				// blank line.
				text.Add("patronConversation1", "Praise Vectron!<br/><br/>You know, from the scrolls?<br/>I'm sure someone said something about scrolls...<br/>The ancient scrolls of Vectron?<br/>But then nobody I know has actually seen them...<br/>By Vectron's face, I sure hope someone finds the<br/>scrolls one day!");
				text.Add("patronConversation2", "Strange what turns up in the lithrogen seas and<br/>rivers on a planet's surface...");
				text.Add("patronConversation3", "I hear the first footprints on the moon were an<br/>awfully long time ago - I should like to have seen<br/>them in their prime.");
				text.Add("patronConversation4", "You can find some amazing things out there if you<br/>look hard enough ;)");
				text.Add("patronConversation5", "Have you ever gone through a worm hole?");
				text.Add("patronConversation6", "I wonder why there are no green stars...");
				text.Add("patronConversation7", "Watch out for pirates!");
				text.Add("patronConversation8", "Some say the Grog α and Grog ß have been fighting<br/>for millenia now.<br/><br/>Don't get caught up in one of their conflicts!");
				text.Add("patronConversation9", "Do you ever feel like you're being controlled?<br/>Did I say that of my own free will or is there<br/>someone pulling the strings?");
				text.Add("patronConversation10", "Check out them bits of floating space junk for<br/>shiny things you should");
				text.Add("patronConversation11", "Were you lucky enough to catch the conference on<br/>philosotropics?<br/>They were really touching on some ground breaking<br/>stuff.");
				text.Add("patronConversation12", "Do you think if you are small enough, there's no way<br/>to see white light?");
				text.Add("patronConversation13", "Bet you can't beat my high score on Rock Blaster");
				text.Add("patronConversation14", "Do you believe in space bugs?");
				text.Add("patronConversation15", "I just enjoy staring out the window and watching the<br/>cosmos go by");
				text.Add("patronConversation16", "You mean your species has a central set of guiding<br/>principles that you all have to follow for the good<br/>of the cosmos?<br/><br/>Sounds like a good idea to me - maybe we should get<br/>the pirates on board too.");
				text.Add("patronConversation17", "I used to be an explorer like you, but then I took<br/>a hypo-dart to the knee");
				text.Add("patronConversation18", "Do you ever wonder how machines can move and talk?<br/><br/>I see no tiny life forms running the gears and<br/>moving their limbs...<br/>But then I see no such thing in you either; you run<br/>on food and juice.<br/><br/>I guess we must have figured out what robots eat...");
				text.Add("patronConversation19", "Do you think maybe this cosmos is a test to see if<br/>the life within can figure out enough things to<br/>create a new cosmos?<br/><br/>Maybe some day we'll create a new cosmos and life<br/>will do its thing all over again in a better,<br/>custom-made cosmos.<br/><br/>Maybe that's how cosmoses reproduce...");
				text.Add("patronConversation20", "Have you seen the new IG-88?");
				text.Add("patronConversation21", "Don't let on that you don't know how to play<br/>Spacejack - the sharks will see you coming");
				text.Add("patronConversation22", "When you play, play for 21, but no higher...");
				text.Add("patronConversation23", "Lovely weather we're having ☺");
				text.Add("patronConversation24", "Have you ever tried to extract essence of Tytopop?");
				text.Add("patronConversation25", "Don't come too close, I don't want to catch cooties");

				// The Catto and Doggo openings are identical except for the quoted system name at
				// the end. Editing one usually means editing the other.
				text.Add("story0ACatto", "We finally made it to space!<br/><br/>Now that you're finally up in orbit, we need you<br/>to start our space-faring civilisation with an<br/>automated mining operation.<br/><br/>We've supplied you with most of what you'll need for<br/>this but you'll have to collect a few things from<br/>our heliocentric space station first.<br/><br/>Go to 'Space Dock 1' in the 'Cattus' system.");
				text.Add("story0ADoggo", "We finally made it to space!<br/><br/>Now that you're finally up in orbit, we need you<br/>to start our space-faring civilisation with an<br/>automated mining operation.<br/><br/>We've supplied you with most of what you'll need for<br/>this but you'll have to collect a few things from<br/>our heliocentric space station first.<br/><br/>Go to 'Space Dock 1' in the 'Doggus' system.");
				// The list items after each <br/> begin with a space, which indents them under
				// "following:".
				text.Add("story0B", "Right, now you're here, you'll need to pick up the<br/>following:<br/> 4x fluff<br/> 4x crayons (any colour)<br/> 3x ird bars<br/> 1x bundle of stiff fibres<br/> 1x juice<br/><br/>This is important stuff, so don't mess up.");
				text.Add("story1", "Excellent! You'll want to find a suitable place to<br/>build a mine and start our mining colony so have a<br/>hunt for somewhere you can mine something valuable.<br/>(Check the shops for what sells)<br/><br/>Remember to build in a system with sufficient solar<br/>energy unless you're planning to build an explosion<br/>chamber to power this thing.");
				text.Add("story2", "So we've got a mine above something valuable right?<br/><br/>Now, that mine is going to need workers to operate<br/>it & energy to run the mechanism.<br/><br/>Build a dwelling & a sunlight absorber nearby, but<br/>not too close - a road & energy conduit need to<br/>connect the 2 buildings to the mine.<br/><br/>Once you've built the dwelling, you'll need to beam<br/>down some life forms into it from your cargo bay.<br/>To do this, position your ship above the dwelling<br/>then go to the cargo bay, select the life forms<br/>and beam them down.");
				// story2N is a separate message next to story2, for a mine that is not placed over
				// a deposit.
				text.Add("story2N", "That mine's not going to produce very much just<br/>drilling into dirt.<br/><br/>You're going to want to build one over a valuable<br/>deposit.");
				text.Add("story3", "Great! Now the mine will begin pumping out raw<br/>resources into any adjacent yards.<br/><br/>You're going to want to get this processed in a<br/>refinery so build one in range of the yard this<br/>mine is feeding into but not adjacent to it or it'll<br/>clog up the mine's output.<br/><br/>Be careful not to build the refinery too close to<br/>the dwelling or the pollution will harm the<br/>residents.");
				text.Add("story4", "Same deal as before, this refinery needs workers<br/>from a dwelling & energy from a sunlight absorber or<br/>explosion chamber.<br/><br/>Remember, you'll need some yards adjacent to the<br/>refinery for it to feed into; the more yards you<br/>have, the more you can stockpile valuable resources.");
				text.Add("story5", "Excellent! Now we have a permanent off-world colony<br/>and can truly spread out into the stars.<br/><br/>Remember to come back & collect the contents of the<br/>yards from time to time; you'll need the chits if<br/>you're going to expand our operations further.");
				text.Add("spaceStationDamage", "Property damage is strictly frowned upon by<br/>management!<br/><br/>Cease your operations or face a fine!");
				text.Add("pirateClue", "Yarr!<br/>If it be fortune yee be lookin' for, seek out a<br/>space station around dead star or worm hole in<br/>the outer rim.<br/><br/>Once yer onboard, ask for Captain T! ;)");
				// Transmission messages take the ship name as {0}.
				text.Add("pirateTransmission", "Yarr!<br/>This be Cpt. Fiercename of the {0}!<br/>Back ye ship off or prepare to be boarded! >:(");
				text.Add("pilotTransmissionGuttelus", "This is the captain of the {0}.<br/>We've just had a run-in with a Guttelus: a huge worm<br/>-like creature that can swallow a ship whole<br/>Be careful!");
				text.Add("pilotTransmissionDrengelus", "This is the captain of the {0}.<br/>We've picked up the distinctive lifesigns of a<br/>Drengelus somewhere out there but we're having<br/>trouble locating it.");
				text.Add("static", "kzzt<br/>fppbrrst<br/>nnnnnuiop");
				// The fine amount is written into this text, not supplied through a placeholder,
				// so changing it means editing this literal.
				text.Add("primeDirective", "These life forms were here first!<br/><br/>Find a less destructive way to solve your problems.<br/>You have been fined ¢1000 for your actions and your<br/>colony's science rating has been severely reduced<br/>as a result.");
				text.Add("lintorianWelcome", "Welcome to the Lintorian home system!<br/><br/>Please keep off the grass. (Also if you could trade<br/>with us, that would be grand.)");
				text.Add("beeboopWelcomeCatto", "Good time unit Catto, welcome to the Beeboop home<br/>system<br/><br/>Head to Beep bop for uplink...<br/>1100001 1101100 1110011 1101111 0100000 1100100<br/>1101111 1101110 0100111 1110100 0100000 1110010<br/>1100101 1100001 1100100 0100000 1110100 1101000<br/>1101001 1110011");
				text.Add("beeboopWelcomeDoggo", "Good time unit Doggo, welcome to the Beeboop home<br/>system<br/><br/>Head to Beep bop for uplink...<br/>1100001 1101100 1110011 1101111 0100000 1100100<br/>1101111 1101110 0100111 1110100 0100000 1110010<br/>1100101 1100001 1100100 0100000 1110100 1101000<br/>1101001 1110011");
				text.Add("grogWelcome", "kzzt fnnnrb azztln<br/><br/>Go<br/>fppbrrst back<br/>nnnnnuiop");
				// {0} is the only placeholder in this long guide and stands for the fuel item
				// named in it.
				text.Add("petroopUsage", "If you're planning to travel through interstellar<br/>space, your ship must be fueled with petroop.<br/><br/>Petroop can be purchased from petroop stations<br/>orbitting planets and moons or it can be converted<br/>from {0} in engineering.<br/><br/>If you run out of petroop and have no way to refuel<br/>you WILL become stranded so plan your journeys<br/>carefully.<br/><br/>Upgrade your petroop storage or bring extra fuel for<br/>conversion to avoid this problem.");
				text.Add("fineNotPaid", "Don't come back until you've got the rest of what<br/>you owe us");
				text.Add("grogEnergySignature", "Energy signature match: EF370299<br/>'Energy funnel' detected - coordinates plotted");
				text.Add("grogEnergyFunnels", "It looks like the Grog are building energy funnels!<br/><br/>They must either intend to use them on eachother or<br/>point them at whoever gets in their way!<br/><br/>Treat this situation with care!");
				text.Add("grogEnergyFunnels2", "The Grog appear to be trying to charge their energy<br/>funnels from a black hole.<br/><br/>Such a power source would provide enough energy<br/>for unlimited destructive uses if they figure it out.<br/><br/>We must find a way to neutralise this situation or<br/>everyone in the cosmos will be at risk.");
				// Homeworld-destruction messages, one key per destroyed world.
				text.Add("cattusPrimeDestroyed", "You have destroyed our homeworld!<br/>How could you do this to our own kind, you monster");
				text.Add("beeboopsDestroyed", "What did the poor Beeboops do to diserve this?");
				text.Add("lintoriansDestroyed", "What did the Lintorians ever do to you?");
				text.Add("grogADestroyed", "You have eliminted one half of the problem, but was<br/>it the correct half?");
				text.Add("grogBDestroyed", "You have destroyed one of the two Grog homeworlds,<br/>but was it the correct choice?");

				// Database pages form a rectangular array: one row per page, 23 in all, each with
				// exactly 14 strings. C# rejects rows of unequal length, so shorter pages are
				// padded with empty strings. The contents page numbers pages from 1, so page n is
				// row n-1; "12 - System types" is row index 11. Glyphs after the text on each
				// line, such as ¥ for mines and ▒ for yards, match symbols named on the Industry
				// and Power pages.
				database = new string[,] {
					{ "            ▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄","            ▌Welcome to the Startron database▐","            ▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀","         We hope you find what you're looking for","Contents:                   ▲"," 2 - Elements               10 - Production chains"," 3 - Compounds              12 - System types"," 4 - Industry               13 - Dangers"," 5 - Infrastructure         14 - Addons"," 6 - Power                  15 - Crew functions"," 7 - Power requirements     16 - Guide"," 8 - Life                   18 - Superstructures"," 9 - Automation","        Use ← and → to navigate through the pages" },
					{ "Elements", "", "Li [  |12] - Lithrogen      Ss [ 6| 8] - Susnic", "Ca [11|12] - Calgygen       Le [ 1|10] - Letin", "Po [ 8| 4] - Potanium       Ox [  |16] - Oxorine", "Ra [ 2|12] - Ranium         Pl [  |13] - Plasnon", "Ch [ 9| 4] - Chronc         Pu [  | 0] - Pollution", "Co [ 3|13] - Cobron", "Ir [ 4|13] - Ird", "Np [ 5| 8] - Nipper", "Sb [ 7| 7] - Subalt", "Go [10| 3] - Gomium", "Ni [16|15] - Nitygen", "Si [ 5|15] - Silitz            Symbol [Hardness|Abundance]" },
					{ "Compounds", "", "Si²Ir [ 2|  ] - Silird", "CaCo² [ 5|  ] - Calron", "", "", "", "", "", "", "", "", "", "                               Symbol [Hardness|Abundance]" },
					{ "Industry", "", "Raw minerals can be extracted with mines                 ¥", "Raw liquids and gases can be extracted with extractors   ±", "", "Raw resources can be processed in refineries             A", "Processed resources can be turned into products in", " factories                                               ∩", "", "Resources and products will be deposited in yards for use", " by other industry or stockpiled until collection        ▒", "", "Collecting a resource from a yard will collect all", " resources of that type from adjoining yards             ▲" },
					{ "Infrastructure", "", "All facilities require power to operate", " ≡     ¥ ± A ∩ ♦ ∩ ß 8 ◘ ì     Ω", " └─────┴─┴─┴─┴─┴─┴─┴─┴─┴─┴─────┘", "", "Certain structures need to be connected to occupied", "dwellings with road to operate", " ⌂     ¥ ± A ∩ ∩ ß 8", " ╚═════╩═╩═╩═╩═╩═╩═╝", "", "", "Walls, dwellings, gardens and yards do not require", " connections to any supplies" },
					{ "Power", "", "Power is produced by sunlight absorbers and explosion", " chambers                                                Z", "Power is transmitted along conduits                      │", "", "Sunlight absorbers require sunlight and must not be", " adjacent to trees or pollution                          ≡", "", "Explosion chambers require adjacent lithrogen for cooling", " (either directly from source, or via yards)             Ω", "", "", "" },
					{ "Power requirements", "", "The following structures require power from a conduit", " • Mine                                                  ¥", " • Extractor                                             ±", " • Refinery                                              A", " • Factory                                               ∩", " • Incinerator                                           ◘", " • Resonating crystal                                    ♦", " • Biosphere                                             ∩", " • Hotel                                                 ß", " • Picker                                                ì", " • Lab*                                                  8", "* Labs also require a supply of subalt bars to function" },
					{ "Life", "", "The cosmos is full of life so have fun with that ☺", "The following structures require access to an occupied", " dwelling via a road", " • Mine                                                  ¥", " • Extractor                                             ±", " • Refinery                                              A", " • Factory                                               ∩", " • Biosphere                                             ∩", " • Hotel                                                 ß", " • Lab*                                                  8", "* Labs also require a supply of subalt bars to function", "" },
					{ "Automation", "", "Resources will be deposited into any yard adjacent to an", " industry                                                ▒", "", "Resources will be collected for use by an industry from", " yards at a distance of up to 2 tiles away               ▒", "", "Resources can be cherry-picked from yards with pickers", "Resources in range of the picker will be placed into a", " yard directly adjacent to the picker                    ì", "", "", "" },
					{ "Production chains                                    [1/2]", "", "    Ox → ± → Oxorine canister", "    Pl → ± → Planson canister", "    Li → ± → Lithrogen canister → ∩ → Juice", "    Ni → ± → Nitygen canister --→ ∩ → Fuel", "¥ → Ca → A → Condensed calcygen → ∩ → Fluff", "¥ → Po → A → Potanium lattice --→ ∩ → Hard plating", "¥ → Ra → A → Powdered ranium ---→ ∩ → Enriched ranium", "¥ → Ch → A → Chronc bar --------→ ∩ → Support", "¥ → Co → A → Refined cobron ----→ ∩ → Crayons", "¥ → Ir → A → Ird bar -----------→ ∩ → Plating", "¥ → Np → A → Nipper bar --------→ ∩ → Conductor", "¥ → Sb → A → Subalt bar --------→ ∩ → Sunlight cup" },
					{ "Production chains                                    [2/2]", "", "¥ → Go → A → Gomium bar --------→ ∩ → Valuables", "¥ → Si → A → Silitz pellets ----→ ∩ → Glass", "¥ → Ss → A → Refined susnic ----→ ∩ → Poison", "¥ → Le → A → Letin bar ---------→ ∩ → Soft plating", "Si Ir -→ A → Silird ------------→ ∩ → Stiff fibres", "Ca Co -→ A → Calron ------------→ ∩ → Hard plating", "", "", "", "", "", "" },
					{ "Systems types", "", "☼ - Red giant                       Φ - Pulsar", "    Blue giant                          Magnetar", "    Red main sequence                   Neutron star", "    Blue main sequence", "    Yellow main sequence            • - Black hole", "    White dwarf                         Black dwarf", "    Red dwarf", "    Brown dwarf                     Θ - Worm hole", "", "∞ - Binary system", "", "§ - Nebula" },
					{ "Dangers", "", "Watch out for pirates! - They might steal your crayons!", "", "On a serious note, there is the chance that a planet or", "moon turns out to be inhabited by Tytopops which will eat", "through various types of infrastructure. The only solution", "to this problem is to simply wall off your facilities from", "their hives if encountered.", "", "Destroying the home of an alien life form, however", "different from us, is strongly condemned by all governing", "bodies.", "" },
					{ "Addons", "", "Exterior manipulator - Allows for collection of flotsam", " and jetsam", "Integrity field emitter - Allows for traversal through", " worm holes", "Pink thruster trails - Emit beautiful pink trails", "Mint thruster trails - Emit minty fresh trails", "Cyan thruster trails - Emit vibrant cyan trails", "Zoom drive - Allows faster traversal between systems", "Radiation compensator - Enhances communication signals", "Fuel pump - Doubles the rate of fuel-petroop conversion", "Zipp engine - Allows faster traversal between entities", "" },
					{ "Crew functions", "", "Different crew roles can perform various tasks:", " • Commanders can pilot ships around the cosmos, within", "    systems and on entities", " • Lieutenant Commanders can pilot ships within systems,", "    on entities and they can perform all bridge", "    operations", " • Lieutenants can only pilot ships on entities and", "    perform limited bridge operations", " • Crewmen and Ensigns can only perform basic bridge", "    operations", " • Engineers can facilitate construction and upgrade", "    operations inside and outside ships" },
					{ "Guide                                                [1/2]", "", "Your space faring civilisation should have provided you", "with enough materials and funds to start up a basic", "mining colony. You'll want to build this on a mineral you", "can sell to a nearby space station.", "", "If you run out of chits you may need to use the mining", "laser on your ship to harvest minerals that you can sell", "for more funds.", "", "Your mining colony will allow you to more easily extract", "a useful mineral that can be sold for a high price.", "" },
					{ "Guide                                                [2/2]", "", "Once you have enough chits you should upgrade your colony", "with more infrastructure to support a refinery.", "This will allow you to sell a processed material for more", "chits than the raw resource.", "", "From this point you're free to expand or construct more", "colonies in different places with different purposes or", "embark on assignments from your homeworld.", "", "", "", "" },
					{ "Superstructures                                      [1/6]", "███████Classified under CAT05 power restriction act███████", "", "████████ ███████████ █ ████████ ██████ ██ ███████", "", "███████████ █ █████ █ ████████ █████████", "", "████ ███████ █ ██████ █ █████ █████ ██ ███ ██████", "", "█████ ██████ █ ████████ ███████ █ ████████ ███████", "               ██████████ ██████", "", "██████ ██████ █ █████ ██████████ ███ █████ ████████", "                █████████" },
					{ "Superstructures                                      [2/6]", "██████████ █████ █████ █████ ███████████ ███", "", "█ █████ ██ ████ █████ █ █████ ██ ████ ████", " ███ █████████ ███████ ██ █████ ██ █████ ████", " ████████ ████████ ███████ ██ █████ ██ █████ ████", " ██████ ██ ████ ████ ██████ █████", "", "█████", "█████", "█████", "█████", "█████", "" },
					{ "Superstructures                                      [3/6]", "██████████ █████ █████ █████ ███████████ ███", "", "█ ██████████ ███████ █ ████ ██ █████ ████ █ ███████ ██████", " ███████ ████ ██████ █████", "", "█████", "█████", "█████", "█████", "█████", "", "█████ ███████ ██████ ██ █████████████ ██████", "" },
					{ "Superstructures                                      [4/6]", "██████████ █████ █████ █████ ███████████ ███", "", "█ █████ ███████████ █ ████", " █ █████████ ██ ███████", "", "███", "███", "███", "", "", "", "", "" },
					{ "Superstructures                                      [5/6]", "██████████ █████ █████ █████ ███████████ ███", "", "█ ████████ █████████ ██ ████ ████ █████████ ████ ███████", " █ ██████████ ██ █████ ████ ██████ ████ █████████ ██████", " ████ █████", "", "█████", "█████", "█████", "█████", "█████", "", "" },
					{ "Superstructures                                      [6/6]", "██████████ █████ █████ █████ ███████████ ███", "", "██████ ██ ████████ █████████ ███████████ ██████ ██ ███████", " ███████████ █████████ ███████       ██", "", "█████", "█████", "█████", "█████", "█████", "", "███████████ ███ ████████ ████████ ███████ ████████ ████", " █████ ████ ██████ ██ ███████ ██████" }
				};

				// The second paged array has 7 rows, again 14 strings each. Rows 2 to 6 sketch
				// structure layouts with the same glyphs the main database defines. For example,
				// the energy funnel grid puts Ω, an explosion chamber, inside a ring of ┼ conduit
				// inside a 5 by 5 border of ≡ sunlight absorbers, as its text line describes.
				pirateDatabase = new string[,] {
					{ "            ▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄", "    ▀       ▌Welcome to the Startr yarrrrr","            ▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀       ▀▀","We took▀over their database ;D","", "", "Find w  hat ye be lookin for", "              or ask for Cpt. T","                                                        l","","             ddddddddd","                            - Yours,▄the pirates _","     aa","        Use ← and → to go lefty or righty   ▀.." },
					{ "Superstructure descriptions","Classified under CAT05 power restriction act","","Particle accelerator - reliable source of ███████","","Terraformer - █████ a planet's ecosystem","","Ship factory - create a small fleet in the system","","Verse portal - Unproven concept - possible ███████","               tunnelling device","","Energy funnel - █████ absorbtion and █████ ████████","                expulsion" },
					{ "███ticle accelerator                              PA404218","Classified under CAT05 power restriction act","", "5 walls on west side, 5 walls on east side", " gas extractor flanked by walls on north side", " resonant injector flanked by walls on south side", " centre4 of ring must remain empty","","██±██","█   █","█   █","█   █","██♦██","" },
					{ "Terraformer                                       TF231760","Classified under CAT05 power restriction act","", "4 bios████es outside a ring of yards with a central garden", " corners must remain empty", "","  ∩  "," ▒▒▒ ","∩▒╪▒∩"," ▒▒▒                       ███","  ∩  ","","NOTE: Limited effect on non-planetary bodies","" },
					{ "Ship factory                                      SF116240","Classified under CAT05 power restriction act","", "4 walls surrounding a yard", " 4 factories in corners", "","∩█∩","█▒█","∩█∩","","","","","" },
					{ "Verse port█l                                      VP299046","Classified under CAT05 power restriction act","", "4 resonant injectors on each side connected with conduit", " 1 laboratory in south east corner with remaining centre", " left empty","","┌─♦─┐","│   │","♦   ♦","│  8┤","└─♦┴┘","" ,""},
					{ "Energy funnel                                     EF3702█9","Classified under CAT05 power restriction act","", "Square of sunlight absorbers surrounding square of conduit", " surrounding explosion chamber       ██","","≡≡≡≡≡","≡┼┼┼≡","≡┼Ω┼≡","≡┼┼┼≡","≡≡≡≡≡","", "CORE███ION: One resonant injector must███ inserted into"," north east cor█er of conduit square" }
				};
			} catch (ArgumentException) {
				// Only ArgumentException is caught. Entries added before the failing Add remain;
				// every later Add and both array assignments are skipped. For example, a second
				// tile.Add(94, ...) would leave tileInfo, tileStatus, centre, text and both
				// databases without their entries, and the constructor would still finish after
				// passing this message to ProgramUtil.SetWarning.
				ProgramUtil.SetWarning("Duplicate key in default language file");
			} // try
		} // constructor
	} // class
} // namespace
