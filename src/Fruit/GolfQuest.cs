using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Golf: achieve the lowest score in a level that you can
    /// The closer you get to the target score, the more points you achieve 
    /// </summary>
    public class GolfQuest : Quest
    {
        private TimeSpan timeLimit;
        private TimeSpan timeRemaining;
        private int par;

        // final score of the player after time ran out
        private long playerFinalScore;

        // fields for title & description (auto generated, cannot use name prop override)
        private string descr;
        private string title;
        private int level;

        public GolfQuest(string title, TimeSpan timeLimit, int par, int level)
        {
            this.title = title;
            this.level = level;
            this.timeLimit = timeLimit;
            this.timeRemaining = timeLimit;
            this.par = par;
            this.descr = String.Format("Attempt to get the lowest score possible while still surviving.\nDon't go over par of {0:#,##0} or you'll lose!", par);
        }


        public override string Name
        {
            get { return title; }
        }


        public override string Description
        {
            get { return descr; }
        }


        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // update time
            timeRemaining -= gameTime.ElapsedGameTime;
            // if player goes over par, the challenge is failed
            if (player.Score > par)
            {
                player.HasWon = false;
            }
            else if (timeRemaining <= TimeSpan.Zero)
            {
                progress = 100;
                // The final score is captured every update once time is up, as long as the player
                // stays at or under par.
                playerFinalScore = player.Score;
            }
            else
            {
                // Progress tracks elapsed time; with a 120-second limit and 30 left it gives 75.
                progress = (int)(((timeLimit.TotalSeconds - timeRemaining.TotalSeconds) / timeLimit.TotalSeconds) * 100.0);
            }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest, level, GameDifficulty.Hard);
            gameplay.ShowScore = true;
            gameplay.ShowLevel = false;
            gameplay.ShowTime = true;
            gameplay.TimeLimit = timeRemaining = timeLimit;
            playerFinalScore = 0;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override long GetScore()
        {
            // we get a bonus based on start level and the difference b/w par and the player's score
            return 220 * level + (par - playerFinalScore);
        }
    }
}
