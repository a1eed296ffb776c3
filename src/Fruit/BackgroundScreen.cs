using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// Draws the background art behind the menus and stays drawn while they cover it. Alone, it is
    /// the title: Start opens the storage device and loads the save of the pad that pressed it,
    /// then shows the main menu.
    /// </summary>
    public class BackgroundScreen : GameScreen
    {
        /// <summary>
        /// The pad that pressed Start; null while the title waits for it.
        /// </summary>
        private PlayerIndex? startingPlayer;
        private bool loadStarted;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            AudioManager.PushMusic(AudioCues.MenuMusic);
        }

        /// <summary>
        /// Passes false for coveredByOtherScreen, so the menus never hide this screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);

            if (startingPlayer == null)
                return;

            if (!loadStarted && FruitGame.HasStorageDevice)
            {
                FruitGame.BeginLoadGame(startingPlayer.Value);
                loadStarted = true;
            }
            else if (loadStarted && FruitGame.GameLoaded)
            {
                startingPlayer = null;
                loadStarted = false;
                ScreenManager.AddScreen(new MainMenuScreen());
            }
        }

        public override void HandleInput(InputState input)
        {
            if (startingPlayer != null || ScreenManager.GetScreens().Length != 1)
                return;

            for (int i = 0; i < InputState.MaxInputs; i++)
            {
                PlayerIndex playerIndex = (PlayerIndex)i;

                if (input.IsMenuSelect(playerIndex))
                {
                    // only a signed-in profile can start, since its save is named after it
                    if (Gamer.SignedInGamers[playerIndex] == null)
                    {
                        if (!Guide.IsVisible)
                            Guide.ShowSignIn(1, false);
                        return;
                    }

                    AudioManager.PlayCue(AudioCues.MenuSelect);
                    startingPlayer = playerIndex;
                    FruitGame.BeginGetStorageDevice();
                    return;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.Draw(Textures.BackgroundTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), color);

            // the title art and the prompt show only while no menu is open
            if (ScreenManager.GetScreens().Length == 1)
            {
                Texture2D title = Textures.TitleTexture;
                spriteBatch.Draw(title, new Vector2((viewport.Width - title.Width) / 2, 120), color);

                if (startingPlayer == null)
                {
                    Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, "Press Start",
                        new Vector2(viewport.Width / 2, 520), color);
                }
            }

            spriteBatch.End();
        }
    }
}
