/*
 * Builds a one-entry options menu whose Clear Save Data entry opens a confirmation box; only
 * accepting that box clears the save data and writes it out.
 */
using System;

namespace Fruit
{
    public class OptionsScreen : MenuScreen
    {
        public OptionsScreen() : base("Options")
        {
            MenuEntry clearDataEntry = new MenuEntry(this, "Clear Save Data");
            clearDataEntry.HelpText = "Clear all saved data.";
            clearDataEntry.Selected += clearDataEntry_Selected;

            MenuEntries.Add(clearDataEntry);
        }


        void clearDataEntry_Selected(object sender, EventArgs e)
        {
            MessageBoxScreen msgBox = new MessageBoxScreen(
                "Are you sure you want to clear all data?");
            msgBox.Accepted += msgBox_Accepted;
            ScreenManager.AddScreen(msgBox);
        }

        /// <summary>
        /// Clearing before SaveGame means the emptied data is what gets written.
        /// </summary>
        void msgBox_Accepted(object sender, MessageBoxAcceptedEventArgs e)
        {
            FruitGame.SaveData.ClearData();
            FruitGame.SaveGame();
        }
    }
}
