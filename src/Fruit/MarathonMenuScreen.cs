/*
 * Shows a one-entry menu for picking the starting level of a marathon game, then launches the
 * game. The choices run from 1 up to the highest marathon level in the save data. A change event
 * keeps the level field in step with the selection, so HandleInput can pass it on when the player
 * confirms.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    public class MarathonMenuScreen : MenuScreen
    {

        #region Members
        SelectionMenuEntry levelMenuEntry;
        int level = 1;
        #endregion

        #region Init
        /// <summary>
        /// Constructor.
        /// </summary>
        public MarathonMenuScreen() : base("Marathon")
        {
            // Create our menu entries.
            int maxLevel = FruitGame.SaveData.MaxMarathonLevel;
            // Entry i holds the text of level i + 1, so a saved maximum of 3 gives the list "1",
            // "2", "3".
            string[] levels = new string[maxLevel];
            for (int i = 0; i < maxLevel; i++)
            {
                levels[i] = (i + 1).ToString();
            }
            levelMenuEntry = new SelectionMenuEntry(this, "Starting Level", levels);
            levelMenuEntry.HelpText = "You may choose any starting level that you have completed or reached.";
            // The highest reached level is preselected, and its index is one less because the list
            // is zero-based.
            level = maxLevel;
            levelMenuEntry.SelectedItemIndex = level - 1;

            // Hook up menu event handlers.
            levelMenuEntry.SelectedIndexChanged += new EventHandler<EventArgs>(levelMenuEntry_SelectedIndexChanged);

            // Add entries to the menu.
            MenuEntries.Add(levelMenuEntry);

            this.ControllerUIHelper.ClearUIElements();
            this.ControllerUIHelper.AddBackUIElement();
            this.ControllerUIHelper.RegisterUIElement("Play!", Buttons.A);
        }
        #endregion

        #region Input

        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                // Marathon always starts at Easy difficulty, and only the level comes from the
                // menu.
                LoadingScreen.Load(this.ScreenManager, true, new GameScreen[] { new OnePlayerGameplayScreen(GameMode.Marathon, level, GameDifficulty.Easy) });
            }

            base.HandleInput(input);
        }

        public void levelMenuEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            level = levelMenuEntry.SelectedItemIndex + 1;
        }

        #endregion
    }
}
