/*
 * Builds the help-and-options menu, where each entry's Selected handler pushes a further screen
 * onto the ScreenManager. How to Play, Controls and Settings are always listed, and the inGame
 * flag decides whether Credits is appended after them, giving three entries from the pause menu
 * and four otherwise.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;


namespace Fruit
{
    public class InformationScreen : MenuScreen
    {

        public InformationScreen(bool inGame) : base("Help & Options")
        {
            // different options if we are in the game
            MenuEntry howToPlayEntry = new MenuEntry(this, "How to Play");
            howToPlayEntry.HelpText = "Read how to play Fruit Attack.";
            howToPlayEntry.Selected += howToPlayEntry_Selected;

            MenuEntry controlsEntry = new MenuEntry(this, "Controls");
            controlsEntry.HelpText = "Learn the controls.";
            controlsEntry.Selected += controlsEntry_Selected;

            MenuEntry settingsEntry = new MenuEntry(this, "Settings");
            settingsEntry.HelpText = "Adjust game settings.";
            settingsEntry.Selected += settingsEntry_Selected;

            MenuEntries.Add(howToPlayEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(settingsEntry);

            // Credits is added last, so when present it sits at the bottom of the list at index 3.
            if (!inGame)
            {
                MenuEntry creditsEntry = new MenuEntry(this, "Credits");
                creditsEntry.Selected += creditsEntry_Selected;
                creditsEntry.HelpText = "View the credits to the game.";

                MenuEntries.Add(creditsEntry);
            }
        }

        void settingsEntry_Selected(object sender, EventArgs e)
        {
            // A new settings screen is built on each selection, and its constructor reads the
            // saved volumes, so it always opens showing the current values.
            ScreenManager.AddScreen(new SettingsMenuScreen());
        }

        void controlsEntry_Selected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen());
        }

        void howToPlayEntry_Selected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new HowToPlayScreen());
        }

        void creditsEntry_Selected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new CreditsScreen());
        }
        
        void clearDataEntry_Selected(object sender, EventArgs e)
        {
            MessageBoxScreen msgBox = new MessageBoxScreen(
                "Are you sure you want to clear all data?");
            msgBox.Accepted += msgBox_Accepted;
            ScreenManager.AddScreen(msgBox);
        }

        /// <summary>
        /// Runs when the confirmation box is accepted; the data is cleared first so that SaveGame
        /// then writes the emptied state out.
        /// </summary>
        void msgBox_Accepted(object sender, MessageBoxAcceptedEventArgs e)
        {
            FruitGame.SaveData.ClearData();
            FruitGame.SaveGame();
        }
    }
}
