namespace Game
{
    /// <summary>
    /// Plays beeps on a worker loop, so the thread that requests a beep is not blocked for its
    /// length.
    /// </summary>
    class Beeper
    {
        public volatile bool running = false;
        public bool on = false;
        public volatile bool beep = false;
        public int tone;
        public int time;

        /// <summary>
        /// Polls until running is set to false from elsewhere, so this call never returns on its
        /// own. It must run on its own thread.
        /// </summary>
        public void Start()
        {
            running = true;
            while(running)
            {
                if(beep)
                {
                    // Cleared first, so a request made while this one plays is kept for the next
                    // pass. Blocks this loop for time milliseconds. Console.Beep is supported on
                    // Windows only and rejects tones outside 37 to 32767 Hz.
                    beep = false;
                    global::System.Console.Beep(tone, time);
                }
            }
        }
        /// <summary>
        /// Does nothing while on is false. A second request made before the loop picks up the first
        /// overwrites its tone and time, so only the last one plays.
        /// </summary>
        public void Beep(int tone, int time)
        {
            if (on)
            {
                this.tone = tone;
                this.time = time;
                beep = true;
            }
        }

        public void BeepAcknowledge()
        {
            // 392 Hz for 50 ms. The message tone (349) and error tone (262) are lower, each also
            // 50 ms.
            Beep(392, 50);
        }
        public void BeepMessage()
        {
            Beep(349, 50);
        }
        public void BeepError()
        {
            Beep(262, 50);
        }
    }
}
