/*
 * Difficulty levels; their integer values index the timed-mode high-score table.
 */
namespace Fruit
{
    public enum GameDifficulty
    {
        Easy,
        Medium,
        Hard,
        Expert,
    }
}
