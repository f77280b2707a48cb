using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Shows screens, lays popups over them and takes them off. A screen is an object with a
    /// GameScreenComponent; it adds itself to NewScreensRoot while it is built, so it finds the
    /// game and the root's components through its parents. Screens shown are drawn in order,
    /// the last one on top.
    /// </summary>
    public class ScreenManager
    {
        #region Fields

        private GameObject m_ScreensRoot;

        /// <summary>
        /// Waits outside the tree until every screen shown is off.
        /// </summary>
        private GameObject m_NextScreen;

        #endregion // Fields

        /// <summary>
        /// New screens are built here. One that no call names transitions on by itself.
        /// </summary>
        public GameObject NewScreensRoot { get; private set; }

        public ScreenManager(GameObject rootObject)
        {
            m_ScreensRoot = new GameObject("ScreensRoot", rootObject);
            NewScreensRoot = new GameObject("NewScreensRoot", rootObject);
            m_NextScreen = null;
        }

        #region Methods

        /// <summary>
        /// Lays the screen over the screens shown; they stay but lose focus.
        /// </summary>
        public void TransitionToPopup(GameObject screen)
        {
            Show(screen);
        }

        public void TransitionOff(GameObject screen)
        {
            screen.Find<GameScreenComponent>().TransitionState = ScreenTransitionState.TransitioningOff;
        }

        /// <summary>
        /// Every screen shown transitions off, then the new one transitions on.
        /// </summary>
        public void UnloadAllAndTransitionTo(GameObject screen)
        {
            if (screen.Parent != null)
                screen.Parent.Remove(screen);
            m_NextScreen = screen;

            foreach (GameObject shown in m_ScreensRoot.Children)
                shown.Find<GameScreenComponent>().TransitionState = ScreenTransitionState.TransitioningOffAll;
        }

        public void Update(GameTime gameTime)
        {
            foreach (GameObject screen in NewScreensRoot.Children.ToList())
                Show(screen);

            if (m_NextScreen != null && m_ScreensRoot.Children.Count == 0)
            {
                Show(m_NextScreen);
                m_NextScreen = null;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (GameObject screen in m_ScreensRoot.Children.ToList())
            {
                GameScreenComponent screenComponent = screen.Find<GameScreenComponent>();
                if (screenComponent.TransitionState == ScreenTransitionState.TransitioningOn)
                {
                    float position = Advance(screenComponent.TransitionPosition, elapsed, screenComponent.TransitionOnTime);
                    if (position >= 1.0f)
                        screenComponent.TransitionState = ScreenTransitionState.On;
                    SetTransitionPosition(screenComponent, position);
                }
                else if (screenComponent.TransitionState == ScreenTransitionState.TransitioningOff
                    || screenComponent.TransitionState == ScreenTransitionState.TransitioningOffAll)
                {
                    float position = 1.0f - Advance(1.0f - screenComponent.TransitionPosition, elapsed, screenComponent.TransitionOffTime);
                    if (position <= 0.0f)
                        screenComponent.TransitionState = ScreenTransitionState.Off;
                    SetTransitionPosition(screenComponent, position);
                }

                // A screen whose transition off ends leaves the tree, and its physics space and
                // content go with it.
                if (screenComponent.TransitionState == ScreenTransitionState.Off)
                {
                    m_ScreensRoot.Remove(screen);
                    screen.Dispose();
                }
            }

            GameObject top = m_ScreensRoot.Children.LastOrDefault();
            foreach (GameObject screen in m_ScreensRoot.Children)
            {
                GameScreenComponent screenComponent = screen.Find<GameScreenComponent>();
                screenComponent.HasFocus = screen == top
                    && (screenComponent.TransitionState == ScreenTransitionState.On
                        || screenComponent.TransitionState == ScreenTransitionState.TransitioningOn);
            }
        }

        private static float Advance(float position, float elapsed, float transitionTime)
        {
            if (transitionTime <= 0.0f)
                return 1.0f;
            return MathHelper.Min(position + elapsed / transitionTime, 1.0f);
        }

        private static void SetTransitionPosition(GameScreenComponent screenComponent, float position)
        {
            screenComponent.TransitionPosition = MathHelper.Clamp(position, 0.0f, 1.0f);
            if (screenComponent.OnTransitionChanged != null)
                screenComponent.OnTransitionChanged(screenComponent.TransitionPosition);
        }

        private void Show(GameObject screen)
        {
            if (screen.Parent != null)
                screen.Parent.Remove(screen);
            m_ScreensRoot.Add(screen);
            screen.Find<GameScreenComponent>().TransitionState = ScreenTransitionState.TransitioningOn;
        }

        #endregion // Methods
    }
}
