/*
 * Turns held keys and left-thumbstick directions read from an InputContext into six yes/no camera
 * movement queries: forward, backward, strafe left, strafe right, up and down. Each query checks
 * its keyboard key first. For the four horizontal moves it then checks a thumbstick direction, and
 * returns true when either one is down. The translator keeps only the context it was given, so
 * each answer reflects whatever state that context holds at the moment of the call.
 */
using Microsoft.Xna.Framework.Input;

namespace TalneTix.GameFramework
{
    public class DebugCameraInputTranslator
    {
        #region Fields

        /// <summary>
        /// Context that every query reads from; set once in the constructor.
        /// </summary>
        private InputContext m_Context;

        #endregion // Fields

        public DebugCameraInputTranslator(InputContext context)
        {
            m_Context = context;
        }

        public bool IsMoveBackward()
        {
            if (m_Context.IsDown(Keys.S))
                return true;
            else if (m_Context.IsDown(Buttons.LeftThumbstickDown))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Vertical moves are keyboard-only: Q lowers and E raises, and no gamepad button is
        /// checked.
        /// </summary>
        public bool IsMoveDown()
        {
            if (m_Context.IsDown(Keys.Q))
                return true;
            else
                return false;
        }

        public bool IsMoveForward()
        {
            if (m_Context.IsDown(Keys.W))
                return true;
            else if (m_Context.IsDown(Buttons.LeftThumbstickUp))
                return true;
            else
                return false;
        }

        public bool IsMoveUp()
        {
            if (m_Context.IsDown(Keys.E))
                return true;
            else
                return false;
        }

        public bool IsStrafeLeft()
        {
            if (m_Context.IsDown(Keys.A))
                return true;
            else if (m_Context.IsDown(Buttons.LeftThumbstickLeft))
                return true;
            else
                return false;
        }

        public bool IsStrafeRight()
        {
            if (m_Context.IsDown(Keys.D))
                return true;
            else if (m_Context.IsDown(Buttons.LeftThumbstickRight))
                return true;
            else
                return false;
        }
    }
}
