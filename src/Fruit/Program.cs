/*
 * Creates the game, runs its loop, and disposes it on exit.
 */
namespace Fruit
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (FruitGame game = new FruitGame())
            {
                game.Run();
            }
        }
    }
}
