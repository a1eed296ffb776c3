/*
 * Shows the two-player mode menu and, once the screen has finished transitioning on, makes sure a
 * second player is registered with UserManager. Update drives a small state machine: if no
 * secondary user exists, it shows a join prompt and identifies the controller that accepted it. It
 * then uses that pad's signed-in gamer, or opens the sign-in guide and falls back to a local
 * profile named Player Two when the guide closes. Cancelling the prompt leaves the screen, and
 * choosing an entry opens the battle setup in battle or timed form.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Fruit
{
    public class TwoPlayerMenuScreen : MenuScreen
    {

        #region Members and Properties

        /// <summary>
        /// Stops the join prompt from being added more than once per wait, and the accept handler
        /// clears it so the prompt is shown again.
        /// </summary>
        bool hasShownSignIn = false;
        PlayerIndex secondPlayerIndex;

        enum SignInStates
        {
            LoadingScreen,
            SecondaryUserCheck,
            WaitingForSignIn,
            SignInCancelled,
            SignInCheck,
            WaitingInGuide,
            Finished,
        }

        SignInStates state = SignInStates.LoadingScreen;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public TwoPlayerMenuScreen()
            : base("2 Players")
        {
            // Create our menu entries.
            MenuEntry battleMenuEntry = new MenuEntry(this, "Battle Versus");
            MenuEntry timedGameMenuEntry = new MenuEntry(this, "Timed Versus");

            battleMenuEntry.HelpText = "Beat your opponent using fruit-matching skill and attacks.";
            timedGameMenuEntry.HelpText = "Beat your opponent by getting the highest score in a fixed amount of time.";

            // Hook up menu event handlers.
            battleMenuEntry.Selected += battleMenuEntry_Selected;
            timedGameMenuEntry.Selected += timedGameMenuEntry_Selected;

            // Add entries to the menu.
            MenuEntries.Add(battleMenuEntry);
            MenuEntries.Add(timedGameMenuEntry);
        }

        #endregion

        #region Event Handler

        void timedGameMenuEntry_Selected(object sender, EventArgs e)
        {
            // The true flag selects the timed variant, while the battle entry passes false.
            this.ScreenManager.AddScreen(new BattleSetupMenuScreen(true, "Timed Vs."));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (state == SignInStates.LoadingScreen)
            {
                // Waits until the screen is fully on, at transition position 0, before checking
                // for a second user.
                if (this.TransitionPosition == 0)
                {
                    state = SignInStates.SecondaryUserCheck;
                }
            }

            else if (state == SignInStates.SecondaryUserCheck)
            {
                // If a second user is already registered, this skips straight to Finished, so the
                // prompt appears only when none exists.
                state = UserManager.SecondaryUser == null ? SignInStates.WaitingForSignIn : SignInStates.Finished;
            }

            else if (state == SignInStates.WaitingForSignIn)
            {
                if (!hasShownSignIn)
                {
                    MessageBoxScreen messageBox = new MessageBoxScreen("Player Two press start to join the game.", false);

                    messageBox.Accepted += signInScreen_Accepted;
                    messageBox.Cancelled += signInScreen_Cancelled;
                    hasShownSignIn = true;
                    this.ScreenManager.AddScreen(messageBox);
                }
            }

            else if (state == SignInStates.SignInCheck)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[secondPlayerIndex];

                if (gamer != null)
                {
                    UserManager.SecondaryUser = new User(gamer);
                    AudioManager.PlayCue(AudioCues.Combo);
                    state = SignInStates.Finished;
                }
                else
                {
                    state = SignInStates.WaitingInGuide;

                    // Guide.ShowSignIn(2, false) opens the sign-in panel with two panes and does
                    // not require online profiles. It is called only when the guide is not already
                    // open.
                    if (!Guide.IsVisible)
                    {
                        Guide.ShowSignIn(2, false);
                    }
                }
            }

            else if (state == SignInStates.WaitingInGuide)
            {
                // Acts only after the guide has closed. If no gamer signed in on that controller,
                // a local Player Two user is made so the game can still go on.
                if (!Guide.IsVisible)
                {
                    SignedInGamer gamer = Gamer.SignedInGamers[secondPlayerIndex];

                    if (gamer == null)
                    {
                        UserManager.SecondaryUser = new User("Player Two", secondPlayerIndex);
                    }
                    else
                    {
                        UserManager.SecondaryUser = new User(gamer);
                        AudioManager.PlayCue(AudioCues.Combo);
                    }

                    state = SignInStates.Finished;
                }
            }
        }

        void signInScreen_Cancelled(object sender, EventArgs e)
        {
            this.ExitScreen();
        }

        void signInScreen_Accepted(object sender, MessageBoxAcceptedEventArgs e)
        {
            // Send back to the sign in state.
            if (e.PlayerIndex == UserManager.MainUser.PlayerIndex)
            {
                // The main player pressing accept does not count as a join. The state stays
                // WaitingForSignIn, so the prompt is shown again on the next Update.
                hasShownSignIn = false;
            }
            // Move on to the signin check.
            else
            {
                secondPlayerIndex = e.PlayerIndex;
                state = SignInStates.SignInCheck;
            }
        }

        void battleMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new BattleSetupMenuScreen(false, "Battle Vs."));
        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void backMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
        }


        #endregion
    }
}
