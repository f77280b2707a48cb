using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Reads the input devices once a frame and hands the context to every active input handler
    /// in the tree. An inactive handler silences its object's subtree.
    /// </summary>
    public class InputManager
    {
        #region Fields

        private GameObject m_RootObject;
        private KeyboardState m_LastKeyboardState;
        private GamePadState[] m_LastGamePadStates;

        #endregion // Fields

        public InputManager(GameObject rootObject)
        {
            m_RootObject = rootObject;
            m_LastKeyboardState = new KeyboardState();
            m_LastGamePadStates = new GamePadState[4];
        }

        #region Methods

        public void Update(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();
            GamePadState[] gamePadStates = new GamePadState[4];
            for (int i = 0; i < gamePadStates.Length; i++)
                gamePadStates[i] = GamePad.GetState(i);

            InputContext context = new InputContext(keyboardState, m_LastKeyboardState,
                Mouse.GetState(), gamePadStates, m_LastGamePadStates);
            m_LastKeyboardState = keyboardState;
            m_LastGamePadStates = gamePadStates;

            HandleInput(context);
        }

        /// <summary>
        /// Hands the context to the handlers found when the call starts, in tree order.
        /// </summary>
        public void HandleInput(InputContext context)
        {
            List<GameObject> handlers = new List<GameObject>();
            GameObject.FindAll<InputHandlerComponent>(handlers, m_RootObject, InputHandlerComponent.HandlerIsActive);
            foreach (GameObject handler in handlers)
            {
                InputHandlerComponent inputHandler = handler.Find<InputHandlerComponent>();
                if (inputHandler != null && inputHandler.HandleInput != null)
                    inputHandler.HandleInput(context);
            }
        }

        #endregion // Methods
    }
}
