using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;
using Microsoft.Xna.Framework.Storage;
using System.Threading;
using System.IO;
using System.Xml.Serialization;

namespace Fruit
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class FruitGame : Microsoft.Xna.Framework.Game
    {
        private const string TitleName = "FruitAttack";

        private static GraphicsDeviceManager graphics;
        
        private static bool gameLoaded = false;

        private static bool saving = false;
        private static readonly object saveLock = new object();
        private static GameSaveData saveData = new GameSaveData();
        private static Stack<GamerPresenceMode> presenceStack = new Stack<GamerPresenceMode>();

        static ScreenManager screenManager;
        static StorageDevice storageDevice = null;

        public FruitGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";

            Window.Title = "Fruit Attack";
            
            // Create the screen manager component.
            screenManager = new ScreenManager(this);

            Components.Add(screenManager);

            // Activate the first screens.
            screenManager.AddScreen(new UpFrontLoadingScreen());

            // Initialize the audio manager
            AudioManager.Initialize(this,
                @"Content\Audio\FruitAudio.xgs",
                @"Content\Audio\Wave Bank.xwb",
                @"Content\Audio\Sound Bank.xsb");

            
            // create the gamer services component, which provides gamer-specific 
            // services (achievements, presence, etc.)
            GamerServicesComponent gamerServices = new GamerServicesComponent(this);

            this.Components.Add(gamerServices);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
			base.Initialize();

            // subscribe to the SignedOut event with the default SignedInGamer. 
            // note that in this sample, we don't explicitly sign in any gamers,
            // the gamer that's signed in to Live in the Dashboard 'just shows up' 
            // inside the gamer services layer.

            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        /// <summary>
        /// The SignedOut event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // remove the local reference to the SignedInGamer that just signed out
            if ( UserManager.MainUser != null && UserManager.MainUser.PlayerIndex == e.Gamer.PlayerIndex )
            {
                UserManager.MainUser = null;
            }
            else if ( UserManager.SecondaryUser != null && UserManager.SecondaryUser.PlayerIndex == e.Gamer.PlayerIndex )
            {
                UserManager.SecondaryUser = null;
            }

            // Removes all the screens and adds the background/backing screens again.
            LoadingScreen.Load(screenManager, true, new BackgroundScreen());
        }

        public static void BeginGetStorageDevice()
        {
            Guide.BeginShowStorageDeviceSelector(
                new AsyncCallback(GetDevice), null);
        }

        static void GetDevice(IAsyncResult result)
        {
            storageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Check to see if the current user is allowed to do purchase Content. If so show the content, 
        /// if not then tell them so.
        /// </summary>
        public static void ShowMarketplaceOffer()
        {
            if ( UserManager.MainUser != null )
            {
                if ( UserManager.MainUser.Gamer != null && UserManager.MainUser.Gamer.Privileges.AllowPurchaseContent )
                {
                    Guide.ShowMarketplace(UserManager.MainUser.PlayerIndex);
                }
                else
                {
                    // The profile cannot purchase content.
                    screenManager.AddScreen(new MessageBoxScreen("Sorry, your profile does not allow you to purchase content.", false));
                }
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Set up our fonts.
            Fonts.Load(Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            SaveGame();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            // draw our screens
            base.Draw(gameTime);
        }


        /// <summary>
        /// A way to perform an asynchronous save.
        /// </summary>
        public static void BeginSaveGame()
        {
            // Create a thread that will save the current game.
            Thread thread = new Thread(() =>
            {
                SaveGame();
            });

            // Now start the thread.
            thread.Start();
        }

        /// <summary>
        /// Saves the user's game
        /// </summary>
        public static void SaveGame()
        {
            // get the save file path
            string saveFilename = GetSaveFilename();
            if (string.IsNullOrEmpty(saveFilename))
            {
                // we don't have a signed in player, do nothing
                return;
            }

            // one save at a time, whatever thread asks
            lock (saveLock)
            {
                if (saving)
                {
                    return;
                }

                saving = true;
            }

            // Test if the storage device is connected.
            if ( storageDevice != null && storageDevice.IsConnected )
            {
                using ( StorageContainer container = storageDevice.OpenContainer(TitleName) )
                {
                    string filePath = Path.Combine(container.Path, saveFilename);

                    // create or overwrite an old save
                    using (FileStream stream = File.Open(filePath, FileMode.Create, FileAccess.Write))
                    {
                        try
                        {
                            // write the save game data - it's small so we won't need to 
                            // use an asynchronous write.
                            XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
                            serializer.Serialize(stream, SaveData);
                        }
                        catch 
                        {
                        }
                    }
                }
            }

            saving = false;
        }

        /// <summary>
        /// Sets the filename of the save file to the user's gamertag
        /// </summary>
        /// <returns></returns>
        private static string GetSaveFilename()
        {
            if ( UserManager.MainUser != null )
            {
                return string.Format("{0}.sav", UserManager.MainUser.Gamertag);
            }

            return string.Empty;
        }

        /// <summary>
        /// Loads the savegame asynchronously.
        /// </summary>
        /// <param name="mainPlayerIndex"></param>
        public static void BeginLoadGame( PlayerIndex mainPlayerIndex )
        {
            gameLoaded = false;

            // Create a thread that will load the current game.
            Thread thread = new Thread(() =>
            {
                LoadGame(mainPlayerIndex);
            });

            // Now start the thread.
            thread.Start();
        }

        /// <summary>
        /// Loads the user's game
        /// </summary>
        public static void LoadGame( PlayerIndex mainPlayerIndex )
        {
            // set the local signed in gamer reference
            SignedInGamer gamer = Gamer.SignedInGamers[mainPlayerIndex];

            UserManager.MainUser = new User(gamer);

            // Test if the storage device is connected
            if ( storageDevice != null && storageDevice.IsConnected )
            {
                using ( StorageContainer container = storageDevice.OpenContainer(TitleName) )
                {
                    // get the save file path
                    string filename = Path.Combine(container.Path, GetSaveFilename());

                    if (File.Exists(filename))
                    {
                        FileStream stream = File.Open(filename, 
                            FileMode.Open, FileAccess.Read);

                        XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));

#if !DEBUG
                        try
                        {
#endif
                            saveData = (GameSaveData)serializer.Deserialize(stream);

                            // close the file
                            stream.Close();

                            AudioManager.SetMusicVolume(saveData.MusicVolume);
                            AudioManager.SetSoundEffectsVolume(saveData.EffectsVolume);
                            
#if !DEBUG
                        }
                        catch
                        {
                            // if there was a problem with the save, close our 
                            // variables, delete the savegame, and move on, using a default
                            // saveData.
                            stream.Close();
                            File.Delete(filename);

                            saveData = new GameSaveData();
                        }
#endif
                    }
                }
            }

            gameLoaded = true;
        }

        private static void DumpFileStream(FileStream stream)
        {
            byte[] bytes = new byte[stream.Length];

            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(bytes, 0, (int)stream.Length);

            for (int i = 0; i < bytes.Length; i++)
            {
                Debug.WriteLine(bytes[i].ToString("X"));
            }
        }

        public static void SetPresence( GamerPresenceMode presence )
        {
            if (UserManager.MainUser != null && UserManager.MainUser.Gamer != null)
            {
                UserManager.MainUser.Gamer.Presence.PresenceMode = presence;
            }

            if ( UserManager.SecondaryUser != null && UserManager.SecondaryUser.Gamer != null )
            {
                UserManager.SecondaryUser.Gamer.Presence.PresenceMode = presence;
            }
        }

        public static void PushPresence(GamerPresenceMode presence)
        {
            presenceStack.Push(presence);
            SetPresence(presence);
        }

        public static void PopPresence()
        {
            presenceStack.Pop();

            if (presenceStack.Count > 0)
            {
                GamerPresenceMode currentMode = presenceStack.Peek();
                SetPresence(currentMode);
            }
            else
            {
                SetPresence(GamerPresenceMode.None);
            }
        }

        public static GameSaveData SaveData
        {
            get { return saveData; }
        }


        public static GraphicsDevice Device
        {
            get { return graphics.GraphicsDevice; }
        }

        public static bool GameLoaded
        {
            get { return gameLoaded; }
        }

        public static bool HasStorageDevice
        {
            get { return storageDevice != null; }
        }
        
		/// <summary>
		/// Gets whether or not the game is in trial mode.
		/// </summary>
	    public static bool IsTrialMode
	    {
			get { return Guide.IsTrialMode; }
	    }
    }
}
