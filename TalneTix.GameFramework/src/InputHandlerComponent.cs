/*
 * Holds an input callback plus an active flag that starts true, and offers a static check for
 * whether a framework component is an active input handler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TalneTix.GameFramework
{
    public class InputHandlerComponent : IFrameworkComponent
    {
        public delegate void InputHandler(InputContext inputContext);
        public InputHandler HandleInput { get; set; }
        public bool IsActive { get; set; }

        public InputHandlerComponent()
        {
            IsActive = true;
        }

        public static bool HandlerIsActive(IFrameworkComponent component)
        {
            if (component is InputHandlerComponent)
                return (component as InputHandlerComponent).IsActive;
            // Any other component type counts as inactive, so one check can filter a mixed
            // component list.
            return false;
        }
    }
}
