/*
 * Builds display names for crew, vessels, stations, planets, materials and unknown entities. Each
 * method either joins localised text pieces fetched from the current language through
 * ProgramState.language.GetText, or joins fragments picked at random from Constant's name arrays.
 * A single static Random, created once by the static constructor, supplies every random choice, so
 * nothing here needs setting up before use.
 */
using System;

namespace Game
{
    internal class LanguageUtil
    {
        // Variables
        private static readonly Random random;

        // Constructor method
        static LanguageUtil()
        {
            // Every generator in the class shares this one instance, which is created once when
            // the class is first used.
            random = new Random();
        }

        /// <summary>
        /// Builds the name from up to two localised pieces joined with no separator added here, one
        /// for the position and one for the species; values not listed in a switch add nothing, so
        /// an unknown species and position give an empty string.
        /// </summary>
        public static String GetCrewName(byte species, byte position)
        {
            var language = ProgramState.language;
            var crewName = "";

            // Positions 1 to 5 and 10 to 12 are placed before the species word.
            switch (position)
            {
                case 1:
                    crewName += language.GetText("commander");
                    break;
                case 2:
                    crewName += language.GetText("lieutenantCommander");
                    break;
                case 3:
                    crewName += language.GetText("lieutenant");
                    break;
                case 4:
                    crewName += language.GetText("crewman");
                    break;
                case 5:
                    crewName += language.GetText("ensign");
                    break;
                case 10:
                    crewName += language.GetText("pirateLord");
                    break;
                case 11:
                    crewName += language.GetText("pirate");
                    break;
                case 12:
                    crewName += language.GetText("unknown");
                    break;
                default: break;
            }
        
            // Species 1 to 7 each map to one text key; for example species 1 with position 1 gives
            // the commander text followed by the catto text.
            switch (species)
            {
                case 1:
                    crewName += language.GetText("catto");
                    break;
                case 2:
                    crewName += language.GetText("beeboop");
                    break;
                case 3:
                    crewName += language.GetText("vectron");
                    break;
                case 4:
                    crewName += language.GetText("lintorian");
                    break;
                case 5:
                    crewName += language.GetText("grogA");
                    break;
                case 6:
                    crewName += language.GetText("grogB");
                    break;
                case 7:
                    crewName += language.GetText("doggo");
                    break;
                default: break;
            }

            // Positions 6 to 9 are placed after the species word, so species 1 with position 7
            // gives the catto text followed by the engineer text.
            switch (position)
            {
                case 6:
                    crewName += language.GetText("passenger");
                    break;
                case 7:
                    crewName += language.GetText("engineer");
                    break;
                case 8:
                    crewName += language.GetText("doctor");
                    break;
                case 9:
                    crewName += language.GetText("waster");
                    break;
                default: break;
            }

            return crewName;
        }

        /// <summary>
        /// Joins a random title, a random prefix and suffix fragments, each drawn with a uniform
        /// index into its Constant array.
        /// </summary>
        public static String GenerateVesselName()
        {
            var vesselName = Constant.VESSEL_TITLES[random.Next(Constant.VESSEL_TITLES.Length)];
            vesselName += Constant.VESSEL_NAME_PREFIXES[random.Next(Constant.VESSEL_NAME_PREFIXES.Length)];

            var suffixCount = random.Next(1, 2);
            for (var i = 0; i < suffixCount; i++)
            {
                vesselName += Constant.VESSEL_NAME_SUFFIXES[random.Next(Constant.VESSEL_NAME_SUFFIXES.Length)];
            }

            return vesselName;
        }

        /// <summary>
        /// Appends one of six localised kinds to the system's name with a single space;
        /// random.Next(6) returns 0 to 5, and 5 falls to the default branch.
        /// </summary>
        public static String GenerateStationName(System system)
        {
            var language = ProgramState.language;
            String stationName;

            switch (random.Next(6))
            {
                case 0: stationName = system.name + " " + language.GetText("nameStation"); break;
                case 1: stationName = system.name + " " + language.GetText("namePlatform"); break;
                case 2: stationName = system.name + " " + language.GetText("nameOutpost"); break;
                case 3: stationName = system.name + " " + language.GetText("nameBase"); break;
                case 4: stationName = system.name + " " + language.GetText("nameArray"); break;
                default: stationName = system.name + " " + language.GetText("nameConstruct"); break;
            }

            return stationName;
        }

        /// <summary>
        /// Joins a random prefix and suffix fragments from Constant's planet name arrays.
        /// </summary>
        public static String GeneratePlanetName()
        {
            var planetName = Constant.PLANET_NAME_PREFIXES[random.Next(Constant.PLANET_NAME_PREFIXES.Length)];

            var suffixCount = random.Next(1, 2);
            for (var i = 0; i < suffixCount; i++)
            {
                planetName += Constant.PLANET_NAME_SUFFIXES[random.Next(Constant.PLANET_NAME_SUFFIXES.Length)];
            }

            return planetName;
        }

        public static String GenerateMaterialName()
        {
            // random.Next(4) returns 0 to 3, so the index is 1 to 4 and selects one of the keys
            // materialName1 to materialName4.
            var materialNameIndex = 1 + random.Next(4);
            return ProgramState.language.GetText("materialName" + materialNameIndex);
        }

        public static String GenerateUnknownName()
        {
            // random.Next(26) + 65 covers the ASCII codes of 'A' to 'Z', so a roll of 2 appends "
            // C" to the unknown entity text.
            return ProgramState.language.GetText("unknownEntity") + " " + ((char)(random.Next(26) + 65));
        }
    }
}
