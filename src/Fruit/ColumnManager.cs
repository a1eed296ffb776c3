using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Supplies falling columns. queues[0] belongs to player one and queues[1] to player two.
    /// </summary>
    public static class ColumnManager
    {
        // Shared factory used to create new random columns.
        private static IColumnFactory columnFactory;

        // Store the next few columns that are coming down.
        private static Queue<Column>[] queues = new Queue<Column>[2];

        // Reference to the next column to be sent.
        private static Column nextColumn;

        // Shared column used to represent the currently falling column.
        private static Column currentColumn;

        // How many players there are.
        private static int numPlayers;

        // Reference to the player data used for leveling up and checking for matches.
        static Player player1;
        private static Player player2;

        /// <summary>
        /// Initializes the manager by deciding what kind of column factory we are going to use.
        /// By default we use a random column factory.
        /// </summary>
        public static void Initialize(Player player1, Player player2)
        {
            ColumnManager.player1 = player1;
            ColumnManager.player2 = player2;

            columnFactory = new RandomColumnFactory();

            // Reinitialize each of the queues so we can put new columns in.
            // queues[0] is player 1's upcoming columns.
            queues[(int)PlayerIndex.One] = new Queue<Column>();
            // queues[1] is player 2's upcoming columns.
            queues[(int)PlayerIndex.Two] = new Queue<Column>();

            // Generate the first columns to be sent out to each player.
            currentColumn = columnFactory.MakeColumn(player1);
            // New columns always use player1's level, in both one- and two-player play.
            nextColumn = columnFactory.MakeColumn(player1);

            // Enqueue the two column objects. This will allow us to use a reference to an older column
            // later to represent the "current" column because we will create additional fruit columns
            // and enqueue them for later use.
            queues[(int)PlayerIndex.One].Enqueue(currentColumn);
            queues[(int)PlayerIndex.One].Enqueue(nextColumn);
            // Both queues start with the same two column objects. GetFallingColumn hands out
            // clones, so the shared originals are never changed by the players.
            queues[(int)PlayerIndex.Two].Enqueue(currentColumn);
            queues[(int)PlayerIndex.Two].Enqueue(nextColumn);
        }

        /// <summary>
        /// Get a fruit column to be used in the game.
        /// </summary>
        /// <returns>Returns a fruit column that the game can then display in the next area. </returns>
        public static Column GetFallingColumn(PlayerIndex playerIndex)
        {
            // First check if we are playing against another player.
            // Key of note here is that we are actually dequeueing the next column
            // that is coming out of the queue.
            if (numPlayers > 1)
            {
                // In versus play each new column goes to both queues, so both players get the same
                // sequence. A queue grows while the other player takes columns: if player one
                // takes three and player two none, player two's queue holds five.
                currentColumn = queues[(int)playerIndex].Dequeue();

                nextColumn = columnFactory.MakeColumn(player1);

                queues[(int)PlayerIndex.One].Enqueue(nextColumn);
                queues[(int)PlayerIndex.Two].Enqueue(nextColumn);
            }
            else
            {
                // Dequeue and enqueue keep this queue at two columns.
                currentColumn = queues[(int)playerIndex].Dequeue();

                nextColumn = columnFactory.MakeColumn(player1);

                queues[(int)playerIndex].Enqueue(nextColumn);
            }

            // Make a clone copy of the falling column and return it to whoever called us.
            return (Column)currentColumn.Clone();
        }

        /// <summary>
        /// Returns a reference to the ColumnManager's current "next" column in line.
        /// </summary>
        /// <returns>A reference to the ColumnManager's "next" column in line.</returns>
        public static Column GetNextColumn(PlayerIndex playerIndex)
        {
            // After GetFallingColumn this is the column that follows the one just returned.
            // Initialize must have run, or the queue does not exist.
            return queues[(int)playerIndex].Peek();
        }

        /// <summary>
        /// Not reset by Initialize. Its default 0 takes the one-player path.
        /// </summary>
        public static int NumPlayers
        {
            get
            {
                return numPlayers;
            }
            set
            {
                numPlayers = value;
            }
        }

    }
}
