namespace TerTD
{
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        #region Entry Point

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            using (Game game = new Game())
            {
                game.Run();
            }
        }

        #endregion
    }
}
