/*
 * Builds the top-level menu and sends each entry to its next screen. In trial mode the constructor
 * puts an Unlock Full Game entry just before the exit entry. Update removes that entry once
 * FruitGame.IsTrialMode turns false, and isTrialMode records which state the menu was built for.
 * Trial mode also sends the two-player and exit entries to nag screens instead of the two-player
 * menu or quitting.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace Fruit
{
    public class MainMenuScreen : MenuScreen
    {
        private MenuEntry unlockMenuEntry;
        /// <summary>
        /// The trial state at construction. Update compares it against the live flag so the unlock
        /// entry is removed once and only once.
        /// </summary>
        private bool isTrialMode;

        public MainMenuScreen()
            : base("Fruit Attack")
        {
            MenuEntry onePlayerMenuEntry = new MenuEntry(this, "1 Player");
            onePlayerMenuEntry.HelpText = "Choose Marathon, Timed, Quest, or Battle game modes.";

            MenuEntry twoPlayerMenuEntry = new MenuEntry(this, "2 Players");
            twoPlayerMenuEntry.HelpText = "Battle with two local players.";

            MenuEntry infoMenuEntry = new MenuEntry(this, "Help & Options");
            infoMenuEntry.HelpText = "Read how to play, view credits, and adjust game options.";

            isTrialMode = FruitGame.IsTrialMode;
            unlockMenuEntry = new MenuEntry(this, "Unlock Full Game");
            unlockMenuEntry.Selected += new EventHandler<EventArgs>(unlockMenuEntry_Selected);
            unlockMenuEntry.HelpText = "Purchase the full game.";

            MenuEntry exitMenuEntry = new MenuEntry(this, "Return to Xbox Dashboard");

            onePlayerMenuEntry.Selected += new EventHandler<EventArgs>(onePlayerMenuEntry_Selected);
            twoPlayerMenuEntry.Selected += new EventHandler<EventArgs>(twoPlayerMenuEntry_Selected);
            infoMenuEntry.Selected += new EventHandler<EventArgs>(infoMenuEntry_Selected);
            exitMenuEntry.Selected += new EventHandler<EventArgs>(exitMenuEntry_Selected);

            MenuEntries.Add(onePlayerMenuEntry);
            MenuEntries.Add(twoPlayerMenuEntry);
            MenuEntries.Add(infoMenuEntry);

            // The shown order is 1 Player, 2 Players, Help & Options, then Unlock Full Game (trial
            // only), then Return to Xbox Dashboard.
            if (isTrialMode)
            {
                MenuEntries.Add(unlockMenuEntry);
            }

            MenuEntries.Add(exitMenuEntry);
        }

        private void unlockMenuEntry_Selected(object sender, EventArgs e)
        {
            // Uses the live flag rather than the snapshot, so after the trial ends the entry does
            // nothing, even before Update removes it.
            if (FruitGame.IsTrialMode == true)
            {
                FruitGame.ShowMarketplaceOffer();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Only the change from trial to full game is handled. If the live flag turned true
            // again, the entry would not come back.
            if (FruitGame.IsTrialMode == false && isTrialMode == true)
            {
                isTrialMode = false;
                MenuEntries.Remove(unlockMenuEntry);
            }
        }

        private void infoMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new InformationScreen(false));
        }

        private void exitMenuEntry_Selected(object sender, EventArgs e)
        {
            // In trial, exiting shows the EndGame nag screen, which offers unlock, continue or
            // exit. Outside trial the game quits at once.
            if (FruitGame.IsTrialMode == true)
            {
                this.ScreenManager.AddScreen(new NagScreen(NagScreenType.EndGame));
            }
            else
            {
                this.ScreenManager.Game.Exit();
            }
        }

        private void twoPlayerMenuEntry_Selected(object sender, EventArgs e)
        {
            if (FruitGame.IsTrialMode == true)
            {
                // The MiddleGame nag screen offers only continue or unlock, so the two-player menu
                // is never reached in trial mode.
                this.ScreenManager.AddScreen(new NagScreen(NagScreenType.MiddleGame));
            }
            else
            {
                this.ScreenManager.AddScreen(new TwoPlayerMenuScreen());
            }
        }

        private void onePlayerMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new OnePlayerMenuScreen());
        }
    }
}
