/*
 * Builds the setup menu for a match. It offers a difficulty choice that sets the starting level
 * and, only in timed mode, a time limit choice of 1 to 20 minutes. The handlers below copy each
 * SelectedIndexChanged choice into level or timeLimit. When the player confirms, those stored
 * values are passed to a new TwoPlayerGameplayScreen, and WinManager is set up for one player in
 * timed mode and for two otherwise.
 */
using Microsoft.Xna.Framework.Input;
using System;

namespace Fruit
{
    public class BattleSetupMenuScreen : MenuScreen
    {
        private SelectionMenuEntry difficultyMenuEntry;
        private SelectionMenuEntry timeMenuEntry;
        TimeSpan timeLimit;
        /// <summary>
        /// Starts at 5 to match the Easy entry, which is shown selected before any change event has
        /// fired.
        /// </summary>
        private int level = 5;
        private bool timed;


        public BattleSetupMenuScreen(bool timed, string title) : base(title) 
        {
            this.timed = timed;

            // set up the difficulty menu
            string[] difficultyItems = { "Easy", "Medium", "Hard", "Expert" };
            difficultyMenuEntry = new SelectionMenuEntry(this, "Difficulty", difficultyItems);
            difficultyMenuEntry.SelectedIndexChanged += difficultyMenuEntry_SelectedIndexChanged;
            difficultyMenuEntry.HelpText = "Set the speed of the game.";
            this.MenuEntries.Add(difficultyMenuEntry);

            // set time limit
            if (timed)
            {
                string[] items = new string[20];
                for (int i = 0; i < 20; i++)
                    items[i] = String.Format("{0} min", i+1);
                timeMenuEntry = new SelectionMenuEntry(this, "Time Limit", items);
                // Setting the index only refreshes the entry text and raises no event, so
                // timeLimit is assigned by hand to match the preselected "5 min".
                timeMenuEntry.SelectedItemIndex = 4;
                timeMenuEntry.HelpText = "Set the time limit of the game.";
                timeLimit = TimeSpan.FromMinutes(5);
                timeMenuEntry.SelectedIndexChanged += timeMenuEntry_SelectedIndexChanged;
                this.MenuEntries.Add(timeMenuEntry);
            }

            // update controller help
            this.ControllerUIHelper.ClearUIElements();
            this.ControllerUIHelper.AddBackUIElement();
            this.ControllerUIHelper.RegisterUIElement("Play!", Buttons.A);
        }

        public override void HandleInput(InputState input) 
        {
            // check for a start button
            if (input.MenuSelect)
            {
                int numPlayers = timed ? 1 : 2;
                WinManager.Initialize(numPlayers);
                // In untimed mode timeLimit is never assigned, so it is passed as TimeSpan.Zero.
                LoadingScreen.Load(ScreenManager, true, new TwoPlayerGameplayScreen(GameMode.VersusHuman, level, timeLimit, 0, timed));
            }

            base.HandleInput(input);
        }

        void timeMenuEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item i reads "i+1 min", so index 9 gives a 10-minute limit.
            timeLimit = TimeSpan.FromMinutes(timeMenuEntry.SelectedItemIndex + 1);
        }



        void difficultyMenuEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the four difficulty entries to starting levels 5, 12, 21 and 30; any other
            // index leaves level unchanged.
            switch (difficultyMenuEntry.SelectedItemIndex)
            {
                case 0:
                    level = 5;
                    break;

                case 1:
                    level = 12;
                    break;

                case 2:
                    level = 21;
                    break;

                case 3:
                    level = 30;
                    break;
            }
        }
    }
}
