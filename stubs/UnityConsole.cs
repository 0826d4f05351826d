// Stand-in for the host's console class, which a host program hands in when it runs the game
// frame by frame through Processor.ProcessFromUnity. Quit does what the host's quit does: it ends
// the program.
namespace Game
{
    static class UnityConsole
    {
        public static void Quit()
        {
            global::System.Environment.Exit(0);
        }
    }
}
