using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Event arguments carrying the index of the player who accepted a message box.
    /// </summary>
    public class MessageBoxAcceptedEventArgs : EventArgs
    {
        /// <summary>
        /// Records which controller confirmed, so callers can tie later input to that player.
        /// </summary>
        private PlayerIndex playerIndex;

        public MessageBoxAcceptedEventArgs(PlayerIndex index)
        {
            playerIndex = index;
        }

        /// <summary>
        /// Gets the index of the player who accepted.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
