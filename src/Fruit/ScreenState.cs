namespace Fruit
{
    /// <summary>
    /// Enum describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// TransitionOn and Active screens can receive input.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
