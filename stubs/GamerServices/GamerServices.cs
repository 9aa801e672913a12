// STAND-IN for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox LIVE), which MonoGame
// does not have and no registry serves. It is not LIVE: it holds only the members the game
// calls. The game is always a trial here; only a test's own call to Guide.SimulateTrialMode
// turns that off. The marketplace buys nothing, and sign-in signs local profiles in.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Does nothing; it stays in Components because the screens count it in their indices.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool simulateTrialMode = true;

        /// <summary>
        /// True unless a test has set SimulateTrialMode off: nothing here can buy the game.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>
        /// No Guide overlay is ever shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The marketplace buys nothing, so the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Signs a local profile in on each of the first paneCount pads.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int i = 0; i < paneCount && i < 4; i++)
            {
                if (Gamer.SignedInGamers[(PlayerIndex)i] == null)
                    Gamer.SignedInGamers.SignIn(new SignedInGamer("Player" + (i + 1), (PlayerIndex)i));
            }
        }

        /// <summary>
        /// The selector completes at once, choosing the one device there is: the user's home.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new SelectorResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        class SelectorResult : IAsyncResult
        {
            object state;
            ManualResetEvent handle = new ManualResetEvent(true);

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

    public class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        string gamertag;

        public Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        public string Gamertag
        {
            get { return gamertag; }
        }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        PlayerIndex playerIndex;
        GamerPrivileges privileges = new GamerPrivileges();

        public SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }
    }

    public class GamerPrivileges
    {
        /// <summary>
        /// A local profile may ask the marketplace; the marketplace still sells nothing.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Who is signed in on each pad; null where nobody is.
    /// </summary>
    public class SignedInGamerCollection
    {
        SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(SignedInGamer gamer)
        {
            gamers[(int)gamer.PlayerIndex] = gamer;
        }
    }
}
