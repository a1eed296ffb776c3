/*
 * Modes a play session runs in, from solo play to versus play.
 */
namespace Fruit
{
    public enum GameMode 
    {
        Marathon,
        Timed,
        VersusCom,
        VersusHuman,
        Quest,
    }
}
