namespace Game
{
    /// <summary>
    /// Reading and browsing GameState.transmissions while the window is open. The window is
    /// opened and closed by each view's radio key through GameUtil.ToggleTransmissions, and
    /// closed by GameProcessor when the captain's log opens.
    /// </summary>
    class TransmissionsProcessor
    {
        private readonly Input input;

        public TransmissionsProcessor(Input input)
        {
            this.input = input;
        }

        public void Process()
        {
            if (GameState.transmissionsOpen && GameState.transmissions.Count > 0)
            {
                if (!ProgramState.keyLock)
                {
                    // Ctrl+up goes to older transmissions and Ctrl+down to newer ones, stopping at
                    // either end.
                    if (input.ctrlUpKey && GameState.viewingTransmission > 0)
                    {
                        Browse(-1);
                    }
                    else if (input.ctrlDownKey && GameState.viewingTransmission < GameState.transmissions.Count - 1)
                    {
                        Browse(1);
                    }
                }
                // The transmission on screen counts as read, which stops the incoming flash.
                GameState.transmissions[GameState.viewingTransmission].seen = true;
            }
        }

        /// <summary>
        /// Tuning to another transmission shows static in place of its caller for 300 ms.
        /// </summary>
        private static void Browse(int step)
        {
            GameState.viewingTransmission += step;
            GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 300;
        }
    }
}
