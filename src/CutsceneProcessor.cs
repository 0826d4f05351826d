namespace Game
{
    /// <summary>
    /// Plays the self-destruct cutscene that GameUtil.SelfDestruct starts. Frames step every
    /// 200 ms, and each slide of Resource.cutsceneSlides stays for its displayFor frames. After
    /// the last slide, or on any key, the player is back in the game with the new ship.
    /// </summary>
    class CutsceneProcessor
    {
        private readonly Input input;
        private long lastFrameUpdate;

        public CutsceneProcessor(Input input)
        {
            this.input = input;
        }

        public void Process()
        {
            if (GameState.cutsceneSlide >= Resource.cutsceneSlides.Length || (!ProgramState.keyLock && input.GetAnyKey()))
            {
                End();
                return;
            }

            long currentTime = ProgramUtil.GetMillis();
            if (currentTime >= lastFrameUpdate + 200)
            {
                GameState.cutsceneFrame++;
                if (GameState.cutsceneFrame >= Resource.cutsceneSlides[GameState.cutsceneSlide].displayFor)
                {
                    GameState.cutsceneFrame = 0;
                    GameState.cutsceneSlide++;
                }
                lastFrameUpdate = currentTime;
            }
        }

        /// <summary>
        /// SelfDestruct has already reset the ship to the home planet's surface. The transition
        /// takes the player there, clears the old location's particles and refreshes the crew
        /// pictures for the new crew.
        /// </summary>
        private static void End()
        {
            ProgramState.mode = GameMode.Game;
            ParticleUtil.ClearParticles();
            GameUtil.Transition(GameState.location, GameState.perspective);
            ProgramUtil.SetMessage(ProgramState.language.GetText("selfDestructed"));
        }
    }
}
