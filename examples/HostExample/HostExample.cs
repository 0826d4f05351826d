using System.Threading;

namespace Game.Examples
{
    /// <summary>
    /// Does a host's part for Processor.ProcessFromUnity: makes the input, beeper and processor as
    /// the start does, then calls ProcessFromUnity every frame until it quits the program. The
    /// renderer is made for the state it sets up (screen midpoints, clouds, resources) but never
    /// started: the host draws nothing here.
    /// </summary>
    class HostExample
    {
        static void Main()
        {
            ProgramState.isUnity = true;
            ProgramState.screenWidth = 120;
            ProgramState.screenHeight = 60;
            ReadUtil.LoadConfig();

            Input input = new Input();
            Beeper beeper = new Beeper();
            new Renderer();
            Processor processor = new Processor(input, beeper);
            input.Start();

            while (true)
            {
                processor.ProcessFromUnity();
                Thread.Sleep(16);
            }
        }
    }
}
