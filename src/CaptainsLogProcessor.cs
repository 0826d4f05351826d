namespace Game
{
    /// <summary>
    /// Edits the captain's log while it is open. The line being edited lives in
    /// ProgramState.typedString, as CaptainsLogRenderer draws it; GameProcessor loads it when the
    /// log opens and stores it, or runs it as a command, when the log closes.
    /// </summary>
    class CaptainsLogProcessor
    {
        /// <summary>
        /// The log box is 47 columns wide inside, so a longer line would run past it.
        /// </summary>
        private const int MAX_LINE_LENGTH = 47;

        private readonly Input input;

        public CaptainsLogProcessor(Input input)
        {
            this.input = input;
        }

        /// <summary>
        /// Input ends a tick's keys at a typed character, so the character is applied last, after
        /// a line move or backspace that came before it in the same tick.
        /// </summary>
        public void Process()
        {
            if (GameState.captainsLogOpen)
            {
                if (input.upKey && GameState.captainsLogLine > 0)
                {
                    MoveLine(-1);
                }
                else if ((input.downKey || input.enterKey) && GameState.captainsLogLine < GameState.captainsLog.Length - 1)
                {
                    MoveLine(1);
                }
                if (input.backSpaceKey && ProgramState.typedString.Length > 0)
                {
                    ProgramState.typedString = ProgramState.typedString.Substring(0, ProgramState.typedString.Length - 1);
                }
                if (input.typedCharacter != '\0' && ProgramState.typedString.Length < MAX_LINE_LENGTH)
                {
                    ProgramState.typedString += input.typedCharacter;
                }
            }
        }

        /// <summary>
        /// The edited line is kept before the next one is loaded for editing.
        /// </summary>
        private static void MoveLine(int step)
        {
            GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
            GameState.captainsLogLine += step;
            ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
        }
    }
}
