using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Abstract base class for defining a mode where the player is given a goal
    /// to collect a certain amount of fruit.
    /// </summary>
    public abstract class CollectFruitQuest : Quest
    {
        /// <summary>
        /// The TimeSpan representing the time this quest has elapsed.
        /// </summary>
        protected TimeSpan totalElapsed = TimeSpan.Zero;

        /// <summary>
        /// Returns the name of the quest
        /// </summary>
        public abstract override string Name { get; }


        /// <summary>
        /// Gets the description of the quest.
        /// </summary>
        public abstract override string Description { get; }


        /// <summary>
        /// Gets the type of fruit to collect
        /// </summary>
        public abstract FruitTypes FruitTypeToCollect { get; }


        /// <summary>
        /// Gets the number to collect
        /// </summary>
        public abstract int NumberOfFruitToCollect { get; }


        /// <summary>
        /// Gets the score of this quest. The score is determined by the amount
        /// of time that the user took to complete this quest.
        /// </summary>
        public abstract override long GetScore();


        /// <summary>
        /// Elapsed time keeps accumulating every update, even after the goal has been reached.
        /// </summary>
        public override void Update(FruitGame game, Player player, GameTime gameTime)
        {
            // increase the elapsed time
            totalElapsed += gameTime.ElapsedGameTime;

            // update the progress
            int collectedFruit = player.GetCollectedFruit(FruitTypeToCollect);
            // Capping at 100 keeps an overshoot from showing more than 100.
            if (collectedFruit >= NumberOfFruitToCollect)
            {
                progress = 100;
            }
            else
            {
                // This truncates, so 29 of 30 gives 96, and 100 is reached only through the branch
                // above.
                progress = (int)(((float)collectedFruit / NumberOfFruitToCollect) * 100.0f);
            }
        }
    }
}
