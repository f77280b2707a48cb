namespace TalneTix.GameFramework
{
    /// <summary>
    /// Marks an object as a screen and holds its transition. The ScreenManager moves the position
    /// between 0 (off) and 1 (on) and sets HasFocus.
    /// </summary>
    public class GameScreenComponent : IFrameworkComponent
    {
        #region Delegates
        public delegate void TransitionChangedHandler(float transitionPosition);
        #endregion

        #region Properties

        /// <summary>
        /// True only for the top screen while it is on or transitioning on.
        /// </summary>
        public bool HasFocus { get; set; }

        /// <summary>
        /// Called with the new position each time the transition moves.
        /// </summary>
        public TransitionChangedHandler OnTransitionChanged { get; set; }

        /// <summary>
        /// Seconds from off to on; zero brings the screen on at once.
        /// </summary>
        public float TransitionOnTime { get; set; }

        /// <summary>
        /// Seconds from on to off; zero takes the screen off at once.
        /// </summary>
        public float TransitionOffTime { get; set; }

        public float TransitionPosition { get; set; }
        public ScreenTransitionState TransitionState { get; set; }

        #endregion // Properties

        public GameScreenComponent()
        {
            HasFocus = false;
            TransitionPosition = 0.0f;
            TransitionState = ScreenTransitionState.Off;
        }
    }
}
