/*
 * Keeps the current and the previous snapshot of the keyboard and of four pads, and answers every
 * query by comparing the two. A key or button held down therefore reads as a press only on the
 * frame it went down. Update must run once per frame before any query. The menu properties accept
 * a press on any pad or the matching keys. IsMenuSelect narrows this to one pad. KeysOf maps some
 * pad buttons to keyboard keys.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    /// <summary>
    /// Reads the keyboard and the four pads once per frame and reports new presses. The keyboard
    /// counts as PlayerIndex.One.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        private KeyboardState currentKeyboardState;
        private KeyboardState lastKeyboardState;
        private readonly GamePadState[] currentGamePadStates = new GamePadState[MaxInputs];
        private readonly GamePadState[] lastGamePadStates = new GamePadState[MaxInputs];

        public void Update()
        {
            // The old current state must move into last before the new one is read. In the other
            // order, last would equal current and no press would ever register.
            lastKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                lastGamePadStates[i] = currentGamePadStates[i];
                currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool MenuUp
        {
            get { return IsNewKeyPress(Keys.Up) || IsNewPadPress(Buttons.DPadUp) || IsNewPadPress(Buttons.LeftThumbstickUp); }
        }

        public bool MenuDown
        {
            get { return IsNewKeyPress(Keys.Down) || IsNewPadPress(Buttons.DPadDown) || IsNewPadPress(Buttons.LeftThumbstickDown); }
        }

        public bool MenuLeft
        {
            get { return IsNewKeyPress(Keys.Left) || IsNewPadPress(Buttons.DPadLeft) || IsNewPadPress(Buttons.LeftThumbstickLeft); }
        }

        public bool MenuRight
        {
            get { return IsNewKeyPress(Keys.Right) || IsNewPadPress(Buttons.DPadRight) || IsNewPadPress(Buttons.LeftThumbstickRight); }
        }

        public bool MenuSelect
        {
            // Accepts A on any pad or the A, Enter and Space keys through KeysOf. Start counts
            // only on a pad.
            get { return IsNewButtonPress(Buttons.A) || IsNewPadPress(Buttons.Start); }
        }

        public bool MenuCancel
        {
            // Takes B or Back on any pad or the B, Escape and Back keys. Escape also satisfies
            // PauseGame, so one Escape press can answer both.
            get { return IsNewButtonPress(Buttons.B) || IsNewPadPress(Buttons.Back); }
        }

        public bool PauseGame
        {
            get { return IsNewKeyPress(Keys.Escape) || IsNewPadPress(Buttons.Start) || IsNewPadPress(Buttons.Back); }
        }

        /// <summary>
        /// A new press of the button on any pad, or of its keys on the keyboard.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            // Pads are checked first, then each key that KeysOf maps to the button.
            if (IsNewPadPress(button))
                return true;

            foreach (Keys key in KeysOf(button))
            {
                if (IsNewKeyPress(key))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A new press of A or Start on that pad; player one's also takes the keyboard's select keys.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex playerIndex)
        {
            // Only this pad is checked here, so a press on another pad does not select for this
            // player.
            if (IsNewPadPress(playerIndex, Buttons.A) || IsNewPadPress(playerIndex, Buttons.Start))
                return true;

            if (playerIndex == PlayerIndex.One)
            {
                foreach (Keys key in KeysOf(Buttons.A))
                {
                    if (IsNewKeyPress(key))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new array on each call. Buttons with no keys, such as Start or the DPad, get an
        /// empty array, and the callers' loops then do nothing.
        /// </summary>
        private static Keys[] KeysOf(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return new Keys[] { Keys.A, Keys.Enter, Keys.Space };
                case Buttons.B: return new Keys[] { Keys.B, Keys.Escape, Keys.Back };
                case Buttons.X: return new Keys[] { Keys.X };
                case Buttons.Y: return new Keys[] { Keys.Y };
                case Buttons.LeftShoulder: return new Keys[] { Keys.PageUp };
                case Buttons.RightShoulder: return new Keys[] { Keys.PageDown };
                default: return new Keys[0];
            }
        }

        private bool IsNewKeyPress(Keys key)
        {
            return currentKeyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key);
        }

        private bool IsNewPadPress(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsNewPadPress((PlayerIndex)i, button))
                    return true;
            }

            return false;
        }

        private bool IsNewPadPress(PlayerIndex playerIndex, Buttons button)
        {
            // PlayerIndex One to Four cast to 0 to 3, which indexes the arrays of MaxInputs
            // entries.
            int i = (int)playerIndex;
            return currentGamePadStates[i].IsButtonDown(button) && lastGamePadStates[i].IsButtonUp(button);
        }
    }
}
