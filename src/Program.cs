namespace Game
{
    /// <summary>
    /// The program's start.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
