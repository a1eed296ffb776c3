using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Time Attack quest is your normal puzzle game, but has a time twist. Score as much
    /// as you can in the allotted time.
    /// </summary>
    public class TimeAttackQuest : Quest
    {
        /// <summary>
        /// The amount of time in which to achieve the target score.
        /// </summary>
        private TimeSpan timeLimit;

        /// <summary>
        /// The amount of time remaining in this challenge.
        /// </summary>
        private TimeSpan timeRemaining;


        /// <summary>
        /// The score the user must attain to complete this challenge.
        /// </summary>
        private long targetScore;

        /// <summary>
        /// The start level of the challenge.
        /// </summary>
        private int startingLevel;

        // fields for title & description (auto generated, cannot use name prop override)
        private string title;
        private string descr;

        public TimeAttackQuest(string title, string descr, TimeSpan timeLimit, long targetScore, int startingLevel)
        {
            this.timeLimit = timeLimit;
            this.timeRemaining = timeLimit;
            this.title = title;
            this.descr = descr;
            this.targetScore = targetScore;
            this.startingLevel = startingLevel;
        }

        public override string Name
        {
            get { return title; }
        }


        public override string Description
        {
            get { return descr; }
        } 


        /// <summary>
        /// Update the quest.
        /// </summary>
        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // update the time remaining
            timeRemaining -= gameTime.ElapsedGameTime;

            // When time is up, reaching the target completes the quest, and falling short marks
            // the player as having lost.
            if (timeRemaining <= TimeSpan.Zero)
            {
                if (player.Score >= targetScore)
                {
                    progress = 100;
                }
                else
                {
                    player.HasWon = false;
                }
            }
            else
            {
                // Before time runs out, progress can exceed 100 once the score passes the target.
                progress = (int)(((float)player.Score / targetScore) * 100.0f);
            }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest, startingLevel, GameDifficulty.Easy);
            gameplay.ShowLevel = false;
            gameplay.ShowScore = true;
            gameplay.ShowTime = true;
            // timeRemaining is refreshed so a restart gets the full limit again.
            gameplay.TimeLimit = timeRemaining = timeLimit;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override long GetScore()
        {
            // The remaining time at completion earns 25 points per second; completion happens only
            // once time is up, so this is usually 0, giving 1500.
            return 1500 + 25 * (int)this.timeRemaining.TotalSeconds;
        }
    }
}
