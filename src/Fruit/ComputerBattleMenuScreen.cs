/*
 * Menu screen where the player picks which computer opponent version to battle, then starts a
 * versus-computer match. In full mode the constructor builds a "Version" selection entry from the
 * saved highest unlocked version. A change handler keeps the version field in step with that
 * entry; trial mode gets no entry at all. HandleInput turns a select press into StartGame, which
 * looks up the starting level for the chosen version, and Draw shows the matching challenge
 * message beside the computer picture. The version field is a 1-based index into both ten-entry
 * arrays.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    public class ComputerBattleMenuScreen : MenuScreen
    {
        private SelectionMenuEntry versionMenuEntry;
        /// <summary>
        /// Stays 1 in trial mode, so Draw shows the first message there. It must stay between 1 and
        /// 10 because version - 1 indexes both startingLevels and messages.
        /// </summary>
        private int version = 1;
        /// <summary>
        /// Ten starting game levels, one per version, indexed by version - 1; e.g. version 3 starts
        /// at level 9.
        /// </summary>
        private int[] startingLevels = { 5, 7, 9, 11, 13, 15, 16, 18, 20, 22 };
        private string[] messages = {
            "Welcome.\nI challenge you to a friendly game of battle...",
            "You have done well, but I am being upgraded.\nI challenge you again...",
            "Care to play again?\nI am improving greatly.",
            "Tactics are everything.\nI must change to improve.  Are you ready?",
            "They say the key to winning are combos.\nI do not know what those are...",
            "You are a very good player.\nI am getting better and faster each time we play.",
            "It's time to make a drastic change.\nAre you ready?",
            "I have been upgraded again.\nIt's time for a re-match.",
            "This could be quite difficult.\nAre you ready for this?",
            "You should just give up now.\nYou have no chance."
        };

        public ComputerBattleMenuScreen()
            : base("Battle Computer")
        {
            if (!FruitGame.IsTrialMode)
            {
                version = FruitGame.SaveData.MaxAIVersion;
                // One label per unlocked version, "1.0" up to "N.0"; e.g. a saved maximum of 3
                // gives "1.0", "2.0", "3.0".
                var versionStrings = new string[version];
                for (int i = 0; i < version; i++)
                {
                    versionStrings[i] = string.Format("{0}.0", i + 1);
                }

                versionMenuEntry = new SelectionMenuEntry(
                    this,
                    "Version",
                    versionStrings);

                // When the user changes this setting, we'll update the description.
                versionMenuEntry.SelectedIndexChanged += versionMenuEntry_SelectedIndexChanged;

                MenuEntries.Add(versionMenuEntry);
                // Preselects the last label, the highest unlocked version, which matches the value
                // already stored in version.
                versionMenuEntry.SelectedItemIndex = version - 1;
            }

            ControllerUIHelper.ClearUIElements();
            ControllerUIHelper.AddBackUIElement();
            ControllerUIHelper.RegisterUIElement("Play!", Buttons.A);
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                if (FruitGame.IsTrialMode)
                {
                    // trial mode always plays the same starting level and version.
                    StartGame(startingLevels[4], 5);
                }
                else
                {
                    // Uses the version last picked in the entry, which sets both the level and the
                    // opponent version.
                    StartGame(startingLevels[version - 1], version);
                }
            }

            // Runs after the select check, so the base menu still sees this frame's input.
            base.HandleInput(input);
        }

        void StartGame(int level, int ver)
        {
            // Called before the gameplay screen is constructed, so WinManager is set up again for
            // every match this menu starts.
            WinManager.Initialize(2);

            LoadingScreen.Load(
                ScreenManager,
                true,
                new TwoPlayerGameplayScreen(GameMode.VersusCom,
                    level,
                    TimeSpan.FromMinutes(5),
                    ver,
                    false));
        }

        private void versionMenuEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Labels are in version order, so index 0 is version 1.
            version = versionMenuEntry.SelectedItemIndex + 1;
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Drawn only once the screen is active and fully transitioned on, so the picture and
            // text don't show mid-transition or while another screen has focus.
            if (IsActive && TransitionPosition == 0)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                spriteBatch.Begin();
                spriteBatch.Draw(Textures.ComputerTexture, new Vector2(128, 300), Color.White);
                spriteBatch.DrawString(Fonts.MenuFont, messages[version - 1], new Vector2(270, 300), Color.White);
                spriteBatch.End();
            }
        }
    }
}
