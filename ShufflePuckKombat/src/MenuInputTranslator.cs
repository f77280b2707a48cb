using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;

namespace ShufflePuckKombat
{
    /// <summary>
    /// Maps gamepad buttons and keyboard keys onto abstract menu actions so menu screens never test
    /// raw input themselves.
    /// </summary>
    public class MenuInputTranslator 
    {
        /// <summary>
        /// Supplies the per-frame input state; every query below reads it and nothing here stores
        /// earlier frames.
        /// </summary>
        private InputContext m_Context;

        public MenuInputTranslator(InputContext context)
        {
            m_Context = context;
        }

        /// <summary>
        /// Decrements a menu value (e.g. menu slider or spinner) down one notch
        /// </summary>
        public bool IsMenuDecrement()
        {
            // Single presses only, so holding a direction steps a slider one notch instead of once
            // per frame.
            return 
                 m_Context.IsSinglePress(Buttons.DPadLeft)
            ||  m_Context.IsSinglePress(Buttons.LeftThumbstickLeft)
            ||  m_Context.IsSinglePress(Keys.Left)
            ||  m_Context.IsSinglePress(Keys.OemMinus);
        }

        /// <summary>
        /// Moves selection down one item in a vertical menu
        /// </summary>
        public bool IsMenuDown()
        {
            // The thumbstick counts as a press like the D-pad, so a held stick moves the selection
            // one item, not continuously.
            return 
                 m_Context.IsSinglePress(Buttons.DPadDown)
            ||  m_Context.IsSinglePress(Buttons.LeftThumbstickDown)
            ||  m_Context.IsSinglePress(Keys.Down);
        }
        
        /// <summary>
        /// Increments a menu value (e.g. menu slider or spinner) up one notch
        /// </summary>
        public bool IsMenuIncrement()
        {
            return 
                 m_Context.IsSinglePress(Buttons.DPadRight) 
            ||  m_Context.IsSinglePress(Buttons.LeftThumbstickRight) 
            ||  m_Context.IsSinglePress(Keys.Right)
            ||  m_Context.IsSinglePress(Keys.OemPlus);
        }

        /// <summary>
        /// Selects the back option on a menu
        /// </summary>
        public bool IsMenuBack()
        {
            // Gamepad Back and B both cancel, matching the Escape key on keyboard.
            return 
                 m_Context.IsSinglePress(Buttons.Back) 
            ||  m_Context.IsSinglePress(Buttons.B)
            ||  m_Context.IsSinglePress(Keys.Escape);
        }

        /// <summary>
        /// Selects a menu option (clicking a button, selecting a menu item, exiting a text box, etc)
        /// </summary>
        public bool IsMenuSelect()
        {
            // Space selects as well as Enter, so Space can't be used as a separate menu action
            // without conflicting.
            return
                 m_Context.IsSinglePress(Buttons.A) 
            ||  m_Context.IsSinglePress(Buttons.Start) 
            ||  m_Context.IsSinglePress(Keys.Enter) 
            ||  m_Context.IsSinglePress(Keys.Space);
        }

        /// <summary>
        /// Moves selection up one item in a vertical menu
        /// </summary>
        public bool IsMenuUp()
        {
            return
                 m_Context.IsSinglePress(Buttons.DPadUp) 
            ||  m_Context.IsSinglePress(Buttons.LeftThumbstickUp) 
            ||  m_Context.IsSinglePress(Keys.Up);
        }

    }
}
