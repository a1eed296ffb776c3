namespace Fruit
{
    /// <summary>
    /// Represents an executable action or decision the AI can make.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Actions the computer player can take.
        /// </summary>
        MoveLeft,
        MoveRight,
        MoveDown,
        Cycle,
        Attack,
    }
}
