using System;
using Microsoft.Xna.Framework;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// Custom EventArgs which includes the PlayerIndex of the player this event is for
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="playerIndex">The PlayerIndex of the player for whom the event was raised</param>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Property that gets the PlayerIndex of the player that caused or is affected by the event
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
        /// <summary>
        /// Set only in the constructor and exposed read-only, so handlers always see the player the
        /// event was raised for.
        /// </summary>
        PlayerIndex playerIndex;
    }
}
