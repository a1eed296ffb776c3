using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    /// <summary>
    /// Base class for screens that contain a menu of options.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// Index into menuEntries. Navigation wraps it within 0 to Count - 1.
        /// </summary>
        int selectedEntry;
        string menuTitle;

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return this.menuEntries; }
        }
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        
        // Manual UI, for joystick UI highlighting and clicking
        /// <summary>
        /// Gets or sets the input focus (used for highlighting when using a gamepad)
        /// </summary>
        public MenuEntry InputFocus
        {
            get { return inputFocus; }
            set { inputFocus = value; }
        }
        MenuEntry inputFocus;
        

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Half a second each way. At about 60 updates a second this is roughly 30 updates per
            // fade.
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);

            // Default controller hints for every menu. A subclass may clear them and register its
            // own, as SettingsMenuScreen does.
            this.ControllerUIHelper.AddBackUIElement();
            this.ControllerUIHelper.AddSelectUIElement();

            FruitGame.SetPresence(GamerPresenceMode.UsingMenus);
        }
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Handle navigating with the keyboard
            if (input.MenuUp)
            {
                selectedEntry--;

                // Moving up from the first entry wraps to the last one.
                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }

                // A single entry cannot change selection, so no move sound is played for it.
                if (menuEntries.Count != 1)
                    AudioManager.PlayCue(AudioCues.MenuMove);
            }

            if (input.MenuDown)
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                {
                    selectedEntry = 0;
                }

                if (menuEntries.Count != 1)
                    AudioManager.PlayCue(AudioCues.MenuMove);
            }

            // Accept or cancel the menu?
            if (input.MenuSelect)
            {
                // Selecting is ignored on an empty menu.
                if (menuEntries.Count > 0)
                    OnSelectEntry(selectedEntry);
            }
            else if (input.MenuCancel)
            {
                OnCancel();

                AudioManager.PlayCue(AudioCues.MenuSelect);
            }

            // Update each entry(just some entry specific logic for some)
            if (menuEntries.Count > 0)
            {
                // Only the highlighted entry gets per-entry input.
                menuEntries[selectedEntry].HandleInput(input);
            }
        }

        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[selectedEntry].OnSelectEntry();
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }


        /// <summary>
        /// This updates the screen including all menu entries.  If for some reason the 
        /// selected entry isn't the last one something messed up so we move it to the 
        /// the last entry.
        /// </summary>
        public override void Update(GameTime gameTime,
                                            bool otherScreenHasFocus,
                                            bool coveredByOtherScreen)
        {
            // Entries can be removed while the screen is open, as the pause menu does with its
            // unlock entry, so the selection is pulled back into range before it is used.
            if (selectedEntry >= menuEntries.Count)
                selectedEntry = menuEntries.Count - 1;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Nothing is highlighted while another screen has focus or while this one is
                // fading off.
                bool selected = IsActive &&
                                (i == selectedEntry);
                menuEntries[i].Update(this, selected, gameTime);
            }
        }

        /// <summary>
        /// Renders the menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = Fonts.MenuFont;

            // Entries are centred horizontally and start 200 px down before the transition offset
            // is applied.
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 200);

            // Transition effect
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
            {
                // The square eases the slide. At position 0.5 the offset is 0.25, so entries sit
                // 64 px above their rest position while fading in. While fading off they move down
                // by up to 512 px.
                position.Y -= transitionOffset * 256;
            }
            else
            {
                position.Y += transitionOffset * 512;
            } 

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool selected = IsActive &&
                                (i == selectedEntry);

                menuEntry.Draw(this, position, selected, gameTime);

                // Entries stack downward, each by its own height.
                position.Y += menuEntry.GetHeight(this);
            }
            
            Vector2 titlePosition = new Vector2(200, 75);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            titleOrigin.X *= 3f / 4f;
            titleOrigin.Y *= 3f / 4f;
            Color titleColor = Color.FromNonPremultiplied(250 , 250, 250, TransitionAlpha);
            float titleScale = 1.25f;

            // The title rises by up to 100 px in either direction of the transition.
            titlePosition.Y -= transitionOffset * 100;

            Fonts.DrawStringShadowed(spriteBatch, font, menuTitle,
                                  titlePosition, titleColor, 0, titleOrigin,
                                   titleScale, SpriteEffects.None, 0);

            if (menuEntries.Count > 0)
            {
                // help text for the menu entry
                if (!string.IsNullOrEmpty(menuEntries[selectedEntry].HelpText) && TransitionPosition == 0.0f)
                {
                    spriteBatch.DrawString(font, menuEntries[selectedEntry].HelpText,
                        new Vector2(100, 500), Color.White, 0.0f, Vector2.Zero, .75f, SpriteEffects.None, 1.0f);
                }
            }

            // Controller hints and the trial badge appear only once the screen is fully on,
            // because the clamp makes the position exactly 0.
            if (TransitionPosition == 0.0f)
            {
                ControllerUIHelper.DrawUIElements(spriteBatch);

                if (FruitGame.IsTrialMode)
                {
                    spriteBatch.Draw(Textures.TrialModeTexture, new Vector2(750, 50),
                        null, Color.White, MathHelper.ToRadians(30), Vector2.Zero,
                        1.0f, SpriteEffects.None, 0.0f);
                }
            }

            spriteBatch.End();
        }
    }
}
