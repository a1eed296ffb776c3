/*
 * Returns a random line from one of four fixed lists, chosen by TauntTypes. Any other type gets an
 * empty string.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public static class TauntManager
    {
        /// <summary>
        /// The array sizes are given explicitly, so the count in brackets must match the number of
        /// strings listed.
        /// </summary>
        private static string[] comboTaunts = new string[3]
        {
            "Watch this!",
            "Hehe!",
            "Look out!"
        };

        private static string[] introTaunts = new string[5]
        {
            "Let's rumble!",
            "Ready?",
            "Game on!",
            "Hello.",
            "You again?"
        };

        private static string[] badConditionTaunts = new string[6]
        {
            "Oh no!",
            "Ouch!",
            "!",
            "!?",
            "My circuits!",
            "Error!"
        };


        private static string[] attackTaunts = new string[2]
        {
            "Take that!",
            "HaHa!"
        };

        public static string GetTaunt(TauntTypes type)
        {
            switch (type)
            {
                case TauntTypes.IntroTaunt:
                    // Each index stays in range only if RandomBetween with integer bounds never
                    // returns its upper bound, the list's Length.
                    return introTaunts[RandomHelper.RandomBetween(0, introTaunts.Length)];
                case TauntTypes.AttackTaunt:
                    return attackTaunts[RandomHelper.RandomBetween(0, attackTaunts.Length)];
                case TauntTypes.BadConditionTaunt:
                    return badConditionTaunts[RandomHelper.RandomBetween(0, badConditionTaunts.Length)];
                case TauntTypes.ComboTaunt:
                    return comboTaunts[RandomHelper.RandomBetween(0, comboTaunts.Length)];
                default:
                    // An empty string comes back for any value without a case, so callers receive
                    // no text rather than an exception.
                    return string.Empty;
            }
        }
    }
}
