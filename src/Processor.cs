/*
 * Runs the program's main loop. Each tick updates shared timers, passes control to the processor
 * for the current GameMode, then stores whether any key was down and resets input. Start runs
 * ticks itself and sleeps to keep about 15 ms per tick; ProcessFromUnity is called from outside
 * and runs a tick only after 15 ms have passed. In ProcessGeneral each clock compares the time
 * with its own last-update field, so one call drives several rates. On Windows, four media players
 * are loaded up front, and ProcessMusic switches and advances tracks from ProgramState.musicTrack
 * and musicMode.
 */
using System;
using System.Diagnostics;
using WMPLib;

namespace Game
{
    class Processor
    {             
        /// <summary>
        /// Static, so every Processor shares one generator; here it only chooses the menu planet's
        /// map type.
        /// </summary>
        private static readonly Random random = new Random();
        private long lastFlashUpdate = 0;
        private long lastAnimationUpdate = 0;
        private long lastMessageUpdate = 0;
        private long lastProcessFromUnityUpdate = 0;
        private long lastGeneralAngleUpdate = 0;     
        private Beeper beeper;
        private Input input;
        private SplashProcessor splashProcessor;
        private IntroProcessor introProcessor;
        private GameProcessor gameProcessor;
        private MenuProcessor menuProcessor;
        private CutsceneProcessor cutsceneProcessor;
        private readonly WindowsMediaPlayer[] music;
        /// <summary>
        /// Passes the shared input, and the beeper where sound is needed, to each sub-processor,
        /// then builds the menu backdrop system and planet.
        /// </summary>
        public Processor(Input input, Beeper beeper)
        {            
            this.input = input;
            this.beeper = beeper;
            this.splashProcessor = new SplashProcessor(input);
            this.menuProcessor = new MenuProcessor(input, beeper);
            this.gameProcessor = new GameProcessor(input, beeper);
            this.introProcessor = new IntroProcessor(input, beeper);
            this.cutsceneProcessor = new CutsceneProcessor(input);
                        
            GameState.menuSystem = new System("Menu Land", SystemType.Standard, 0, 0, 0);
            GameState.menuPlanet = new Entity("Menu Prime", EntityType.Planet, EntitySubtype.None, 50, 135);
            // Next(2) returns 0 or 1, so each map generator has an even chance.
            if (Processor.random.Next(2) == 0)
            {
                CosmosGenerator.GenerateBarrenPlanetMap(GameState.menuPlanet, true, false);
            }
            else
            {
                CosmosGenerator.GenerateWaterWorldPlanetMap(GameState.menuPlanet, true, false);
            }
            CosmosGenerator.GeneratePlanetPetroopStations(GameState.menuPlanet, false);

            // The players exist only on Windows; music stays null elsewhere, and Start calls
            // ProcessMusic only under the same check.
            if (ProgramState.isWindows)
            {
                this.music = new WindowsMediaPlayer[4];
                this.music[0] = new WindowsMediaPlayer { URL = "res/music/intro.mp3" };
                // Setting URL starts playback by default, so each player is stopped at once to
                // keep all tracks silent until chosen.
                this.music[0].controls.stop();
                this.music[1] = new WindowsMediaPlayer { URL = "res/music/track0.mp3" };
                this.music[1].controls.stop();
                this.music[2] = new WindowsMediaPlayer { URL = "res/music/track1.mp3" };
                this.music[2].controls.stop();
                this.music[3] = new WindowsMediaPlayer { URL = "res/music/track2.mp3" };
                this.music[3].controls.stop();
            }
        }

        /// <summary>
        /// Blocks the calling thread until the mode becomes Close.
        /// </summary>
        public void Start()
        {
            while (ProgramState.mode != GameMode.Close)
            {
                long now = ProgramUtil.GetMillis();
                Process();
                if (ProgramState.isWindows)
                {
                    ProcessMusic();
                }

                // delta is the time the tick's work took; e.g. 4 ms of work is followed by an 11
                // ms sleep, so each iteration lasts about 15 ms, and a tick of 15 ms or longer
                // runs on with no sleep.
                int delta = (int)(ProgramUtil.GetMillis() - now);

                if (delta < 15)
                {
                    global::System.Threading.Thread.Sleep(15 - delta);
                }
            }
        }

        /// <summary>
        /// Runs at most one tick per 15 ms however often it is called. Unlike Start it never calls
        /// ProcessMusic, and it calls UnityConsole.Quit once the mode is Close.
        /// </summary>
        public void ProcessFromUnity()
        {
            long now = ProgramUtil.GetMillis();
            if (now >= lastProcessFromUnityUpdate + 15)
            {
                lastProcessFromUnityUpdate = now;
                Process();
            }
            
            if (ProgramState.mode == GameMode.Close)
            {
                UnityConsole.Quit();
            }
        }

        private void Process()
        {
            ProcessGeneral();

            switch (ProgramState.mode)
            {
                case GameMode.Splash:
                    splashProcessor.Process();
                    break;
                case GameMode.Intro:
                    // Intro sets track 0 on every tick, so the track-change check in ProcessMusic
                    // starts it when music is on.
                    ProgramState.musicTrack = 0;
                    introProcessor.Process();
                    break;
                case GameMode.Menu:
                    // The menu holds the camera at the origin on every tick.
                    GameState.camPosX = 0;
                    GameState.camPosZ = 0;
                    menuProcessor.Process();
                    break;
                case GameMode.Load:
                    // Load waits until the save task completes, then switches to transitionToMode;
                    // saveThread is used here without a null check, so it must be set before
                    // entering Load.
                    if (WriteUtil.saveThread.IsCompleted == true)
                    {
                        ProgramState.mode = ProgramState.transitionToMode;
                    }
                    break;
                case GameMode.Game:
                    gameProcessor.Process();
                    break;
                case GameMode.Cutscene:
                    cutsceneProcessor.Process();
                    break;
            }

            // keyLock is read before the reset, so it keeps this tick's key state after the input
            // is cleared.
            ProgramState.keyLock = input.GetAnyKey();
            input.Reset();
        }

        private void ProcessGeneral()
        {
            long now = ProgramUtil.GetMillis();
            // The beeper copies the setting on every tick, so a change to beeperOn takes effect on
            // the next tick.
            beeper.on = ProgramState.beeperOn;

            // Messages do not expire during the splash.
            if (ProgramState.mode != GameMode.Splash)
            {
                // Ever attempt at updating box text ticks down
                if (now >= this.lastMessageUpdate + 100)
                {
                    // messageTick counts 100 ms steps, and at zero the message, warning and their
                    // counters are cleared; e.g. a tick of 30 keeps a message for about 3 seconds.
                    if (ProgramState.messageTick > 0)
                    {
                        ProgramState.messageTick--;
                    }
                    else
                    {
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 1;
                        ProgramState.message = null;
                        ProgramState.warning = null;
                    }
                    this.lastMessageUpdate = now;
                }
            }

            // Flash and clocks
            if (now >= this.lastFlashUpdate + 200)
            {
                // Every 200 ms the flash toggles, so one full blink takes 400 ms; tileFrame cycles
                // 0 to 2 and marqueeIndex wraps from 1023 to 0.
                ProgramState.flash = !ProgramState.flash;
                GameState.tileFrame++;
                if (GameState.tileFrame > 2)
                {
                    GameState.tileFrame = 0;
                }
                ProgramState.marqueeIndex++;
                if (ProgramState.marqueeIndex > 1023)
                {
                    ProgramState.marqueeIndex = 0;
                }

                this.lastFlashUpdate = now;
            }

            // Animations
            if (now >= this.lastAnimationUpdate + 500)
            {
                // The two fluid frames step together every 500 ms but wrap separately (X at 8, Z
                // at 5), so the pair repeats every 40 steps, 20 seconds.
                GameState.fluidFrameX++;
                if (GameState.fluidFrameX > 7)
                {
                    GameState.fluidFrameX = 0;
                }

                GameState.fluidFrameZ++;
                if (GameState.fluidFrameZ > 4)
                {
                    GameState.fluidFrameZ = 0;
                }

                this.lastAnimationUpdate = now;
            }

            // General angle
            if (now >= this.lastGeneralAngleUpdate + 50)
            {
                // 2 degrees per 50 ms makes a full turn in 180 steps, about 9 seconds.
                ProgramState.generalAngle += 2;
                if (ProgramState.generalAngle >= 360)
                {
                    ProgramState.generalAngle = 0;
                }

                // U equals -0.15·sin(2a) and V equals 0.3·cos(a), so the sample point traces a
                // figure-eight; e.g. at 45° U is -0.15 and V is about 0.21.
                GameState.animatedFlatSampleU = Math.Cos(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS) * -Math.Sin(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS) * 0.3;
                GameState.animatedFlatSampleV = Math.Cos(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS) * 0.3;

                this.lastGeneralAngleUpdate = now;
            }
        }

        private void ProcessMusic()
        {
            // When a song track is chosen, stop all music and play only that song
            if (ProgramState.musicTrack != ProgramState.lastMusicTrack)
            {
                try
                {
                    // A new track is played only when music is on and the track is not -1, the
                    // value for no track. Player errors are swallowed, and lastMusicTrack is
                    // updated either way, so a failed start is not retried.
                    if (ProgramState.musicMode != 0 && ProgramState.musicTrack > -1)
                    {
                        StopAllMusic();
                        music[ProgramState.musicTrack].controls.play();
                    }                    
                }
                catch (Exception) { }
                ProgramState.lastMusicTrack = ProgramState.musicTrack;
            }

            switch (ProgramState.musicMode)
            {
                case 1:
                    {
                        // Turning music on from off starts at track 2.
                        if (ProgramState.lastMusicMode == 0)
                        {
                            ProgramState.musicTrack = 2;
                        }
                        try
                        {
                            // Mode 1 moves on when the current track has stopped, wrapping from 3
                            // to 0, so the intro track is part of the cycle. The new track starts
                            // on the next call through the track-change check.
                            if (music[ProgramState.musicTrack].playState == WMPPlayState.wmppsStopped || music[ProgramState.musicTrack].playState == WMPPlayState.wmppsUndefined)
                            {
                                ProgramState.musicTrack++;
                                if (ProgramState.musicTrack >= 4)
                                {
                                    ProgramState.musicTrack = 0;
                                }
                            }
                        }
                        catch (Exception) { }
                        break;
                    }
                case 2:
                    {
                        if (ProgramState.lastMusicMode == 0)
                        {
                            ProgramState.musicTrack = 2;
                        }
                        try
                        {
                            if (music[ProgramState.musicTrack].playState == WMPPlayState.wmppsStopped || music[ProgramState.musicTrack].playState == WMPPlayState.wmppsUndefined)
                            {
                                // Mode 2 chooses track 3 while in the system named Grogoth.
                                // Elsewhere it skips track 3 and wraps to 1, e.g. 2 becomes 3,
                                // then 4, then 1, so it cycles only tracks 1 and 2.
                                if (GameState.inSystem > -1 && GameState.systems[GameState.inSystem].name.Equals("Grogoth"))
                                {
                                    ProgramState.musicTrack = 3;
                                }
                                else
                                {
                                    ProgramState.musicTrack++;
                                    if (ProgramState.musicTrack == 3)
                                    {
                                        ProgramState.musicTrack++;
                                    }
                                    if (ProgramState.musicTrack >= 4)
                                    {
                                        ProgramState.musicTrack = 1;
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                        break;
                    }
                case 0:
                default:
                    {
                        // When music is switched off, reset the track and stop all music
                        if (ProgramState.musicMode != ProgramState.lastMusicMode)
                        {
                            ProgramState.musicTrack = -1;
                            StopAllMusic();
                        }
                        break;
                    }
            }

            // Set last mode
            ProgramState.lastMusicMode = ProgramState.musicMode;
        }

        /// <summary>
        /// Stops all four players; any exception from the player is swallowed.
        /// </summary>
        private void StopAllMusic()
        {
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    music[i].controls.stop();
                }
            }
            catch (Exception) { }
        }
    }
}
