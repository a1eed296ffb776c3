/*
 * Builds the pause menu shown as a popup over gameplay, optionally drawing the current quest
 * objective below the entries. Resume and the cancel input both reach the OnCancel override, which
 * pops the Paused presence pushed in Initialize before exiting. Quit starts a save and hands the
 * stored screens to LoadingScreen, adding a nag screen first in trial mode. The Unlock entry is
 * listed only in trial mode, and Update removes it once the game stops being a trial.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// The pause menu comes up over the top of the game.
    /// </summary>
    public class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Screens given to LoadingScreen on quit; in trial mode Quit replaces this with a copy
        /// that has a NagScreen appended.
        /// </summary>
        GameScreen[] screensToLoadOnQuit;

        /// <summary>
        /// When true, Draw adds the objective text of QuestManager.CurrentQuest under the menu.
        /// </summary>
        bool isQuest;

        /// <summary>
        /// Trial state captured when the menu was built; Update compares it with the live state so
        /// the unlock entry is removed only once.
        /// </summary>
        bool isTrialMode;
        /// <summary>
        /// Kept as a field even when not listed, so Update can remove it by reference later.
        /// </summary>
        MenuEntry unlockMenuEntry;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen(params GameScreen[] screensToLoadOnQuit)
            : base("Paused")
        {
            Initialize(false, screensToLoadOnQuit);
        }
        public PauseMenuScreen(bool isQuest, params GameScreen[] screensToLoadOnQuit)
            : base("Paused")
        {
            Initialize(isQuest, screensToLoadOnQuit);
        }

        private void Initialize(bool isQuest, params GameScreen[] screensToLoadOnQuit)
        {
            IsPopup = true;
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry(this, "Resume Game");
            MenuEntry optionsMenuEntry = new MenuEntry(this, "Help & Options");

            isTrialMode = FruitGame.IsTrialMode;

            unlockMenuEntry = new MenuEntry(this, "Unlock Full Game");
            unlockMenuEntry.Selected += unlockMenuEntry_Selected;

            MenuEntry quitGameMenuEntry = new MenuEntry(this, "Quit Game");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            // Unlock sits between Help & Options and Quit Game, so Quit is index 3 in trial mode
            // and 2 otherwise.
            if (isTrialMode)
            {
                MenuEntries.Add(unlockMenuEntry);
            }
            MenuEntries.Add(quitGameMenuEntry);

            // Set the screens to load
            this.screensToLoadOnQuit = screensToLoadOnQuit;

            this.isQuest = isQuest;

            // Paired with the PopPresence in the OnCancel override.
            FruitGame.PushPresence(GamerPresenceMode.Paused);
        }

        void unlockMenuEntry_Selected(object sender, EventArgs e)
        {
            // Checked again at selection time since trial state can change while the menu is open.
            if (FruitGame.IsTrialMode)
            {
                FruitGame.ShowMarketplaceOffer();
            }
        }

        protected override void OnCancel()
        {
            // Popped before base.OnCancel exits the screen, undoing the push made in Initialize.
            FruitGame.PopPresence();
            base.OnCancel();
        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            if (FruitGame.IsTrialMode)
            {
                // The nag screen goes on a copy, leaving the array passed in untouched; for
                // example two stored screens become three, with the NagScreen placed last.
                List<GameScreen> screens = new List<GameScreen>(screensToLoadOnQuit);
                screens.Add(new NagScreen(NagScreenType.MiddleGame));
                screensToLoadOnQuit = screens.ToArray();
            }

            FruitGame.BeginSaveGame();

            // Use the new LoadingScreen
            LoadingScreen.Load(ScreenManager, true, screensToLoadOnQuit);
        }

        void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            // Passing true makes InformationScreen leave out its Credits entry.
            ScreenManager.AddScreen(new InformationScreen(true));
        }

        /// <summary>
        /// Draws the pause menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the pause menu.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);

            if (isQuest)
            {
                ScreenManager.SpriteBatch.Begin();

                Color questTitleColor = Color.FromNonPremultiplied(218, 165, 32, TransitionAlpha);
                // Both lines are centered on the viewport's horizontal middle at fixed heights of
                // 415 and 475.
                float screenCenter = FruitGame.Device.Viewport.Width / 2;
                Fonts.DrawCenteredText(ScreenManager.SpriteBatch, Fonts.MenuFont, "Quest Objective:", 
                    new Vector2(screenCenter, 545 - 130), questTitleColor);

                Color questDescColor = Color.FromNonPremultiplied(255, 255, 255, TransitionAlpha);
                Fonts.DrawCenteredText(ScreenManager.SpriteBatch, Fonts.MenuFont, QuestManager.CurrentQuest.Description,
                    new Vector2(screenCenter, 545 - 70), questDescColor);

                ScreenManager.SpriteBatch.End();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Clearing the flag stops Remove from repeating on later updates, and the entry drops
            // out of the live menu without rebuilding it.
            if (!FruitGame.IsTrialMode && isTrialMode)
            {
                isTrialMode = false;
                MenuEntries.Remove(unlockMenuEntry);
            }
        }
    }
}
