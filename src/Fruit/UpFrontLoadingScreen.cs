/*
 * Shows an animated loading message and a spinning apple while the game's textures load, then
 * hands over to the background screen. LoadContent loads the font and apple image it needs for
 * drawing and starts the texture load. Update checks Textures.LoadComplete each frame to decide
 * when to leave.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Fruit
{
    public class UpFrontLoadingScreen : GameScreen
    {
        private string message;
        private int dotTime;
        private int dots;
        private float rotation;
        private Texture2D appleTexture;

        public UpFrontLoadingScreen()
        {
            this.message = "Loading";
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            // The fonts are loaded here, before the texture load starts, because Draw needs the
            // menu font from the first frame.
            Fonts.Load(content);
            appleTexture = content.Load<Texture2D>("Images/apple");
            Textures.BeginLoad(content);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            dotTime++;

            // Every 30 Update calls one more dot is added, cycling from none up to four and then
            // back to plain "Loading".
            if (dotTime >= 30)
            {
                dotTime = 0;
                dots++;

                if (dots > 4)
                {
                    dots = 0;
                }

                this.message = "Loading" + new String('.', dots);
            }

            // Turns the apple by 1.5 degrees, converted to radians, on each Update call.
            this.rotation += 1.5f * (float)Math.PI / 180f;


            if (Textures.LoadComplete)
            {
                this.ExitScreen();
                this.ScreenManager.AddScreen(new BackgroundScreen());
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            Fonts.DrawCenteredText(spriteBatch,
                    Fonts.MenuFont,
                    this.message,
                    new Vector2(FruitGame.Device.Viewport.Width / 2,
                                FruitGame.Device.Viewport.Height / 2),
                    Color.White);
            
            // The apple is drawn 80 pixels below the center at double size, rotating around the
            // point (20, 20) of its texture.
            spriteBatch.Draw(appleTexture,
                new Vector2(FruitGame.Device.Viewport.Width / 2, FruitGame.Device.Viewport.Height / 2 + 80),
                null,
                Color.White,
                this.rotation,
                new Vector2(20, 20),
                2f,
                SpriteEffects.None,
                0);

            spriteBatch.End();
        }
    }
}
