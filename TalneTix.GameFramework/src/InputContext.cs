using Microsoft.Xna.Framework.Input;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// This frame's and last frame's keyboard and gamepad states, and this frame's mouse state.
    /// A single press is down now and up last frame, so holding a key or button acts once.
    /// </summary>
    public class InputContext
    {
        #region Fields

        private KeyboardState m_LastKeyboardState;
        private GamePadState[] m_LastGamePadStates;

        #endregion // Fields

        #region Properties

        public KeyboardState CurrentKeyboardState { get; private set; }
        public MouseState CurrentMouseState { get; private set; }

        /// <summary>
        /// Indexed by player, four in all.
        /// </summary>
        public GamePadState[] CurrentGamePadStates { get; private set; }

        #endregion // Properties

        public InputContext(KeyboardState currentKeyboardState, KeyboardState lastKeyboardState,
            MouseState currentMouseState, GamePadState[] currentGamePadStates, GamePadState[] lastGamePadStates)
        {
            CurrentKeyboardState = currentKeyboardState;
            m_LastKeyboardState = lastKeyboardState;
            CurrentMouseState = currentMouseState;
            CurrentGamePadStates = currentGamePadStates;
            m_LastGamePadStates = lastGamePadStates;
        }

        #region Methods

        public bool IsDown(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// True when the button is down on any gamepad.
        /// </summary>
        public bool IsDown(Buttons button)
        {
            foreach (GamePadState state in CurrentGamePadStates)
            {
                if (state.IsButtonDown(button))
                    return true;
            }
            return false;
        }

        public bool IsSinglePress(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key) && m_LastKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// True when the button went down this frame on any gamepad.
        /// </summary>
        public bool IsSinglePress(Buttons button)
        {
            for (int i = 0; i < CurrentGamePadStates.Length; i++)
            {
                if (CurrentGamePadStates[i].IsButtonDown(button) && m_LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            return false;
        }

        #endregion // Methods
    }
}
