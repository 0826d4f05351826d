/*
 * Drives the top-level processors with simulated key presses, then checks the static ProgramState
 * and GameState, the beeper's last tone and the files written. The constructor resets settings and
 * statics and moves into a fresh directory. Dispose restores the directory and the statics that
 * tests change, so each test starts from the title menu and an empty cosmos. Tests that replace
 * other statics, such as screen height, the intro resources or the error stream, put them back in
 * their own finally blocks.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The keys that work across the game, the menu and its screens, the splash and intro, and
    /// what the captain's log keeps. Saves go to "saves" under the working directory, so each test
    /// runs in a temporary one.
    /// </summary>
    public class GlobalTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the directory
        /// before the switch and Dispose can return to it.
        /// </summary>
        private readonly string workingDirectory = Directory.GetCurrentDirectory();
        private readonly string temporaryDirectory = Directory.CreateTempSubdirectory().FullName;
        private readonly Input input = new Input();
        /// <summary>
        /// Switched on, because several tests read its tone.
        /// </summary>
        private readonly Beeper beeper = new Beeper { on = true };

        public GlobalTests()
        {
            Directory.SetCurrentDirectory(temporaryDirectory);
            InitialisationUtil.ResetSettings();
            ProgramState.obfuscatePlayerData = false;
            ProgramState.autosaveInterval = Constant.AUTOSAVE_SHORT;
            ProgramState.keyLock = false;
            ProgramState.transitionStage = 0;
            ProgramState.message = ProgramState.warning = null;
            // Keeps the cosmos simulation from running during these ticks.
            GameState.cosmosTick = 1000;
            // ??= keeps a cloud map from an earlier test and creates one only when none exists.
            GameState.planetCloudMap ??= new bool[320, 80];
            // A new task that has not been started; the autosave test checks that it is still in
            // the Created state.
            WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
        }

        public void Dispose()
        {
            // Returns to the original directory before the temporary one and its saves are
            // deleted.
            Directory.SetCurrentDirectory(workingDirectory);
            Directory.Delete(temporaryDirectory, true);
            // The resets that follow cover every static the tests change, so the next test, run
            // serially, starts from the menu defaults.
            InitialisationUtil.ResetSettings();
            ProgramState.mode = GameMode.Splash;
            ProgramState.menuMode = Constant.MENU_TITLE;
            ProgramState.devMode = ProgramState.itemMode = false;
            ProgramState.showDebug = false;
            ProgramState.showUi = true;
            ProgramState.typing = false;
            ProgramState.typedString = "";
            ProgramState.keyLock = false;
            GameState.systems = new System[0];
            GameState.systemCount = 0;
            GameState.transmissions = new global::System.Collections.Generic.List<Transmission>();
            GameState.captainsLogOpen = false;
            GameState.captainsLogLine = 0;
            GameState.detail3dLevel = 0;
            GameState.destructionCountdown = 0;
            GameState.cosmosTick = 0;
            GameState.highlightedCosmos = 0;
        }

        /// <summary>
        /// Hands one key press to the next tick, as the reading thread and Processor do.
        /// </summary>
        private void Press(ConsoleKey key, char character = '\0')
        {
            input.Press(new ConsoleKeyInfo(character, key, false, false, false));
            // In the burst test, three presses queued and a Reset before each of four Process
            // calls give exactly three steps.
            input.Reset();
        }

        private static void MakeCosmos()
        {
            // One system with no entities is enough for the game processor to run and to save.
            GameState.systems = new[] { new System("Home", 0, 0, 0, 0) { entities = new Entity[0] } };
            GameState.systemCount = 1;
            GameState.inSystem = 0;
            GameState.location = Location.Cosmos;
            GameState.perspective = Perspective.Overview;
            // GetCosmosPath looks up the saved file under this name.
            GameState.cosmosName = "Home Spiral";
        }

        [Fact]
        public void FunctionKeysShowDebugHideTheInterfaceAndStepTheDetail()
        {
            MakeCosmos();
            var game = new GameProcessor(input, beeper);

            Press(ConsoleKey.F1);
            game.Process();
            Press(ConsoleKey.F3);
            game.Process();
            Press(ConsoleKey.F4);
            game.Process();

            // F1 turns debug on, F3 hides the interface and F4 moves the detail level from 0 to 1.
            Assert.Equal((true, false, (byte)1), (ProgramState.showDebug, ProgramState.showUi, GameState.detail3dLevel));
            Press(ConsoleKey.F4);
            game.Process();
            Press(ConsoleKey.F4);
            game.Process();
            // Two more F4 presses go 1 → 2 → 0, so the detail level cycles through three values.
            Assert.Equal(0, GameState.detail3dLevel);
        }

        [Fact]
        public void EscapeSavesTheCosmosAndTheMenuFollowsOnceSaved()
        {
            // ProcessFromUnity dispatches on ProgramState.mode, so the mode is set to Game before
            // the first call.
            var processor = new Processor(input, beeper);
            MakeCosmos();
            ProgramState.mode = GameMode.Game;

            Press(ConsoleKey.Escape);
            processor.ProcessFromUnity();
            // Escape starts the save and sets Load mode while saveThread runs.
            Assert.Equal(GameMode.Load, ProgramState.mode);

            WriteUtil.saveThread.Wait();
            Thread.Sleep(20);
            // With the save finished, this call moves from Load to Menu.
            processor.ProcessFromUnity();

            Assert.Equal(GameMode.Menu, ProgramState.mode);
            Assert.True(File.Exists(WriteUtil.GetCosmosPath("Home Spiral")));
        }

        [Fact]
        public void AutosaveStartsOnlyWhenOnAndThenWaitsForTheInterval()
        {
            MakeCosmos();
            var game = new GameProcessor(input, beeper);
            // With the short interval set in the constructor, this call leaves the save task
            // unstarted.
            game.Process();
            Assert.Equal(global::System.Threading.Tasks.TaskStatus.Created, WriteUtil.saveThread.Status);

            ProgramState.autosaveInterval = Constant.AUTOSAVE_LONG;
            game.Process();
            // After the switch to the long interval, Process has started the task, so Wait returns
            // once the save is written.
            WriteUtil.saveThread.Wait();
            var autosave = WriteUtil.saveThread;
            game.Process();

            // An immediate further call does not replace the task, because the interval has not
            // yet passed.
            Assert.Same(autosave, WriteUtil.saveThread);
            Assert.True(File.Exists(WriteUtil.GetCosmosPath("Home Spiral")));
        }

        [Fact]
        public void CountdownReachingZeroSelfDestructs()
        {
            MakeCosmos();
            GameState.destructionCountdown = 2;
            GameState.lastCountdownTime = 0;
            var game = new GameProcessor(input, beeper);

            // 1000 ms after lastCountdownTime 0, the count drops from 2 to 1 and the beeper sounds
            // 349.
            game.ProcessDestructionTimer(beeper, 1000);
            Assert.Equal((1, 349), (GameState.destructionCountdown, beeper.tone));
            // Only 500 ms have passed since the last step, so the count stays at 1.
            game.ProcessDestructionTimer(beeper, 1500);
            Assert.Equal(1, GameState.destructionCountdown);
            // At 2000 ms the count reaches 0, which starts the cutscene and places the player at
            // Location.Body.
            game.ProcessDestructionTimer(beeper, 2000);

            Assert.Equal(GameMode.Cutscene, ProgramState.mode);
            Assert.Equal(Location.Body, GameState.location);
        }

        [Fact]
        public void AFileThatIsNotASaveIsListedAndRefusedWithTheErrorBeep()
        {
            // The save folder is made by hand, because nothing has saved yet in this fresh
            // directory.
            Directory.CreateDirectory(WriteUtil.SAVE_FOLDER);
            File.WriteAllText(WriteUtil.GetCosmosPath("Notes"), "just some notes");
            ProgramState.mode = GameMode.Menu;
            var menu = new MenuProcessor(input, beeper);

            Press(ConsoleKey.P, 'p');
            menu.Process();
            // The first P lists the file under its plain name even though its content is not a
            // save.
            Assert.Equal("Notes", Assert.Single(GameState.cosmosInfos).PrettyName);
            Press(ConsoleKey.P, 'p');
            menu.Process();

            // The second P tries to load it; the menu stays put and the beeper sounds 262.
            Assert.Equal((GameMode.Menu, 262), (ProgramState.mode, beeper.tone));
        }

        [Fact]
        public void DeleteAsksFirstAndRemovesTheCosmosOnConfirm()
        {
            Directory.CreateDirectory(WriteUtil.SAVE_FOLDER);
            // A single header line is enough for the listing and for the delete.
            File.WriteAllText(WriteUtil.GetCosmosPath("Old One"), "cosmos:v0.96,0,False,False");
            var menu = new MenuProcessor(input, beeper);

            Press(ConsoleKey.P, 'p');
            menu.Process();
            Press(ConsoleKey.T, 't');
            menu.Process();
            // T only asks for confirmation, and the file remains until S confirms.
            Assert.Equal(Constant.MENU_CONFIRM_DELETE, ProgramState.menuMode);
            Assert.True(File.Exists(WriteUtil.GetCosmosPath("Old One")));
            Press(ConsoleKey.S, 's');
            menu.Process();

            Assert.False(File.Exists(WriteUtil.GetCosmosPath("Old One")));
            Assert.Empty(GameState.cosmosInfos);
            Assert.Equal(Constant.MENU_PLAY, ProgramState.menuMode);
        }

        [Fact]
        public void OptionChangedInTheMenuIsWrittenOnLeavingAndReadAtStart()
        {
            ProgramState.obfuscatePlayerData = true;
            ProgramState.optionsChoice = 0;
            var menu = new MenuProcessor(input, beeper);

            // O opens the options, two Downs move the choice from 0 to 2, Left switches that
            // option off, and L leaves, which writes the config that LoadConfig reads back.
            foreach (ConsoleKey key in new[] { ConsoleKey.O, ConsoleKey.DownArrow, ConsoleKey.DownArrow, ConsoleKey.LeftArrow, ConsoleKey.L })
            {
                Press(key);
                menu.Process();
            }
            ReadUtil.LoadConfig();

            Assert.Equal(Constant.MENU_TITLE, ProgramState.menuMode);
            Assert.False(ProgramState.obfuscatePlayerData);
        }

        [Fact]
        public void MenuKeysOpenEachScreenLeaveGoesBackAndQQuits()
        {
            // Each step presses a key and checks the screen it leads to: from the title a letter
            // opens a screen, and L or Escape returns to the title.
            var menu = new MenuProcessor(input, beeper);
            (ConsoleKey key, byte screen)[] steps =
            {
                (ConsoleKey.G, Constant.MENU_GENERATION), (ConsoleKey.L, Constant.MENU_TITLE),
                (ConsoleKey.O, Constant.MENU_OPTIONS), (ConsoleKey.Escape, Constant.MENU_TITLE),
                (ConsoleKey.C, Constant.MENU_CREDITS), (ConsoleKey.L, Constant.MENU_TITLE),
                (ConsoleKey.P, Constant.MENU_PLAY), (ConsoleKey.Escape, Constant.MENU_TITLE)
            };

            foreach (var step in steps)
            {
                Press(step.key);
                menu.Process();
                Assert.Equal(step.screen, ProgramState.menuMode);
            }
            Press(ConsoleKey.Q);
            menu.Process();

            Assert.Equal(GameMode.Close, ProgramState.mode);
            // Q closes the program and also writes the config file.
            Assert.True(File.Exists(WriteUtil.CONFIG_PATH));
        }

        [Fact]
        public void MenuButtonsSlideUpFromBelowTheScreen()
        {
            short screenHeight = ProgramState.screenHeight;
            try
            {
                ProgramState.screenHeight = 60;
                var menu = new MenuProcessor(input, beeper);
                // The buttons start at the screen height, just below the visible area.
                Assert.Equal(60, ProgramState.menuButtonPosition);

                for (int tick = 0; tick < 10; tick++)
                {
                    menu.Process();
                    // Sleeping past the input tick makes each Process call count as one tick;
                    // after ten ticks the buttons stand at 60 minus the offset.
                    Thread.Sleep(Constant.INPUT_TICK_TIME + 5);
                }

                Assert.Equal(60 - Constant.MENU_TITLE_BUTTON_OFFSET, ProgramState.menuButtonPosition);
            }
            finally
            {
                ProgramState.screenHeight = screenHeight;
            }
        }

        [Fact]
        public void SplashWithNoSavedCosmosEndsInTheIntro()
        {
            var splash = new SplashProcessor(input);
            // Entry just past -midScreenX and exit at -midScreenX both count as finished, so a
            // single Process moves on. With no cosmos saved in the empty directory, it goes to the
            // intro.
            ProgramState.creditsSplashEntryPosition = -ProgramState.midScreenX - 1;
            ProgramState.creditsSplashExitPosition = -ProgramState.midScreenX;

            splash.Process();

            Assert.Equal(GameMode.Intro, ProgramState.mode);

            // The entry position may land on -midScreenX exactly, as its steps of 4 do when the
            // middle is a multiple of 4.
            ProgramState.mode = GameMode.Splash;
            // Here entry equals -midScreenX exactly, and the outcome must be the same.
            ProgramState.creditsSplashEntryPosition = -ProgramState.midScreenX;
            new SplashProcessor(input).Process();

            Assert.Equal(GameMode.Intro, ProgramState.mode);
        }

        [Fact]
        public void AnyKeySkipsTheIntroToTheMenu()
        {
            // The intro resources are static, so they are kept here and restored in finally.
            Slide[] introSlides = Resource.introSlides;
            Fade[] introFades = Resource.introFades;
            try
            {
                // One long slide, so only the key can end the intro.
                Resource.introSlides = new[] { new Slide(1000) };
                Resource.introFades = new Fade[0];
                GameState.introSlide = 0;
                ProgramState.mode = GameMode.Intro;

                Press(ConsoleKey.X, 'x');
                new IntroProcessor(input, beeper).Process();

                Assert.Equal(GameMode.Menu, ProgramState.mode);
            }
            finally
            {
                Resource.introSlides = introSlides;
                Resource.introFades = introFades;
            }
        }

        [Fact]
        public void ItemViewerStepsThroughTheItemsWithinRange()
        {
            ProgramState.itemMode = true;
            ProgramState.debugItem = 0;
            var menu = new MenuProcessor(input, beeper);

            foreach (ConsoleKey key in new[] { ConsoleKey.LeftArrow, ConsoleKey.RightArrow, ConsoleKey.RightArrow, ConsoleKey.LeftArrow })
            {
                Press(key);
                menu.Process();
            }

            // Left at 0 stays at 0, then two Rights give 2 and one Left gives 1.
            Assert.Equal(1, ProgramState.debugItem);
        }

        [Fact]
        public void ThreeRightsSentInOneBurstStepTheItemViewerThreeTimes()
        {
            ProgramState.itemMode = true;
            ProgramState.debugItem = 0;
            var menu = new MenuProcessor(input, beeper);
            // All three presses are queued before any Reset.
            for (int press = 0; press < 3; press++)
            {
                input.Press(new ConsoleKeyInfo('\0', ConsoleKey.RightArrow, false, false, false));
            }

            // A fourth tick, one more than the presses, shows that an empty tick adds no step.
            for (int tick = 0; tick < 4; tick++)
            {
                input.Reset();
                menu.Process();
            }

            Assert.Equal(3, ProgramState.debugItem);
        }

        [Fact]
        public void DevEditorPaintsFillsSamplesAndClears()
        {
            ProgramState.devMode = true;
            ProgramState.devImage = new short[32, 32];
            ProgramState.devCursorX = ProgramState.devCursorY = 0;
            ProgramState.devColour = 4;
            var menu = new MenuProcessor(input, beeper);

            // Enter paints cell 0,0 with colour 4; Right and Down move the cursor to 1,1.
            foreach (ConsoleKey key in new[] { ConsoleKey.Enter, ConsoleKey.RightArrow, ConsoleKey.DownArrow })
            {
                Press(key);
                menu.Process();
            }
            ProgramState.devColour = 9;
            // With colour 9, F fills from 1,1 across the blank cells, reaching 31,31 while leaving
            // the painted 0,0 as 4.
            Press(ConsoleKey.F);
            menu.Process();
            Assert.Equal((4, 9, 9), (ProgramState.devImage[0, 0], ProgramState.devImage[1, 1], ProgramState.devImage[31, 31]));

            ProgramState.devCursorX = ProgramState.devCursorY = 0;
            // G takes the colour under the cursor at 0,0, which is 4, and C clears the image back
            // to 0.
            Press(ConsoleKey.G);
            menu.Process();
            Assert.Equal(4, ProgramState.devColour);
            Press(ConsoleKey.C);
            menu.Process();
            Assert.Equal(0, ProgramState.devImage[1, 1]);
        }

        [Fact]
        public void DevImageRowsGoToTheErrorStream()
        {
            TextWriter error = Console.Error;
            // The error stream is redirected to a StringWriter and restored in finally.
            var rows = new StringWriter();
            ProgramState.devMode = true;
            ProgramState.devImage = new short[32, 32];
            // Value 16 at column 1 of row 0 appears as a blank in the output, and 12 at column 2
            // of row 31 appears as "12".
            ProgramState.devImage[1, 0] = 16;
            ProgramState.devImage[2, 31] = 12;
            try
            {
                Console.SetError(rows);
                Press(ConsoleKey.O);
                new MenuProcessor(input, beeper).Process();
                // The RGB converter writes its rows the same way.
                RgbConverterTool.Convert("0 0 255 242 242 242");
            }
            finally
            {
                Console.SetError(error);
            }

            string[] lines = rows.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // Thirty-two image lines, one per second index, followed by one line from the
            // converter make 33.
            Assert.Equal(33, lines.Length);
            Assert.StartsWith("0, ,0,", lines[0]);
            Assert.StartsWith("0,0,12,", lines[31]);
            Assert.Equal("1,15,", lines[32]);
        }

        [Fact]
        public void LogOpenedWithTheGraveKeyKeepsItsTextThroughASaveAndLoad()
        {
            MakeCosmos();
            var game = new GameProcessor(input, beeper);
            GameState.captainsLog[0] = "Day 1";

            Press(ConsoleKey.Oem3, '`');
            game.Process();
            Assert.Equal((true, "Day 1"), (ProgramState.typing, ProgramState.typedString));
            ProgramState.typedString = "Found a moon";
            Press(ConsoleKey.Oem3, '`');
            game.Process();
            Assert.False(GameState.captainsLogOpen);

            WriteUtil.GetNewSaveThread().RunSynchronously();
            GameState.captainsLog[0] = "";
            Assert.True(ReadUtil.LoadCosmos("Home Spiral"));

            Assert.Equal("Found a moon", GameState.captainsLog[0]);
        }

        [Fact]
        public void UnlimitedCommandShowsItsMessageAndIsNotLogged()
        {
            MakeCosmos();
            var game = new GameProcessor(input, beeper);
            GameState.captainsLog[0] = "";

            Press(ConsoleKey.Oem3, '`');
            game.Process();
            // A line starting with "/" is run as a command; it switches unlimited building on and
            // shows its message instead of being written to the log.
            ProgramState.typedString = "/unlimited";
            Press(ConsoleKey.Oem3, '`');
            game.Process();

            Assert.True(GameState.buildUnlimited);
            Assert.Equal(ProgramState.language.GetText("buildUnlimitedOn"), ProgramState.message);
            Assert.Equal("", GameState.captainsLog[0]);
        }
    }
}
