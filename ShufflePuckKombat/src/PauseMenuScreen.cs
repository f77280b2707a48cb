/*
 * Builds the pause popup as a screen that registers itself, made of a faded background sprite, a
 * "Paused" title, and Continue and Quit menu items. The screen component drives a 0.15 second fade
 * in and out through Screen_TransitionChanged, which scales every visual part's alpha by the
 * transition position. HandleInput moves the selection through m_MenuItems with wrap-around, and
 * the back action behaves like choosing Continue. Both menu actions switch off the input handler
 * after starting the screen change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;

namespace ShufflePuckKombat
{
    public class PauseMenuScreen : GameObject
    {
    #region Fields

        /// <summary>
        /// Holds the transition settings and the callback that fades the parts stored in the fields
        /// below.
        /// </summary>
        private GameScreenComponent m_Screen;

        private TextComponent m_TitleText;
        private SpriteComponent m_MenuBackground;

        /// <summary>
        /// List order is the navigation order; index 0 is Continue, which the back action relies
        /// on.
        /// </summary>
        private List<MenuItem> m_MenuItems = new List<MenuItem>();

        /// <summary>
        /// Full background opacity; the fade multiplies it, so at transition position 0.5 the alpha
        /// is 0.4.
        /// </summary>
        private static readonly float BACKGROUND_ALPHA = 0.8f;

    #endregion

    #region Constructors
    
        public PauseMenuScreen(ScreenManager screenManager)
            : base("PauseMenuScreen")
        {
            // Registered with the screen manager before its components are built.
            screenManager.NewScreensRoot.Add(this);

            //== Configure the "Screen" component (i.e. handless the transition states etc)
            m_Screen = new GameScreenComponent();
            m_Screen.TransitionOnTime = 0.15f;
            m_Screen.TransitionOffTime = 0.15f;
            m_Screen.OnTransitionChanged = Screen_TransitionChanged;
            Components.Add(m_Screen);



            //== Configure the "Input Handler"
            InputHandlerComponent inputHandler = new InputHandlerComponent();
            inputHandler.HandleInput = HandleInput;
            Components.Add(inputHandler);



            //== Configure the "Renderable" component
            RenderableComponent renderComponent = new RenderableComponent();
            Components.Add(renderComponent);



            //== Configure the menu background game object
            GameObject background = new GameObject("PausePopupBg");
            Children.Add(background);

            //== Configure the background sprite
            m_MenuBackground = new SpriteComponent();
            m_MenuBackground.Alpha = BACKGROUND_ALPHA;
            m_MenuBackground.Texture = GetContentManager().Load<Texture2D>("Content/Textures/PopupBackground");
            m_MenuBackground.Size = new Vector2(0.4f, 0.6f);
            m_MenuBackground.Position = new Vector2(0.5f, 0.5f);
            background.Components.Add(m_MenuBackground);


            //== Configure the menu title text
            GameObject titleTextObject = new GameObject("PauseMenuTitle");
            Children.Add(titleTextObject);

            m_TitleText = new TextComponent();
            m_TitleText.Color = new Color(230, 91, 0);
            m_TitleText.Font = GetContentManager().Load<SpriteFont>("Content/Fonts/MenuFont");
            m_TitleText.Size = 0.13f;
            m_TitleText.Position = new Vector2(0.5f, 0.3f);
            m_TitleText.HorizontalAlignment = TextHorizontalAlignment.Center;
            m_TitleText.Text = "Paused";
            titleTextObject.Components.Add(m_TitleText);



            //== Configure the menu items
            Vector2 itemOffset = new Vector2(0f, 0.1f);

            MenuItem continueItem = new MenuItem(this);
            continueItem.Label = "Continue";
            continueItem.Position = new Vector2(0.4f, 0.52f);
            // Continue starts selected, because HandleInput only moves the selection away from an
            // item that already has IsSelected set.
            continueItem.IsSelected = true;
            continueItem.OnSelected = Continue_Selected;
            m_MenuItems.Add(continueItem);

            MenuItem quit = new MenuItem(this);
            quit.Label = "Quit";
            // The 0.1 offset puts Quit at (0.4, 0.62), directly below Continue.
            quit.Position = continueItem.Position + itemOffset;
            quit.IsSelected = false;
            quit.OnSelected = Quit_Selected;
            m_MenuItems.Add(quit);
        }
         

    #endregion


    #region Event Handlers

        private void Continue_Selected(MenuItem item)
        {
            Game.ScreenManager.TransitionOff(this);
            // With the handler off, no further navigation or selection happens while the screen
            // fades away.
            Find<InputHandlerComponent>().IsActive = false;
        }

        private void Quit_Selected(MenuItem item)
        {
            // UnloadAllAndTransitionTo receives a freshly built main menu screen.
            Game.ScreenManager.UnloadAllAndTransitionTo(new MainMenuScreen(Game.ScreenManager));
            Find<InputHandlerComponent>().IsActive = false;
        }

         
        private void Screen_TransitionChanged(float transitionPosition)
        {
            m_MenuBackground.Alpha = transitionPosition * BACKGROUND_ALPHA;
            m_TitleText.Alpha = transitionPosition;

            foreach (MenuItem item in m_MenuItems)
            {
                item.Alpha = transitionPosition;
            }
        } 

        private void HandleInput(InputContext inputContext)
        {
            MenuInputTranslator translator = new MenuInputTranslator(inputContext);

            // If up and down both register in one frame, down wins because it is checked last.
            int direction = 0;

            if (translator.IsMenuUp())
            {
                direction = -1;
            }

            if (translator.IsMenuDown())
            {
                direction = 1;
            }

            for (int i = 0; i < m_MenuItems.Count; ++i)
            {
                if (m_MenuItems[i].IsSelected)
                {
                    // Wraps at both ends: with two items, moving down from Quit (index 1) gives 2,
                    // which becomes 0, and moving up from Continue gives -1, which becomes 1.
                    int newIndex = i + direction;

                    if (newIndex >= m_MenuItems.Count)
                    {
                        newIndex = 0;
                    }

                    if (newIndex < 0)
                    {
                        newIndex = m_MenuItems.Count - 1;
                    }

                    // With no direction the index is unchanged, so no sound plays and the
                    // selection stays put.
                    if (newIndex != i)
                    {
                        m_MenuItems[i].IsSelected = false;
                        m_MenuItems[newIndex].IsSelected = true;

                        Nearest<SoundBankComponent>().PlayCue("MenuMove");
                    }

                    break;
                }
            }

            if (translator.IsMenuBack())
            {
                // Back is checked after navigation, so it acts as Continue whichever item is
                // selected.
                Continue_Selected(m_MenuItems[0]);
            }
        }

    #endregion
    }
}
