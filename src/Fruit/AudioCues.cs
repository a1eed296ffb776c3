/*
 * Defines the names of sound effects and music tracks as string constants, which callers such as
 * the menu screens pass to AudioManager.PlayCue. Nothing here plays audio.
 */
namespace Fruit
{
    public class AudioCues
    {
        // Sound effects
        public const string CycleColumn = "Cycle";
        public const string MenuMove = "MenuMove";
        public const string MenuSelect = "MenuSelect";
        public const string Impact = "Impact";
        public const string Explode = "Explode";
        public const string Combo = "Combo";
        public const string Attack = "Attack";
        public const string GetAttack = "GetAttack";

        // Music
        public const string MenuMusic = "MenuMusic";
        /// <summary>
        /// Each value is identical to its constant's name. Both the effects and the music names are
        /// plain strings with no separate grouping in code.
        /// </summary>
        public const string MarathonMusic = "MarathonMusic";
        public const string BattleMusic = "BattleMusic";
        public const string TimedModeMusic = "TimedModeMusic";
        public const string WinMusic = "WinMusic";
        public const string LoseMusic = "LoseMusic";
    }
}
