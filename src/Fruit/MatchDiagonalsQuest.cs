using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Match diagonals quest is like a Collect Fruit Quest, except we check number of diagonal
    /// matches rather than a type of fruit
    /// </summary>
    public class MatchDiagonalsQuest : Quest
    {
        /// <summary>
        /// The TimeSpan representing the time this quest has elapsed.
        /// </summary>
        private TimeSpan timeElapsed;



        public override string Name
        {
            get { return "Diagonally Challenged"; }
        }


        public override string Description
        {
            get { return "Make 20 matches of fruit diagonally."; }
        }


        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // increase the elapsed time
            timeElapsed += gameTime.ElapsedGameTime;

            // update the progress
            int totalDiagonal = player.DiagonalMatches;
            // Twenty diagonal matches completes the quest; 15 gives 75.
            if (totalDiagonal >= 20)
            {
                progress = 100;
            }
            else
            {
                progress = (int)(((float)totalDiagonal / 20.0f) * 100.0f);
            }
        }


        /// <summary>
        /// Like the collect quests, Start resets timeElapsed, so a second run of the same instance
        /// is timed on its own.
        /// </summary>
        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest,
                                                                           10,
                                                                           GameDifficulty.Medium);
            this.timeElapsed = TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }

        public override long GetScore()
        {
            // the score is based on the time the user spent to complete the challenge
            int timeBonus = 180 - (int)this.timeElapsed.TotalSeconds;
            // Scoring: 1200 plus 10 per second under 180.
            if (timeBonus < 0)
                timeBonus = 0;
            return 1200 + 10 * timeBonus;
        }
    }
}
