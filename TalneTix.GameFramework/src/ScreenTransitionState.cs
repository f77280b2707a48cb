/*
 * Lists the phases of a screen: shown, hidden, or moving between them.
 */
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    public enum ScreenTransitionState
    {
        On,
        Off,
        TransitioningOn,
        TransitioningOff,
        TransitioningOffAll
    };
}
