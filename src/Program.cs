using System;
using System.Threading;

namespace Game
{
    /// <summary>
    /// The program's start: sets up the terminal and the state the renderers read, then runs the
    /// processor and the renderer, each on its own thread, until the mode becomes Close.
    /// </summary>
    class Program
    {
        /// <summary>
        /// The screen the files draw for; a shorter terminal gets a squished screen of its own
        /// height.
        /// </summary>
        private const short SCREEN_WIDTH = 120;
        private const short SCREEN_HEIGHT = 60;

        static void Main(string[] args)
        {
            if (OperatingSystem.IsLinux())
            {
                Libc.setlocale(Libc.LC_ALL, "");
            }
            // "dev" opens the menu's image editor and "item" its item viewer.
            ProgramState.devMode = Array.IndexOf(args, "dev") > -1;
            ProgramState.itemMode = Array.IndexOf(args, "item") > -1;

            // The screen size comes first: GameState sizes its buffers from it when first used.
            ProgramState.screenWidth = SCREEN_WIDTH;
            ProgramState.screenHeight = (short)Math.Min(SCREEN_HEIGHT, Console.WindowHeight);
            // The splash box starts just off the right edge and slides in.
            ProgramState.creditsSplashEntryPosition = SCREEN_WIDTH + 7;
            ReadUtil.LoadConfig();
            // Set after the settings, which reset it.
            ProgramState.squished = ProgramState.screenHeight < SCREEN_HEIGHT;
            Console.OutputEncoding = global::System.Text.Encoding.UTF8;

            Input input = new Input();
            Beeper beeper = new Beeper();
            Renderer renderer = new Renderer();
            Processor processor = new Processor(input, beeper);

            input.Start();
            // Console.Beep only works on Windows, so the beeper's loop runs only there.
            if (ProgramState.isWindows)
            {
                new Thread(beeper.Start) { IsBackground = true }.Start();
            }
            Thread processorThread = new Thread(processor.Start);
            Thread rendererThread = new Thread(renderer.Start);
            processorThread.Start();
            rendererThread.Start();
            processorThread.Join();
            rendererThread.Join();

            // Leaves the terminal as it was: default colours, the cursor shown, the screen cleared.
            Console.Write("\u001b[0m\u001b[?25h\u001b[2J\u001b[H");
        }
    }
}
