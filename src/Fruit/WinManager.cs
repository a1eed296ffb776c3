/*
 * Keeps the shared score of a multi-round match: each player's round wins, the wins needed and the
 * current round number. Initialize resets all three for a new match.
 */
namespace Fruit
{
    public static class WinManager
    {
        private static int player1WinCount;
        private static int player2WinCount;
        /// <summary>
        /// This value is used until Initialize sets another one.
        /// </summary>
        private static int numberToWin = 2;
        private static int round = 1;

        public static void Initialize(int numberToWin)
        {
            WinManager.numberToWin = numberToWin;
            player1WinCount = player2WinCount = 0;
            round = 1;
        }

        public static int Player1WinCount 
        {
            get
            {
                return player1WinCount;
            }
            
            set 
            {
                player1WinCount = value;
            }
        }

        public static int Player2WinCount 
        {
            get
            {
                return player2WinCount;
            }

            set
            {
                player2WinCount = value;
            }
        }

        public static bool HasPlayer1Won 
        {
            // A player has won only when the count equals the target exactly, so for a target of 2
            // the second win makes this true.
            get { return (player1WinCount == numberToWin); }
        }

        public static bool HasPlayer2Won
        {
            get { return (player2WinCount == numberToWin); }
        }

        public static int Round
        {
            get
            {
                return WinManager.round;
            }

            set
            {
                WinManager.round = value;
            }
        }
    }
}
