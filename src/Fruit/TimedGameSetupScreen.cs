/*
 * Lets the player pick a Time Attack difficulty and starts a timed single-player game. The
 * selected difficulty sets the starting level passed to the game and chooses which saved hi-score
 * appears as help text. The change handler keeps both in step with the selection.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    public class TimedGameSetupScreen : MenuScreen
    {

        #region Members
        SelectionMenuEntry difficultyMenuEntry;

        /// <summary>
        /// Starts at 5 to match the first entry, Easy, which is selected before the handler ever
        /// runs.
        /// </summary>
        int level = 5;
        #endregion

        #region Init
        /// <summary>
        /// Constructor.
        /// </summary>
        public TimedGameSetupScreen() : base("Time Attack")
        {
            // Create our menu entries.
            difficultyMenuEntry = new SelectionMenuEntry(this, "Difficulty", new string[] { "Easy", "Medium", "Hard", "Expert" });

            // Hook up menu event handlers.
            difficultyMenuEntry.SelectedIndexChanged += new EventHandler<EventArgs>(difficultyMenuEntry_SelectedIndexChanged);
            
            // Add entries to the menu.
            MenuEntries.Add(difficultyMenuEntry);

            SetDifficultyMenuEntryHelpText();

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
                // The entry's index is passed directly as the GameDifficulty, so the order of the
                // entries must follow the order of that enum.
                LoadingScreen.Load(this.ScreenManager, true, new GameScreen[] { new OnePlayerGameplayScreen(GameMode.Timed, level, (GameDifficulty)difficultyMenuEntry.SelectedItemIndex) });
            }
            base.HandleInput(input);
        }

        private void difficultyMenuEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (difficultyMenuEntry.SelectedItemIndex)
            {
                // Each difficulty starts the game at a fixed level: Easy 5, Medium 10, Hard 21 and
                // Expert 30.
                case 0: level = 5; break;
                case 1: level = 10; break;
                case 2: level = 21; break;
                case 3: level = 30; break;
            }

            SetDifficultyMenuEntryHelpText();
        }

        private void SetDifficultyMenuEntryHelpText()
        {
            // Hi-scores are stored by difficulty index, and a stored 0 means none has been set. A
            // score of 12345 on Medium is shown as 12,345.
            long hiScore = FruitGame.SaveData.TimedGameHiScores[difficultyMenuEntry.SelectedItemIndex];
            if (hiScore != 0)
            {
                difficultyMenuEntry.HelpText = String.Format("Current hi-score for {0} difficulty: {1:#,##0} points.", difficultyMenuEntry.SelectedItem, hiScore);
            }
            else
            {
                difficultyMenuEntry.HelpText = "No hi-score has been set.";
            }
        }
        #endregion
    }
}
