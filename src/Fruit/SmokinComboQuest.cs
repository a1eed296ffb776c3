using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// A quest where you must achieve a certain amount of combos without dying.
    /// </summary>
    public class SmokinComboQuest : Quest
    {
        private int targetComboMultiplier;

        /// <summary>
        /// Track how long this takes us to complete.
        /// </summary>
        private TimeSpan timeElapsed = TimeSpan.Zero;

        // fields for title & description (auto generated, cannot use name prop override)
        private string title;
        private string descr;
        private int startingLevel;


        public SmokinComboQuest(string title, string descr, int targetComboMultiplier, int startingLevel)
        {
            this.targetComboMultiplier = targetComboMultiplier;
            this.title = title;
            this.descr = descr;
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


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest, startingLevel, GameDifficulty.Medium);
            gameplay.ShowLevel = false;
            gameplay.ShowScore = false;
            gameplay.ShowTime = false;
            this.timeElapsed = TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // update time elapsed
            this.timeElapsed += gameTime.ElapsedGameTime;

            // we complete when the player achieves highest combo multipler
            if (player.HighestComboMultiplier >= targetComboMultiplier)
                progress = 100;
        }


        public override long GetScore()
        {
            // Scoring: 2000 plus 10 per second under four minutes; 90 seconds gives 3500.
            TimeSpan timeBonus = TimeSpan.FromMinutes(4) - timeElapsed;
            // time cannot be negative
            if (timeBonus < TimeSpan.Zero)
                timeBonus = TimeSpan.Zero;
            return 2000 + (int)timeBonus.TotalSeconds * 10;
        }
    }
}
