using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Base abstract class for defining a quest mode within the game. Each type of quest should
    /// have its own derived class, with unique methods to check if the quest is completed, failed, etc.
    /// </summary>
    public abstract class Quest
    {
        /// <summary>
        /// The variable progress is used to track the state of the quest. Progress represents the
        /// percent complete, so when it reaches 100, the quest is inherently completed. The logic
        /// to track the completion of the quest is implemented using this variable and can be accessed
        /// via the Progress property
        /// </summary>
        protected int progress;


        protected Quest()
        {
        }



        /// <summary>
        /// Returns the name of the Quest.
        /// </summary>
        public abstract string Name { get; }


        /// <summary>
        /// Gets the description of the Quest.
        /// </summary>
        public abstract string Description { get; }


        /// <summary>
        /// Update the quest.
        /// </summary>
        public abstract void Update(FruitGame game, Player player, GameTime gameTime);


        /// <summary>
        /// Starts the quest.
        /// </summary>
        public abstract void Start(ScreenManager screenManager);


        /// <summary>
        /// Gets the score of the player at the point when the progress equals 100 (completion)
        /// </summary>
        public abstract long GetScore();


        /// <summary>
        /// Gets the progress of the quest.
        /// </summary>
        public int Progress
        {
            // Derived quests set this in Update, either capped at 100 or truncated by an int cast.
            get { return progress; }
        }

        /// <summary>
        /// Resets the progress of the quest back to zero.
        /// </summary>
        public void ResetProgress()
        {
            // Only progress is cleared; elapsed or remaining time in derived quests is left as it
            // is.
            progress = 0;
        }
    }
}
