// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, the Xbox sign-in, guide and billing
// service that MonoGame lacks. Player one is signed in as a local profile named after the OS user
// and nobody else is; ShowSignIn signs nobody in; the game is always in trial (only a test may set
// SimulateTrialMode) and ShowMarketplace sells nothing.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode
    {
        None = 0,
        UsingMenus = 1,
        Paused = 2,
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Gamer.Game = game;
        }
    }

    public static class Guide
    {
        private static bool simulateTrialMode = true;

        /// <summary>
        /// Nothing is ever bought, so the game stays in trial unless a test's own call says otherwise.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>
        /// There is no guide overlay, so it is never on screen.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            StorageSelection result = new StorageSelection(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new Storage.StorageDevice();
        }

        private class StorageSelection : IAsyncResult
        {
            private readonly object state;
            private readonly ManualResetEvent waitHandle = new ManualResetEvent(true);

            public StorageSelection(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public abstract class Gamer
    {
        internal static Game Game;
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers =
        {
            new SignedInGamer(PlayerIndex.One, Environment.UserName), null, null, null
        };

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        /// <summary>
        /// Signs the profile on that pad out, as the dashboard would, and raises SignedOut.
        /// </summary>
        public void SignOut(PlayerIndex index)
        {
            SignedInGamer gamer = gamers[(int)index];
            if (gamer == null)
                return;
            gamers[(int)index] = null;
            SignedInGamer.RaiseSignedOut(gamer);
            gamers[(int)index] = new SignedInGamer(index, gamer.Gamertag);
        }
    }

    public class SignedInGamer : Gamer
    {
        private readonly GamerPrivileges privileges = new GamerPrivileges();
        private readonly GamerPresence presence = new GamerPresence();
        private GamerProfile profile;

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer(PlayerIndex playerIndex, string gamertag)
        {
            PlayerIndex = playerIndex;
            Gamertag = gamertag;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        public GamerPresence Presence
        {
            get { return presence; }
        }

        /// <summary>
        /// The local profile's picture is a blank 64x64 placeholder.
        /// </summary>
        public GamerProfile GetProfile()
        {
            if (profile == null)
            {
                Texture2D picture = new Texture2D(Game.GraphicsDevice, 64, 64);
                Color[] pixels = new Color[64 * 64];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = Color.SteelBlue;
                picture.SetData(pixels);
                profile = new GamerProfile(picture);
            }
            return profile;
        }

        internal static void RaiseSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerProfile
    {
        internal GamerProfile(Texture2D gamerPicture)
        {
            GamerPicture = gamerPicture;
        }

        public Texture2D GamerPicture { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }
}
