namespace TowerDefense
{
    /// <summary>
    /// The program's start.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (TowerDefenseGame game = new TowerDefenseGame())
            {
                game.Run();
            }
        }
    }
}
