/*
 * Entry point that creates the game, runs it and disposes it when Run returns.
 */
namespace quaroro
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
