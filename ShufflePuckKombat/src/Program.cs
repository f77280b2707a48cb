using System;

namespace ShufflePuckKombat
{
    /// <summary>
    /// Starts the game. An optional first argument, TestScreen, TestScreen2 or TestScreen3, starts
    /// that sandbox screen in place of the main menu.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            using (GameMain game = new GameMain(args.Length > 0 ? args[0] : null))
                game.Run();
        }
    }
}
