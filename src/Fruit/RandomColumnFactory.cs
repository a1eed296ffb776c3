using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Builds columns of three random fruits, never all the same kind.
    /// </summary>
    public class RandomColumnFactory : IColumnFactory
    {
        // Shared random number generator used to generate random fruit numbers.
        private static Random rand;

        #region IColumnFactory Members

        /// <summary>
        /// This method is used to make new columns containing random FruitTypes. 
        /// </summary>
        /// <returns>A Column with three random fruits.</returns>
        public Column MakeColumn(Player player)
        {
            FruitTypes[] fruits = new FruitTypes[3];

            // Rerolls whole columns until at least one fruit differs. With three kinds, a roll is
            // all one kind 1 time in 9.
            do
            {
                fruits[0] = GetRandomFruitType(player);
                fruits[1] = GetRandomFruitType(player);
                fruits[2] = GetRandomFruitType(player);
            }
            while (this.AreAllSame(fruits));

            return new Column(fruits);
        }

        private Boolean AreAllSame(FruitTypes[] fruits)
        {
            return (fruits[0] == fruits[1] && fruits[0] == fruits[2]);
        }

        /// <summary>
        /// Generate a random fruit type, taking into account the player's level.
        /// </summary>
        public static FruitTypes GetRandomFruitType(Player player)
        {
            if (rand == null)
            {
                // Seeded once, on first use, from the current millisecond (0 to 999), and shared
                // by all callers.
                rand = new Random(DateTime.Now.Millisecond);
            }

            int maxValue = 4;

            // Figure out how many different type of fruits will show
            // up in the game.
            if (player.Level >= 5 && player.Level < 10)
            {
                maxValue = 5;
            }
            else if (player.Level >= 10 && player.Level < 20)
            {
                maxValue = 6;
            }
            else if (player.Level >= 20)
            {
                maxValue = 7;
            }

            // The upper bound of Random.Next is exclusive, and 0 is never returned. Below level 5
            // this gives kinds 1 to 3, at levels 5 to 9 it gives 1 to 4, at 10 to 19 it gives 1 to
            // 5, and from 20 up 1 to 6.
            return (FruitTypes)rand.Next(1, maxValue);
        }

        public static FruitTypes GetRandomFruitType()
        {
            if (rand == null)
            {
                rand = new Random(DateTime.Now.Millisecond);
            }

            int maxValue = 7;

            // Ignores level and picks from kinds 1 to 6.
            return (FruitTypes)rand.Next(1, maxValue);
        }
        #endregion
    }
}
