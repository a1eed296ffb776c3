using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// A quest where we cannot use the Cycle command at all. 
    /// </summary>
    public class NoCycleQuest : Quest
    {
        // fields for title & description (auto generated, cannot use name prop override)
        private string title;
        private int level;
        private TimeSpan timeLimit;
        private TimeSpan timeRemaining;

        // # of matches for bonus
        private int totalMatches;

        public NoCycleQuest(string title, TimeSpan timeLimit, int level)
        {
            this.title = title;
            this.level = level;
            this.timeLimit = timeLimit;
            this.timeRemaining = timeLimit;
        }


        public override string Name
        {
            get { return title; }
        }


        public override string Description
        {
            get { return "Survive the allotted time without being able to cycle."; }
        }


        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // we cannot use the cycle command
            player.CanCycle = false;

            // update time
            timeRemaining -= gameTime.ElapsedGameTime;
            if (timeRemaining <= TimeSpan.Zero)
            {
                progress = 100;
            }
            else
            {
                progress = (int)(((timeLimit.TotalSeconds - timeRemaining.TotalSeconds) / timeLimit.TotalSeconds) * 100.0);
            }

            // update total matches
            totalMatches = player.DiagonalMatches + player.VerticalMatches + player.HorizontalMatches;
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest, level, GameDifficulty.Hard);
            gameplay.ShowScore = false;
            gameplay.ShowLevel = false;
            gameplay.ShowTime = true;
            // timeRemaining is refreshed so a replay gets the full limit again.
            gameplay.TimeLimit = timeRemaining = this.timeLimit;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override long GetScore()
        {
            // reward them for their # of matches and the starting level of the game
            return 200 * level + 25 * totalMatches;
        }
    }
}
