/*
 * Runs the program's draw loop. The constructor derives centre coordinates from the screen size,
 * generates clouds, creates one renderer per mode and loads resources. Start then redraws until
 * the mode becomes Close. Each frame clears the buffer, dispatches to the renderer for
 * ProgramState.mode, adds the music icon and any message or warning, advances the loading spinner
 * and renders. Each loop iteration lasts at least about 50 ms.
 */
using Game;
using System.Threading;

namespace Game
{
    class Renderer
    {
        /// <summary>
        /// Time in milliseconds of the last spinner step. Because it starts at 0, the first call
        /// advances the spinner.
        /// </summary>
        private long lastLoadingSpinnerUpdate;

        private readonly SavingRenderer savingRenderer;
        private readonly SplashRenderer splashRenderer;
        private readonly MenuRenderer menuRenderer;
        private readonly GameRenderer gameRenderer;
        private readonly IntroRenderer introRenderer;
        private readonly CutsceneRenderer cutsceneRenderer;

        public Renderer()
        {
            // These values use integer division. For example, a width of 121 gives midScreenX 60
            // and halfMidScreenX 30.
            ProgramState.midScreenX = (short)(ProgramState.screenWidth / 2);
            ProgramState.midScreenY = (short)(ProgramState.screenHeight / 2);
            ProgramState.halfMidScreenX = (short)(ProgramState.midScreenX / 2);
            ProgramState.halfMidScreenY = (short)(ProgramState.midScreenY / 2);
            ProgramState.doubleScreenY = (short)(ProgramState.screenHeight * 2);
            ProgramState.wipeColour = 0;

            // Cloud generation runs before any mode renderer is created. Resource.Load runs only
            // after all of them exist.
            InitialisationUtil.GenerateClouds();

            savingRenderer = new SavingRenderer();
            splashRenderer = new SplashRenderer();
            menuRenderer = new MenuRenderer();
            gameRenderer = new GameRenderer();
            introRenderer = new IntroRenderer();
            cutsceneRenderer = new CutsceneRenderer();
            Resource.Load();
        }

        public void Start()
        {
            while (ProgramState.mode != GameMode.Close)
            {
                long currentTime = ProgramUtil.GetMillis();
                Graphics2D.ClearScreenBuffer();
                 // wipeColour is reset to 0 at the start of every frame, before any mode draws.
                 ProgramState.wipeColour = 0;

                switch (ProgramState.mode)
                {
                    case GameMode.Load:
                        {
                            savingRenderer.Draw();
                            break;
                        }
                    case GameMode.Splash:
                        {
                            splashRenderer.Draw();
                            break;
                        }
                    case GameMode.Menu:
                        {
                            menuRenderer.Draw();
                            break;
                        }
                    case GameMode.Game:
                        {
                            gameRenderer.Draw();
                            break;
                        }
                    case GameMode.Intro:
                        {
                            introRenderer.Draw();
                            break;
                        }
                    case GameMode.Cutscene:
                        {
                            cutsceneRenderer.Draw();
                            break;
                        }
                    case GameMode.Close:
                        {
                            break;
                        }
                }
                // The music icon goes in the top-right corner: one glyph for mode 1, another for
                // mode 2, and none otherwise.
                switch (ProgramState.musicMode)
                {
                    case 1:
                        Graphics2D.DrawCharacter(15, 0, '♪', ProgramState.screenWidth - 1, 0);
                        break;
                    case 2:
                        Graphics2D.DrawCharacter(15, 0, '♫', ProgramState.screenWidth - 1, 0);
                        break;
                }
                // The message and warning are drawn at the same position, so when both are set the
                // warning is drawn over the message.
                if (ProgramState.mode != GameMode.Splash && ProgramState.mode != GameMode.Load)
                {
                    if (ProgramState.message != null)
                    {
                        Graphics2D.DrawButton(ProgramState.message, 9, 0, 1);
                    }

                    if (ProgramState.warning != null)
                    {
                        Graphics2D.DrawButton(ProgramState.warning, 4, 0, 1);
                    }
                }

                ProcessLoadingSpinner(ProgramUtil.GetMillis());

                Graphics2D.Render();

                // Frames are paced to about 50 ms: a 30 ms frame sleeps for 20 ms. Frames of 50 ms
                // or more continue without sleeping, which caps the loop at about 20 frames per
                // second.
                int frameTime = (int)(ProgramUtil.GetMillis() - currentTime);
                if (frameTime < 50)
                {
                    Thread.Sleep(50 - frameTime);
                }
            }
        }

        /// <summary>
        /// Steps the spinner frame at most once per call, and only after 50 ms have passed, cycling
        /// through 0 to 11.
        /// </summary>
        private void ProcessLoadingSpinner(long currentTime)
        {
            if (currentTime >= lastLoadingSpinnerUpdate + 50)
            {
                ProgramState.loadingSpinner++;

                if (ProgramState.loadingSpinner > 11)
                {
                    ProgramState.loadingSpinner = 0;
                }

                lastLoadingSpinnerUpdate = currentTime;
            }
        }
    }
}
