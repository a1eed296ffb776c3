/*
 * Runs a quest that is complete once the player moves past a given level in an Expert game, and it
 * scores higher the sooner that happens. Start resets the timer and loads the game. Each Update
 * adds the frame's elapsed time and sets progress, and GetScore turns the level and the unused
 * seconds into points.
 */
using Microsoft.Xna.Framework;
using System;

namespace Fruit
{
    /// <summary>
    /// Beats a particular level, used for Expert mode.
    /// </summary>
    public class BeatLevelQuest : Quest
    {
        private string descr;
        private int level;
        private TimeSpan timeElapsed;
        private int seconds;

        public BeatLevelQuest(int level, int seconds)
        {
            this.seconds = seconds;
            this.level   = level;
            this.descr   = String.Format("Beat level {0}.", level);
        }


        public override string Name
        {
            get { return "Expert Challenge"; }
        }


        public override string Description
        {
            get { return descr; }
        }


        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // increment the time elapsed
            timeElapsed += gameTime.ElapsedGameTime;

            // update the progress
            if (player.Level > this.level)
            {
                // Progress reaches 100 only when the player's level is above the target, not on
                // reaching it; until then it follows the player's completion of the current level.
                progress = 100;
            }
            else
            {
                progress = player.PercentOfLevelCompleted;
            }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest,
                                                                           level,
                                                                           GameDifficulty.Expert);
            gameplay.ShowScore = false;
            gameplay.ShowLevel = true;
            gameplay.ShowTime = false;
            timeElapsed = TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override long GetScore()
        {
            // Example: with level 10 and seconds 120, 90 s elapsed gives 1000 + 30 * 25 = 1750.
            // Past 120 s the bonus is 0, so only 1000 remains.
            int timeBonus = seconds - (int)timeElapsed.TotalSeconds;
            if (timeBonus < 0)
                timeBonus = 0;
            return 100 * level + timeBonus * 25;
        }
    }
}
