/*
 * Extension methods on PlayerIndex that look up the gamer signed in at that index. When no gamer
 * is signed in there, both return false; otherwise they return that gamer's purchase privilege or
 * Live sign-in state.
 */
namespace TowerDefense
{
    #region Using Statements

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;

    #endregion

    public static class PlayerIndexExtensions
    {
        #region method CanBuyGame
        public static bool CanBuyGame(this PlayerIndex player)
        {
            SignedInGamer g = Gamer.SignedInGamers[player];
            if (g == null)
                return false;

            return g.Privileges.AllowPurchaseContent;
        }

        #endregion

        #region method IsSignedInToLive
        public static bool IsSignedInToLive(this PlayerIndex player)
        {
            SignedInGamer g = Gamer.SignedInGamers[player];
            if (g == null)
                return false;

            return g.IsSignedInToLive;
        }

        #endregion
    }
}
