// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox Live guide, sign-in and
// marketplace). There is no sign-in or billing service here: nobody is signed in, nothing can be
// bought, and the game stays in trial mode unless a test's own call sets SimulateTrialMode.
// The storage device selector completes at once with the one local storage device.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Thrown when the guide is asked to open while it is already open.
    /// </summary>
    public class GuideAlreadyVisibleException : Exception
    {
    }

    /// <summary>
    /// The system guide: trial state, sign-in, marketplace and storage device selection.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// Billing answers unpaid: only a test sets this to false.
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// The guide never shows a window of its own here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// No sign-in service: nobody gets signed in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// No marketplace: no purchase can be made, the trial stays.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            SelectorResult result = new SelectorResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return StorageDevice.Local;
        }

        class SelectorResult : IAsyncResult
        {
            readonly object state;
            readonly ManualResetEvent handle = new ManualResetEvent(true);

            public SelectorResult(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return handle; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    /// <summary>
    /// What a signed-in profile may do.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// The profiles signed in on this machine: none, as there is no sign-in service.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>
    /// A profile signed in on one controller.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        readonly GamerPrivileges privileges = new GamerPrivileges();

        public GamerPrivileges Privileges { get { return privileges; } }

        public bool IsSignedInToLive { get; internal set; }
    }

    /// <summary>
    /// The signed-in profiles by controller; null where nobody is signed in.
    /// </summary>
    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }
    }
}
