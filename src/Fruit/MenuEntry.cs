using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// The screen that this entry is a part of.
        /// </summary>
        private MenuScreen owner;

        /// <summary>
        /// Text help when selected. By default, no text help is present, but specific
        /// MenuEntry's may derive and set their own value.
        /// </summary>
        private string helpText;

        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        protected string text;
        #region Properties

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// </summary>
        /// <remarks>
        /// The entries transition out of the selection effect when they are deselected.
        /// </remarks>
        protected float selectionFade;

        // is this entry hooked up to receive input processing?
        private bool hasInputFocus = false;
        public bool HasInputFocus
        {
            get { return hasInputFocus; }
            set { hasInputFocus = value; }
        }

        /// <summary>
        /// Gets the screen that this entry is a part of.
        /// </summary>
        public MenuScreen Owner { get { return owner; } }
        #endregion

        #region Events

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<EventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            // Handlers run before the select sound plays.
            if (Selected != null)
                Selected(this, EventArgs.Empty);

            AudioManager.PlayCue(AudioCues.MenuSelect);
        }
        #endregion

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(MenuScreen owner, string text)
        {
            this.owner = owner;
            this.text = text;
        }


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // selectionFade is clamped to 0..1; at 60 frames per second each step is about 0.067,
            // so a full fade takes about a quarter second.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Allows menu entry to handle input
        /// </summary>
        public virtual void HandleInput(InputState input)
        {
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in yellow, otherwise white.
            Color color = isSelected ? Color.Goldenrod : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // pulsate ranges from 0 to 2, so at full selection the scale swings between 1.0 and
            // 1.1.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = Color.FromNonPremultiplied(color.R, color.G, color.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = Fonts.MenuFont;
            Vector2 size = font.MeasureString(text);
            // The origin centres the text horizontally on position and vertically on half the line
            // spacing.
            Vector2 origin = new Vector2(size.X / 2, font.LineSpacing / 2);
            spriteBatch.DrawString(font, text, position, color, 0, origin, scale, SpriteEffects.None, 0);

            // Derived entries can suppress these cursors by overriding DrawMenuCursor.
            if (isSelected && DrawMenuCursor)
            {
                // draw cursors
                Vector2 leftCursor = new Vector2(position.X - (size.X/2) - 35, position.Y);
                // The cursor origin (15, 15) is used as the pivot, so the cursors are centred on
                // their points 35 pixels outside the text; the right one is mirrored.
                spriteBatch.Draw(Textures.MenuCursorTexture, leftCursor, null, Color.White, 0f, new Vector2(15f, 15f),
                                 scale, SpriteEffects.None, 0f);

                Vector2 rightCursor = new Vector2(position.X + (size.X / 2) + 35, position.Y);
                spriteBatch.Draw(Textures.MenuCursorTexture, rightCursor, null, Color.White, 0f, new Vector2(15f, 15f),
                                 scale, SpriteEffects.FlipHorizontally, 0f);
            }
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Height is one line of the menu font whatever the text length.
            return Fonts.MenuFont.LineSpacing;
        }

        public string HelpText
        {
            get { return helpText; }
            set { helpText = value; }
        }

        public virtual bool DrawMenuCursor
        {
            get { return true; }
        }
    }
}
