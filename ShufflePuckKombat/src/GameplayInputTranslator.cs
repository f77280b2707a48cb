/*
 * Maps raw input from an InputContext to gameplay actions: paddle movement comes from the first
 * gamepad's left stick, and pause from Start or Escape. The context must be set, through the
 * constructor or SetInputSource, before either query is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;

namespace ShufflePuckKombat
{
    public class GameplayInputTranslator
    {
        #region Fields

        private InputContext m_Context;

        #endregion

        #region Constructors

        public GameplayInputTranslator()
        {
        }

        public GameplayInputTranslator(InputContext context)
        {
            SetInputSource(context);
        }

        #endregion


        #region Methods

        public Vector2 GetPaddleMovementAxis()
        {
            // Only gamepad index 0 is read; there is no keyboard mapping for movement here.
            return m_Context.CurrentGamePadStates[0].ThumbSticks.Left;
        }

        public bool IsPause()
        {
            // Either the gamepad Start button or the keyboard Escape key counts as pause.
            if (m_Context.IsSinglePress(Buttons.Start))
                return true;

            if (m_Context.IsSinglePress(Keys.Escape))
                return true;

            return false;
        }

        public void SetInputSource(InputContext context)
        {
            m_Context = context;
        }

        #endregion
    }
}
