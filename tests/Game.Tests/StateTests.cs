using Xunit;

namespace Game.Tests
{
    public class StateTests
    {
        [Fact]
        public void ObfuscatedSaveLineDeobfuscatesToTheSameLine()
        {
            // The space in the name is not in the substitution table and has to pass through.
            string line = new System("Space Dock 1", 3, 2, 10, -4) { entities = new Entity[0] }.Serialise().TrimEnd('\n');

            string obfuscated = ObfuscationUtil.Obfuscate(line);

            // Checking that the encoded text differs rules out a pass-through, which would make
            // the round trip succeed without testing anything.
            Assert.NotEqual(line, obfuscated);
            Assert.Equal(line, ObfuscationUtil.Deobfuscate(obfuscated));
        }

        [Fact]
        public void SerialisedMapDeserialisesToTheSameMap()
        {
            // Not square, and opening with a non-zero tile, so row order and the leading empty
            // run both count.
            var map = new byte[4, 3];
            map[0, 0] = 98;
            map[1, 0] = 98;
            map[3, 1] = 101;
            map[0, 2] = 255;

            // The same width 4 and height 3 are given to both calls, so the layout that is written
            // is the layout that is read back.
            string serialised = ProgramUtil.SerialiseMap(map, 4, 3);

            Assert.Equal(map, ProgramUtil.DeserialiseMap(serialised, 4, 3));
        }

        [Fact]
        public void SwitchingToAnUnknownLanguageFallsBackToEnGb()
        {
            Language language = ProgramState.language;
            string languageName = ProgramState.languageName;
            byte languageSelector = ProgramState.languageSelector;
            try
            {
                // Both fields are nulled so the asserts can pass only if SwitchLanguage sets them
                // itself.
                ProgramState.language = null;
                ProgramState.languageName = null;

                InitialisationUtil.SwitchLanguage("xx-unknown");

                Assert.Equal("en-gb", ProgramState.languageName);
                Assert.Same(ProgramState.defaultLanguage, ProgramState.language);
                Assert.Equal("en-gb", ProgramState.availableLanguages[ProgramState.languageSelector]);
            }
            finally
            {
                ProgramState.language = language;
                ProgramState.languageName = languageName;
                ProgramState.languageSelector = languageSelector;
            }
        }
    }
}
