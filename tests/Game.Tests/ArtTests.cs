using System;
using System.IO;
using System.Linq;
using Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Image and scene loading from res/ and drawing what was loaded. Resources are read relative
    /// to the working directory, so each test sets it and puts it back.
    /// </summary>
    public class ArtTests : IDisposable
    {
        private readonly string workingDirectory = Directory.GetCurrentDirectory();
        private readonly short screenWidth = ProgramState.screenWidth;
        private readonly short screenHeight = ProgramState.screenHeight;

        public void Dispose()
        {
            Directory.SetCurrentDirectory(workingDirectory);
            ProgramState.screenWidth = screenWidth;
            ProgramState.screenHeight = screenHeight;
            Graphics2D.screenBuffer = null;
        }

        [Fact]
        public void LoadedImageDrawsRowZeroOverRowOneInEachCell()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "res"));
            // Two pixel rows in the dev editor's layout: x runs along a line, a blank cell is
            // transparent.
            File.WriteAllText(Path.Combine(folder, "res", "pair.csv"), "1,2,\n3, ,\n");
            Directory.SetCurrentDirectory(folder);
            ProgramState.screenWidth = 4;
            ProgramState.screenHeight = 2;
            Graphics2D.ClearScreenBuffer();

            short[,] image = ReadUtil.LoadImage("pair");
            ImageDrawUtil.DrawImage(image, 0, 0);

            Assert.Equal(2, image.GetLength(0));
            Assert.Equal(16, image[1, 1]);
            Assert.Equal('▀', Graphics2D.screenBuffer[0, 0].Character);
            Assert.Equal(1, Graphics2D.screenBuffer[0, 0].FrontColour);
            Assert.Equal(3, Graphics2D.screenBuffer[0, 0].BackColour);
            Assert.Equal(2, Graphics2D.screenBuffer[1, 0].FrontColour);
            Assert.Equal(Graphics2D.Transparent, Graphics2D.screenBuffer[1, 0].BackColour);
            Directory.SetCurrentDirectory(workingDirectory);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MissingSceneShowsTheErrorText()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());

            Assert.Equal(new[] { "Error loading scene: [scene/none]" }, ReadUtil.LoadScene("scene/none"));
        }

        /// <summary>
        /// Loads res/ as the game does when it starts in the repository root, the folder holding
        /// it. Load adds the building images under fixed keys, which a second Load would repeat,
        /// so they are cleared first.
        /// </summary>
        private static void LoadShippedResources()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "res")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            Directory.SetCurrentDirectory(root);
            Constant.BUILDING_IMAGES.Clear();
            Resource.Load();
        }

        [Fact]
        public void ResourcesLoadFromTheShippedFolder()
        {
            string error = ProgramState.language.GetText("errorLoadingScene", "").TrimEnd('[', ']');
            try
            {
                // A missing image file throws here.
                LoadShippedResources();

                Assert.Equal(32, Resource.textures[47].bitmap.GetLength(1));
                foreach (var field in typeof(Resource).GetFields().Where(field => field.FieldType == typeof(string[])))
                {
                    Assert.DoesNotContain((string[])field.GetValue(null), line => line.StartsWith(error));
                }
            }
            finally
            {
                Constant.BUILDING_IMAGES.Clear();
            }
        }

        [Fact]
        public void ItemViewerSteppedToTheLastByteIdDrawsIt()
        {
            var input = new Input();
            var menu = new MenuProcessor(input, new Beeper());
            ProgramState.itemMode = true;
            ProgramState.debugItem = 254;
            ProgramState.screenWidth = 120;
            ProgramState.screenHeight = 60;
            Graphics2D.ClearScreenBuffer();
            GameState.menuSystem = new System("Menu Land", SystemType.Standard, 0, 0, 0);
            GameState.menuPlanet = new Entity("Menu Prime", EntityType.Planet, EntitySubtype.None, 50, 135);
            GameState.planetCloudMap ??= new bool[320, 80];
            try
            {
                LoadShippedResources();
                input.Press(new ConsoleKeyInfo('\0', ConsoleKey.RightArrow, false, false, false));
                input.Reset();
                menu.Process();

                Assert.Equal(255, ProgramState.debugItem);
                new MenuRenderer().Draw();
            }
            finally
            {
                Constant.BUILDING_IMAGES.Clear();
                ProgramState.itemMode = false;
            }
        }
    }
}
