/*
 * States a player's grid can be in, from starting through game over.
 */
namespace Fruit
{
    public enum GridState
    {
        Falling,
        Clearing,
        Exploding,
        ApplyingGravity,
        CheckCombo,
        Starting,
        Ending,
        GameOver,
    }
}
