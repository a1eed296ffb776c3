using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    public class MessageBoxScreen : GameScreen
    {
        #region Fields

        private string message;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the user selects ok.
        /// </summary>
        public event EventHandler<MessageBoxAcceptedEventArgs> Accepted;

        /// <summary>
        /// Event raised when the user cancels the message box.
        /// </summary>
        public event EventHandler<EventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            // With usage text, two extra lines are appended, which enlarges the measured box.
            if (includeUsageText)
            {
                this.message = message + "\nA = Yes\nB = No";
            }
            else
            {
                this.message = message;
            }

            // As a popup, the screens underneath keep drawing and are darkened in Draw.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // We can accept the choice if anybody presses A
            // check if any player pressed a button
            for (int i = 0; i < InputState.MaxInputs; i++)
            {
                // Only the first of the four controllers found pressing select fires Accepted, and
                // then input handling stops.
                if (input.IsMenuSelect((PlayerIndex)i))
                {
                    if (Accepted != null)
                        Accepted(this, new MessageBoxAcceptedEventArgs((PlayerIndex)i));

                    ExitScreen();
                    return;
                }
            }

            if (input.MenuCancel)
            {
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);

                ExitScreen();
            }
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = Fonts.MenuFont;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centring uses the whole multi-line message size from MeasureString.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                                          (int)textPosition.Y - 16,
                                                                          (int)textSize.X + 64,
                                                                          (int)textSize.Y + 32);

            // Fade the popup alpha during transitions.
            Color color = Color.FromNonPremultiplied(255, 255, 255, TransitionAlpha);

            // This screen opens and closes its own batch, unlike menu entries, which draw into a
            // batch begun by their screen.
            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(Textures.GradientTexture, backgroundRectangle, color);

            // Draw the message box text.
            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();
        }
        #endregion
    }
}
