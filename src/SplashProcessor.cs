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
            // The motion steps every 30 ms. Position 1 moves left by 4 until it reaches
            // -midScreenX. Then position 2 moves left by 8 from midScreenX until it also passes.
            // Then the splash finishes.
            if (now >= this.lastMoveTime + 30)
            {
                if (ProgramState.creditsSplashPosition1 > -ProgramState.midScreenX)
                {
                    ProgramState.creditsSplashPosition2 = ProgramState.midScreenX;
                    ProgramState.creditsSplashPosition1 -= 4;
                }
                else if (ProgramState.creditsSplashPosition1 <= -ProgramState.midScreenX)
                {
                    if (ProgramState.creditsSplashPosition2 > -ProgramState.midScreenX)
                    {
                        ProgramState.creditsSplashPosition2 -= 8;
                    }
                    else
                    {
                        Finish();
                    }                    
                }

                lastMoveTime = now;
            }

            // While position 2 still sits at midScreenX, the shown position follows position 1,
            // but never goes left of centre.
            if (ProgramState.creditsSplashPosition2 == ProgramState.midScreenX)
            {
                if (ProgramState.creditsSplashPosition1 > ProgramState.midScreenX)
                {
                    ProgramState.creditsSplashPosition = ProgramState.creditsSplashPosition1;
                }
                else
                {
                    ProgramState.creditsSplashPosition = ProgramState.midScreenX;
                }
            }
            else
            {
                ProgramState.creditsSplashPosition = ProgramState.creditsSplashPosition2;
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
