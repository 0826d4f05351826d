namespace Game
{
    /// <summary>
    /// Scrolls the credits splash. Any key skips straight to the menu. Otherwise it ends in the
    /// menu if a saved cosmos exists, or in the intro if not.
    /// </summary>
    class SplashProcessor
    {
        private bool anyCosmosExists;
        private long lastMoveTime;
        private Input input;     
        
        public SplashProcessor(Input input)
        {
            this.input = input;
            // This is read once at construction. Finish decides using this value, not a fresh
            // read.
            this.anyCosmosExists = ReadUtil.GetAnyCosmos();
        }

        public void Process()
        {
            if (this.input.GetAnyKey())
            {
                ProgramState.musicTrack = 1;
                ProgramState.mode = GameMode.Menu;
            }

            long now = ProgramUtil.GetMillis();
            // The motion steps every 30 ms. The entry position moves left by 4 until it reaches
            // -midScreenX. Then the exit position moves left by 8 from midScreenX until it also
            // passes. Then the splash finishes.
            if (now >= this.lastMoveTime + 30)
            {
                if (ProgramState.creditsSplashEntryPosition > -ProgramState.midScreenX)
                {
                    ProgramState.creditsSplashExitPosition = ProgramState.midScreenX;
                    ProgramState.creditsSplashEntryPosition -= 4;
                }
                else if (ProgramState.creditsSplashEntryPosition <= -ProgramState.midScreenX)
                {
                    if (ProgramState.creditsSplashExitPosition > -ProgramState.midScreenX)
                    {
                        ProgramState.creditsSplashExitPosition -= 8;
                    }
                    else
                    {
                        Finish();
                    }                    
                }

                lastMoveTime = now;
            }

            // While the exit position still sits at midScreenX, the shown position follows the
            // entry position, but never goes left of centre.
            if (ProgramState.creditsSplashExitPosition == ProgramState.midScreenX)
            {
                if (ProgramState.creditsSplashEntryPosition > ProgramState.midScreenX)
                {
                    ProgramState.creditsSplashPosition = ProgramState.creditsSplashEntryPosition;
                }
                else
                {
                    ProgramState.creditsSplashPosition = ProgramState.midScreenX;
                }
            }
            else
            {
                ProgramState.creditsSplashPosition = ProgramState.creditsSplashExitPosition;
            }
        }

        private void Finish()
        {
            ReadUtil.GetAnyCosmos();
            if (this.anyCosmosExists)
            {
                ProgramState.musicTrack = 1;
                ProgramState.mode = GameMode.Menu;
            }
            else
            {
                ProgramState.mode = GameMode.Intro;
            }
        }
    }
}
