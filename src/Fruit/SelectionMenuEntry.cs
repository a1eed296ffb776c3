using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Fruit
{
    /// <summary>
    /// A menu entry holding multiple items that a user can select from. For example, Difficulty: Easy/Medium/Hard
    /// </summary>
    public class SelectionMenuEntry : MenuEntry
    {
        private string label;
        private string[] items;
        private int selectedItemIndex;

        /// <summary>
        /// Event raised when the selected index changes.
        /// </summary>
        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>
        /// The base text starts empty and is filled by SetMenuText, so items must be non-empty or
        /// reading SelectedItem throws.
        /// </summary>
        public SelectionMenuEntry(MenuScreen owner, string label, string[] items) : base(owner, String.Empty)
        {
            // A colon is appended here, and SetMenuText's format adds another, so the built Text
            // shows two colons; Draw renders only label.
            this.label = label + ":";
            this.items = items;
            SetMenuText();
        }


        // we override HandleInput, since we don't care if the user pressed A or Enter on the keyboard, but rather
        // we want to use the player's controller later. For that reason, just override the left and right
        // buttons, where all raw inputs are captures (also keyboard and mouse controls).
        public override void HandleInput(InputState input)
        {
            if (input.MenuRight)
            {
                // Right wraps from the last item to the first, and left wraps from the first to
                // the last; with a single item both stay at index 0.
                if (this.SelectedItemIndex + 1 >= items.Length)
                    this.SelectedItemIndex = 0;
                else
                    this.SelectedItemIndex += 1;

                // OnSelectEntry is overridden here, so this raises SelectedIndexChanged instead of
                // Selected and plays no MenuSelect cue.
                OnSelectEntry();
                AudioManager.PlayCue(AudioCues.MenuMove);
            }
            else if (input.MenuLeft)
            {
                if (this.SelectedItemIndex - 1 < 0)
                    this.SelectedItemIndex = items.Length - 1;
                else
                    this.SelectedItemIndex -= 1;

                OnSelectEntry();
                AudioManager.PlayCue(AudioCues.MenuMove);
            }
        }


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal override void OnSelectEntry()
        {
            // The Selected event and its sound in the base class are bypassed entirely.
            SetMenuText();
            OnSelectedIndexChanged();
        }


        /// <summary>
        /// Method for raising the SelectedIndexChanged event.
        /// </summary>
        protected internal virtual void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Helper method sets the menu text based on the currently selected index from the items array.
        /// </summary>
        private void SetMenuText()
        {
            this.Text = String.Format("{0}: < {1} >", label, this.SelectedItem);
        }
        #region Properties
        /// <summary>
        /// Gets the currently selected item.
        /// </summary>
        public string SelectedItem
        {
            get { return items[selectedItemIndex]; }
        }

        /// <summary>
        /// The currently selected index into the items array.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            // Setting the index directly refreshes the text but does not raise
            // SelectedIndexChanged.
            set { selectedItemIndex = value; SetMenuText(); }
        }

        #endregion

        /// <summary>
        /// The base centred cursors are turned off because Draw places its own cursors between
        /// label and value.
        /// </summary>
        public override bool DrawMenuCursor
        {
            get { return false; }
        }



        // Override the Draw, allow us to put cursors besides the label and selected item
        public override void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in yellow, otherwise white.
            Color color = isSelected ? Color.Goldenrod : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = Color.FromNonPremultiplied(color.R, color.G, color.B, screen.TransitionAlpha);


            // We need to do some work before drawing: measure the total width of the label, the cursor,
            // and the value so we can draw this term centered about the given position
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = Fonts.MenuFont;
            Vector2 labelSize = font.MeasureString(label);
            labelSize.X = labelSize.X * scale;
            labelSize.Y = labelSize.Y * scale;

            Vector2 valueSize = font.MeasureString(SelectedItem);
            valueSize.X = valueSize.X * scale;
            valueSize.Y = valueSize.Y * scale;

            int cursorWidth = Textures.MenuCursorTexture.Width;
            // The total width assumes spacing 20 + 10 + 30 and two cursor widths; the layout below
            // keeps its offsets unscaled while label and value widths are scaled.
            float totalWidth = labelSize.X + valueSize.X + 40.0f + 2*cursorWidth; // 40 is distance between label and value
            // The zero X origin left-aligns each piece; only the vertical centre comes from the
            // line spacing.
            Vector2 origin = new Vector2(0f, font.LineSpacing/2);

            // Draw label left justified beginning at x, center vertically
            Vector2 labelPosition = new Vector2(position.X - (totalWidth / 2), position.Y);
            spriteBatch.DrawString(font, label, labelPosition, color, 0, origin, scale, SpriteEffects.None, 0);

            // Draw left cursor, spaced 20 from end of label
            Vector2 cursorLeftPos = new Vector2(labelPosition.X + labelSize.X + 20, labelPosition.Y);
            if (isSelected)
            {
                // The left cursor is the mirrored one, so both cursors point outward around the
                // value.
                spriteBatch.Draw(Textures.MenuCursorTexture, cursorLeftPos, null, Color.White, 0f, new Vector2(15f, 15f),
                                 scale, SpriteEffects.FlipHorizontally, 0f);
            }


            // Draw the value spaced 10 from the left cursor
            Vector2 valuePosition = new Vector2(cursorLeftPos.X + Textures.MenuCursorTexture.Width + 10, cursorLeftPos.Y);
            spriteBatch.DrawString(font, SelectedItem, valuePosition, color, 0, origin, scale, SpriteEffects.None, 0);


            // Draw right cursor, spaced 30 from end of value
            Vector2 cursorRightPos = new Vector2(valuePosition.X + valueSize.X + 30, valuePosition.Y);
            if (isSelected)
            {
                spriteBatch.Draw(Textures.MenuCursorTexture, cursorRightPos, null, Color.White, 0f, new Vector2(15f, 15f),
                                 scale, SpriteEffects.None, 0f);
            }
        }
    }
}
