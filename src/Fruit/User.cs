using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// A person at a pad: a signed-in gamer, or a local player two who is not signed in (no Gamer
    /// and no picture).
    /// </summary>
    public class User
    {
        private SignedInGamer gamer;
        private string gamertag;
        private PlayerIndex playerIndex;
        private Texture2D gamerPicture;

        public User(SignedInGamer gamer)
        {
            this.gamer = gamer;
            this.gamertag = gamer.Gamertag;
            this.playerIndex = gamer.PlayerIndex;
            this.gamerPicture = gamer.GetProfile().GamerPicture;
        }

        public User(string name, PlayerIndex playerIndex)
        {
            this.gamertag = name;
            this.playerIndex = playerIndex;
        }

        public SignedInGamer Gamer
        {
            get { return gamer; }
        }

        public string Gamertag
        {
            get { return gamertag; }
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public Texture2D GamerPicture
        {
            get { return gamerPicture; }
        }
    }

    /// <summary>
    /// The user who started the game at the title, and the player two who joined.
    /// </summary>
    public static class UserManager
    {
        private static User mainUser;
        private static User secondaryUser;

        public static User MainUser
        {
            get { return mainUser; }
            set { mainUser = value; }
        }

        public static User SecondaryUser
        {
            get { return secondaryUser; }
            set { secondaryUser = value; }
        }
    }
}
