using System;

using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Base for a screen that is managed by the ScreenManager.
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties
        /// <summary>
        /// Gets the ControllerUIHelper of this screen instance. Adding elements to it allows the helper to
        /// render it out after the screen draws itself.
        /// </summary>
        public ControllerUIHelper ControllerUIHelper
        {
            get { return controllerUIHelper; }
        }
        private ControllerUIHelper controllerUIHelper = new ControllerUIHelper();

        /// <summary>
        /// Indicates whether or not this screen is a popup.
        /// </summary>
        public bool IsPopup
        {
            get { return this.isPopup; }
            protected set { this.isPopup = value; }
        }
        private bool isPopup;

        /// <summary>
        /// Gets the length of time it takes for this screen to transition to its onscreen position.
        /// </summary>
        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }
        private TimeSpan transitionOnTime = TimeSpan.Zero;

        /// <summary>
        /// Gets the length of time it takes for this screen to transition to its offscreen position.
        /// </summary>
        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }
        private TimeSpan transitionOffTime = TimeSpan.Zero;

        /// <summary>
        /// Gets the position of this screen's transition from onscreen to offscreen.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }
        /// <summary>
        /// Starts fully off (1), so a new screen fades in from invisible while its state is
        /// TransitionOn.
        /// </summary>
        private float transitionPosition = 1;

        /// <summary>
        /// Gets the alpha with which this screen should draw itself.
        /// </summary>
        public byte TransitionAlpha
        {
            // Position 0 gives alpha 255 (fully drawn) and 1 gives 0; for example 0.5 gives 255 -
            // 127.5, cast to 127.
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        /// <summary>
        /// Gets the current screen state.
        /// </summary>
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }
        private ScreenState screenState = ScreenState.TransitionOn;

        /// <summary>
        /// Gets whether or not this screen is exiting
        /// </summary>
        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }
        private bool isExiting = false;

        /// <summary>
        /// Gets whether or not this screen is the active screen.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Input and highlighting follow this, so a screen that is fading in already counts
                // as active, but a covered or fading-off one does not.
                return !otherScreenHasFocus &&
                    (screenState == ScreenState.TransitionOn ||
                    screenState == ScreenState.Active);
            }
        }
        private bool otherScreenHasFocus;

        /// <summary>
        /// Gets the ScreenManager that this screen belongs to.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }
        private ScreenManager screenManager;
        #endregion Properties

        /// <summary>
        /// Load updated graphics content for the screen.
        /// </summary>
        public virtual void LoadContent() { }

        /// <summary>
        /// Allows the screen to release updated graphics.
        /// </summary>
        public virtual void UnloadContent() { }

        /// <summary>
        /// This is called when the screen is updated and lets the screen update TransitionPosition
        /// as well as ScreenState.
        /// </summary>
        /// <param name="gameTime">Time from last update.</param>
        /// <param name="otherScreenHasFocus">Indicates if another screen has focus.</param>
        /// <param name="coveredByOtherScreen">Indicates if another screen is covering this one.</param>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen)
        {
            // Stored on every update so IsActive reflects the focus of the current frame.
            this.otherScreenHasFocus = otherScreenHasFocus;

            // Exiting takes precedence over being covered, so a closing screen always fades off
            // and is then removed.
            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                // UpdateTransition returns false only once the position reaches 1, so the screen
                // keeps drawing while it fades and is removed after that.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // When the transition finishes, remove the screen.
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Active;
                }
            }
        }

        /// <summary>
        /// Updates the screen transition position.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;
            // A zero duration moves the position by a full step, so the transition ends on the
            // first update.
            if (time == TimeSpan.Zero)
            {
                transitionDelta = 1;
            }
            else
            {
                // Fraction of the whole transition covered this frame; for example a 16.7 ms frame
                // against a 500 ms transition adds about 0.033, so the transition takes about 30
                // updates.
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                    time.TotalMilliseconds);
            }
            // Update the transition position
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if ((transitionPosition <= 0) || (transitionPosition >= 1))
            {
                // Keeps the position within [0, 1] so TransitionAlpha stays within 0 to 255 and
                // the checks against 0 in derived screens can match exactly.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }

        /// <summary>
        /// Allows the screen to respond to user input after the screen has updated its
        /// own input. This has no reference to cases in which the input state hasn't changed, so
        /// it checks if the elements have been clicked or are down
        /// </summary>
        /// <param name="input">The user input state.</param>
        public virtual void HandleInput(InputState input)
        {
        }

        /// <summary>
        /// Allows the screen to draw itself.
        /// </summary>
        /// <param name="gameTime">Time from last screen draw.</param>
        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Tells the screen to go away.
        /// </summary>
        public void ExitScreen()
        {
            // With no off-transition there is nothing to animate. Otherwise Update sees isExiting,
            // fades the screen off and removes it when the fade completes.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                // If the screen has a zero transition time, remove it immediately.
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                // Otherwise flag that it should transition off and then exit.
                isExiting = true;
            }
        }
    }
}
