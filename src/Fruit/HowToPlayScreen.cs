/*
 * Shows one of three instruction pages. HandleInput pages left and right with the d-pad or the
 * shoulder buttons, and leaves the screen on cancel. It keeps currentPageIndex between 0 and 2 by
 * refusing to step past either end. Draw uses that index to pick the page texture, centers it
 * slightly below the middle of the screen, and draws arrow cursors only on the sides where another
 * page exists.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class HowToPlayScreen : GameScreen
    {
        private int currentPageIndex;

        public HowToPlayScreen()
        {
            this.ControllerUIHelper.AddBackUIElement();
        }

        public override void HandleInput(InputState input)
        {
            // Cancel is checked first, so if it is pressed together with a direction the screen
            // closes and the page does not turn.
            if (input.MenuCancel)
            {
                AudioManager.PlayCue(AudioCues.MenuSelect);
                ExitScreen();
            }
            else if ((input.MenuLeft || input.IsNewButtonPress(Buttons.LeftShoulder)) && currentPageIndex > 0)
            {
                currentPageIndex--;
                AudioManager.PlayCue(AudioCues.MenuMove);
            }
            else if ((input.MenuRight || input.IsNewButtonPress(Buttons.RightShoulder)) && currentPageIndex != 2)
            {
                currentPageIndex++;
                AudioManager.PlayCue(AudioCues.MenuMove);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            float screenCenterX = FruitGame.Device.Viewport.Width / 2;
            float screenCenterY = FruitGame.Device.Viewport.Height / 2;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            // Draw the title
            float halfWidth = FruitGame.Device.Viewport.Width / 2;
            float halfHeight = FruitGame.Device.Viewport.Height / 2;

            Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, "How to Play", new Vector2(halfWidth, 75), Color.White);

            // Draw the instruction page
            Texture2D screen = Textures.InstructionTextures[currentPageIndex];
            // Centering example: a 600x400 page on a 1280x720 viewport is drawn at (340, 180),
            // i.e. 640-300 and 360-200+20.
            spriteBatch.Draw(screen, new Vector2(screenCenterX - screen.Width / 2, screenCenterY - screen.Height / 2 + 20), Color.White);

            if (currentPageIndex != 0)
            {
                // The left arrow is the cursor texture flipped horizontally. Its point (15,15) is
                // placed at x=180 on the vertical middle, and the right arrow mirrors this at
                // x=1080.
                spriteBatch.Draw(Textures.MenuCursorTexture, new Vector2(180, halfHeight), null, Color.White, 0,
                    new Vector2(15, 15), 1f, SpriteEffects.FlipHorizontally, 0f);
            }

            if (currentPageIndex != 2)
            {
                spriteBatch.Draw(Textures.MenuCursorTexture, new Vector2(1080, halfHeight), null, Color.White, 0,
                    new Vector2(15, 15), 1f, SpriteEffects.None, 0f);
            }

            // Controller hints are drawn only while this screen is the active one.
            if (IsActive)
            {
                ControllerUIHelper.DrawUIElements(spriteBatch);
            }

            spriteBatch.End();
        }
    }
}
