namespace Lucid0
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game on exit releases its graphics device and content.
            using (var game = new LucidGame())
                game.Run();
        }
    }
}
