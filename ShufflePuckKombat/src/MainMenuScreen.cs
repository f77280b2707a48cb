/*
 * Shows the main menu: a black background, a title and subtitle, and four menu items for
 * difficulty, player paddle, CPU paddle and starting the game. The options are seeded from the
 * shared GameStateComponent. When Start Game is chosen, the chosen indexes are written back and
 * the screen manager is sent to a new GameplayScreen. HandleInput moves the single selected item
 * up or down with wraparound and exits the game on back. The intro cue plays only the first time a
 * menu screen finds the state flag unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShufflePuckKombat
{
    public class MainMenuScreen : GameObject
    {
        private GameScreenComponent     m_Screen;
        private List<MenuItem>          m_MenuItems;

        public MainMenuScreen(ScreenManager screenManager) : base("MainMenuScreen")
        {
            m_MenuItems = new List<MenuItem>();

            // Like GameplayScreen, the menu adds itself to the screen manager's NewScreensRoot
            // instead of taking a parent.
            screenManager.NewScreensRoot.Add(this);

            m_Screen = new GameScreenComponent();
            // Only the off transition is timed, at 0.6 seconds, and a fade layer is attached
            // further down.
            m_Screen.TransitionOffTime = 0.6f;
            Components.Add(m_Screen);

            InputHandlerComponent inputHandlerComponent = new InputHandlerComponent();
            inputHandlerComponent.HandleInput = HandleInput;
            Components.Add(inputHandlerComponent);

            RenderableComponent renderableComponent = new RenderableComponent();
            Components.Add(renderableComponent);

            #region Prototype Menu Section
            GameObject backgroundGameObject = new GameObject("MainMenuBg");
            Children.Add(backgroundGameObject);

            SpriteComponent background = new SpriteComponent();
            background.Alpha = 1.0f;
            background.Texture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/1PixelBlack");
            // The black background sprite is 1 by 1 in size, with its position set to half that
            // size, (0.5, 0.5).
            background.Size = new Vector2(1, 1);
            background.Position = background.Size / 2;
            backgroundGameObject.Components.Add(background);


            GameObject lblHeading = new GameObject("MainMenuTitle");
            Children.Add(lblHeading);

            TextComponent heading = new TextComponent();
            heading.Color = new Color(230, 91, 0);
            heading.Font = GetContentManager().Load<SpriteFont>("Content/Fonts/MenuFont");
            heading.Size = 0.15f;
            heading.Position = new Vector2(0.5f, 0.08f);
            heading.HorizontalAlignment = TextHorizontalAlignment.Center;
            heading.Text = "ShufflePuck Kombat";
            lblHeading.Components.Add(heading);


            GameObject lblSubheading = new GameObject("MainMenuSubtitle");
            Children.Add(lblSubheading);

            TextComponent subheading = new TextComponent();
            subheading.Color = heading.Color;
            subheading.Font = GetContentManager().Load<SpriteFont>("Content/Fonts/MenuFont");
            subheading.Size = 0.07f;
            subheading.Position = new Vector2(0.5f, 0.22f);
            subheading.HorizontalAlignment = TextHorizontalAlignment.Center;
            subheading.Text = "Gameplay Prototype 1";
            lblSubheading.Components.Add(subheading);
            #endregion


            #region Menu Item Screen Construction
            // Items stack downward by 0.10 each: difficulty at y 0.37, player at 0.47 and CPU at
            // 0.57. Start Game uses one and a half spacings, landing at 0.57 + 0.15 = 0.72.
            Vector2 spacingVector = new Vector2(0.0f, 0.10f);
            GameStateComponent gameState = Nearest<GameStateComponent>();


            MenuItem difficulty = new MenuItem(this);
            difficulty.Label = "Difficulty:  ";
            difficulty.Position = new Vector2(0.30f, 0.37f);
            difficulty.IsSelected = false;
            difficulty.Options = new string[] {"Easy", "Medium", "Hard"};
            // The enum value is cast to an option index, so the option order must match the enum's
            // underlying values; the same holds for the paddle lists below.
            difficulty.SelectedOptionIndex = (int)gameState.Difficulty;
            m_MenuItems.Add(difficulty);


            MenuItem player1 = new MenuItem(this);
            player1.Label = "Player:  ";
            player1.Position = difficulty.Position + spacingVector;
            player1.IsSelected = false;
            player1.Options = new string[] { "Magnet Paddle", "Turret Paddle", "Voodoo Paddle" };
            player1.SelectedOptionIndex = (int)gameState.Player1State.PaddleType;
            m_MenuItems.Add(player1);


            MenuItem player2 = new MenuItem(this);
            player2.Label = "CPU:  ";
            player2.Position = player1.Position + spacingVector;
            player2.IsSelected = false;
            player2.Options = new string[] { "Magnet Paddle", "Turret Paddle", "Voodoo Paddle" };
            player2.SelectedOptionIndex = 2;
            player2.SelectedOptionIndex = (int)gameState.Player2State.PaddleType;
            m_MenuItems.Add(player2);


            MenuItem startGame = new MenuItem(this);
            startGame.Label = "Start Game";
            startGame.Position = player2.Position + (spacingVector * 1.5f);
            // Start Game is the only item created as selected, so HandleInput always finds exactly
            // one selected item to move from.
            startGame.IsSelected = true;
            startGame.OnSelected = StartGame_Selected;
            m_MenuItems.Add(startGame);
            #endregion



            FadeLayer fadeLayer = new FadeLayer(this);
            m_Screen.OnTransitionChanged = fadeLayer.OnTransitionChanged;


            // Play intro sound if wasn't played already
            if (!gameState.StartupSoundPlayed)
            {
                Nearest<SoundBankComponent>().PlayCue("MenuStart");
                gameState.StartupSoundPlayed = true;
            }
        }


        /// <summary>
        /// Reads the items by list position (0 difficulty, 1 player, 2 CPU), so the order they were
        /// added in the constructor must not change.
        /// </summary>
        private void StartGame_Selected(MenuItem item)
        {
            GameStateComponent gameState = Nearest<GameStateComponent>();

            gameState.Difficulty = (GameDifficulty)m_MenuItems[0].SelectedOptionIndex;

            gameState.Player1State.PaddleType = (PaddleType)m_MenuItems[1].SelectedOptionIndex;
            gameState.Player2State.PaddleType = (PaddleType)m_MenuItems[2].SelectedOptionIndex;

            Game.ScreenManager.UnloadAllAndTransitionTo(new GameplayScreen(Game.ScreenManager));
            // Turning off this screen's input handler stops further presses from reaching the menu
            // while it transitions out.
            Find<InputHandlerComponent>().IsActive = false;
        }


        private void HandleInput(InputContext inputContext)
        {
            MenuInputTranslator menuInput = new MenuInputTranslator(inputContext);

            // If up and down are both reported in the same call, down wins because it is checked
            // last; with neither pressed the increment stays 0.
            int increment = 0;
            if (menuInput.IsMenuUp())       increment = -1;
            if (menuInput.IsMenuDown())     increment = 1;

            for (int x = 0; x < m_MenuItems.Count; x++)
            {
                if (m_MenuItems[x].IsSelected)
                {
                    int next = x + increment;

                    // Selection wraps: with four items, moving up from index 0 gives -1, which
                    // becomes 3, and moving down from 3 gives 4, which becomes 0.
                    if (next >= m_MenuItems.Count)  next = 0;
                    if (next < 0)                   next = m_MenuItems.Count - 1;

                    // next equals x only when the increment is 0, so no sound plays and nothing
                    // changes on those frames.
                    if (next != x)
                    {
                        m_MenuItems[x].IsSelected = false;
                        m_MenuItems[next].IsSelected = true;

                        Nearest<SoundBankComponent>().PlayCue("MenuMove");
                    }

                    break;
                }
            }

            // Back exits the whole game rather than returning to an earlier screen.
            if (menuInput.IsMenuBack())     Game.Exit();
        }
    }
}
