using System;

namespace Fruit
{
    /// <summary>
    /// Shared random numbers for effects, taunts and the computer's dice.
    /// </summary>
    public static class RandomHelper
    {
        private static Random random = new Random();

        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// The upper bound is left out, so an array's length can be passed.
        /// </summary>
        public static int RandomBetween(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Gives 1 to sides.
        /// </summary>
        public static int ThrowDie(int sides)
        {
            return random.Next(1, sides + 1);
        }
    }
}
