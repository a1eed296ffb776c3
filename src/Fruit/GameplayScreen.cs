using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// Base of the one- and two-player gameplay screens: the players, the mode, and the art
    /// drawn behind and around the grids.
    /// </summary>
    public abstract class GameplayScreen : GameScreen
    {
        protected Player player1;
        protected Player player2;
        protected GameMode gameMode;

        public GameplayScreen(GameMode mode)
        {
            gameMode = mode;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Fills the screen with the background art, and the title art above it when drawTitle is
        /// set.
        /// </summary>
        protected void DrawBackground(SpriteBatch spriteBatch, bool drawTitle)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            spriteBatch.Draw(Textures.BackgroundTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);

            if (drawTitle)
            {
                spriteBatch.Draw(Textures.TitleTexture, new Vector2((viewport.Width - Textures.TitleTexture.Width) / 2, 0), Color.White);
            }
        }

        /// <summary>
        /// Frames each grid with the border art above and below it.
        /// </summary>
        protected void DrawBorders(SpriteBatch spriteBatch)
        {
            foreach (Player player in new Player[] { player1, player2 })
            {
                if (player == null)
                    continue;

                Vector2 position = player.Grid.Position;
                spriteBatch.Draw(Textures.BorderTexture, new Vector2(position.X - 10, position.Y - 25), Color.White);
                spriteBatch.Draw(Textures.BorderTexture, new Vector2(position.X - 10, position.Y + 535), Color.White);
            }
        }

        protected abstract void PauseGameplay();
    }
}
