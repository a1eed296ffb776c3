/*
 * Where a nag screen is shown: at game end or mid-game.
 */
namespace Fruit
{
    public enum NagScreenType
    {
        EndGame,
        MiddleGame,
    }
}
