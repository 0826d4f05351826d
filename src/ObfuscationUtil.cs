namespace Game
{
    class ObfuscationUtil
    {
        /// <summary>
        /// Shared by both substitution passes; the static constructor fills it before any method
        /// can read it.
        /// </summary>
        private static BidirectionalDictionary<string> obfuscator;

        /// <summary>
        /// Each key and each value is a one-character string. The reverse pass can only recover a
        /// character if no value repeats, so a new pair needs a character not already used on
        /// either side.
        /// </summary>
        static ObfuscationUtil()
        {
            // Fixed substitution of characters
            obfuscator = new BidirectionalDictionary<string>
            {
                {"A", "m"},
                {"B", "!"},
                {"C", "G"},
                {"D", "M"},
                {"E", "O"},
                {"F", "y"},
                {"G", "*"},
                {"H", "T"},
                {"I", "R"},
                {"J", "s"},
                {"K", "{"},
                {"L", "r"},
                {"M", "V"},
                {"N", "z"},
                {"O", "X"},
                {"P", "#"},
                {"Q", "£"},
                {"R", "0"},
                {"S", "P"},
                {"T", ","},
                {"U", "a"},
                {"V", "g"},
                {"W", "|"},
                {"X", "7"},
                {"Y", "'"},
                {"Z", "["},
                {"a", "Z"},
                {"b", "d"},
                {"c", "i"},
                {"d", "k"},
                {"e", ";"},
                {"f", ")"},
                {"g", "J"},
                {"h", "8"},
                {"i", ">"},
                {"j", "D"},
                {"k", "("},
                {"l", "t"},
                {"m", "<"},
                {"n", "v"},
                {"o", "L"},
                {"p", "2"},
                {"q", "Y"},
                {"r", "q"},
                {"s", "n"},
                {"t", "}"},
                {"u", "1"},
                {"v", "F"},
                {"w", "3"},
                {"x", "+"},
                {"y", "o"},
                {"z", "e"},
                {"0", "S"},
                {"1", "Q"},
                {"2", "U"},
                {"3", "l"},
                {"4", "W"},
                {"5", "C"},
                {"6", "_"},
                {"7", "5"},
                {"8", "I"},
                {"9", "]"},
                {"!", "="},
                {"£", "p"},
                {"$", "f"},
                {"%", "K"},
                {"^", "-"},
                {"&", "@"},
                {"*", "&"},
                {"(", "`"},
                {")", "c"},
                {"-", "%"},
                {"_", "x"},
                {"=", "^"},
                {"+", "u"},
                {"[", "B"},
                {"]", "N"},
                {"{", "6"},
                {"}", ":"},
                {";", "A"},
                {":", "~"},
                {"'", "H"},
                {"@", "j"},
                {"#", "w"},
                {"~", "b"},
                {",", "."},
                {".", "4"},
                {"<", "$"},
                {">", "E"},
                {"|", "9"},
                {"`", "h"}
            };
        }

        /// <summary>
        /// Builds the result in a StringBuilder, so a long save line takes time in proportion to its
        /// length; an empty input returns an empty string.
        /// </summary>
        public static string Obfuscate(string toObfuscate)
        {
            // Use a set of representative substitution codes to transform obfuscatable characters, build up a string with those results and return the obfuscated result
            var obfuscated = new global::System.Text.StringBuilder();

            // The map is keyed by strings, so each char is turned into a one-character string
            // before lookup.
            foreach (char c in toObfuscate)
            {
                // GetB looks up the right-hand partner of the left-hand key.
                obfuscated.Append(obfuscator.GetB("" + c));
            }

            // Every value in the map is one character, so each input character adds exactly one
            // output character.
            return obfuscated.ToString();
        }

        public static string Deobfuscate(string toDeobfuscate)
        {
            // Use a set of representative substitution codes to transform obfuscated characters back, build up a string with those results and return the deobfuscated result
            var deobfuscated = new global::System.Text.StringBuilder();

            foreach (char c in toDeobfuscate)
            {
                // GetA is the reverse lookup of GetB, so each character is turned back into the
                // key it came from.
                deobfuscated.Append(obfuscator.GetA("" + c));
            }

            return deobfuscated.ToString();
        }

        /// <summary>
        /// The order matters because later codes are built from earlier ones. For example,
        /// "0,0,0,0;" first becomes "☺;", then "☻". Four "☻" become "♥", and four "♥" become "♦".
        /// The final "☼" pattern can only match after "`1", "♦", "♥" and "☻" have all been
        /// produced.
        /// </summary>
        public static string Collapse(string originalString)
        {
            // Collapse common sequences and id strings into shorthand codes
            return originalString
                .Replace("0,0,0,0", "☺")
                .Replace("☺;", "☻")
                .Replace("☻☻☻☻", "♥")
                .Replace("♥♥♥♥", "♦")
                .Replace(",0,0", "◙")
                .Replace("system:", "♣")
                .Replace("entity:", "♠")
                .Replace("entityMap:", "`0")
                .Replace("entityInventory:", "`1")
                .Replace("98,1", "`2")
                .Replace("99,1", "`3")
                .Replace("102,1", "`4")
                .Replace("Scrap", "`5")
                .Replace("Junk", "`6")
                .Replace("Rock", "`7")
                .Replace("Debris", "`8")
                .Replace("Materials", "`9")
                .Replace("`1♦♥♥♥☻☻", "☼");
        }

        /// <summary>
        /// Codes are replaced in the exact reverse of the order Collapse used, so nested codes
        /// unfold from the outside in. For example, "☻" becomes "☺;", and then "☺" becomes
        /// "0,0,0,0", giving back "0,0,0,0;". Expanding "☺" before "☻" would leave a stray "☺" in
        /// the output.
        /// </summary>
        public static string Expand(string shorthandString)
        {
            // Expand shorthand codes back into the original id strings
            return shorthandString
                .Replace("☼", "`1♦♥♥♥☻☻")
                .Replace("`9", "Materials")
                .Replace("`8", "Debris")   
                .Replace("`7", "Rock")     
                .Replace("`6", "Junk")     
                .Replace("`5", "Scrap")    
                .Replace("`4", "102,1")    
                .Replace("`3", "99,1") 
                .Replace("`2", "98,1")
                .Replace("`1", "entityInventory:")
                .Replace("`0", "entityMap:")
                .Replace("♠", "entity:")
                .Replace("♣", "system:")
                .Replace("◙", ",0,0")
                .Replace("♦", "♥♥♥♥")
                .Replace("♥", "☻☻☻☻")
                .Replace("☻", "☺;")
                .Replace("☺", "0,0,0,0");
        }
    }
}
