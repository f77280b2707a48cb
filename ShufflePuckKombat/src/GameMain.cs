#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using TalneTix.GameFramework;
using BEPUphysics;
#endregion

namespace ShufflePuckKombat
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class GameMain : GameBase
    {
        private FpsCounter m_FpsCounter;
        private string m_StartScreen;



        /// <summary>
        /// Requests a 1280x720 HiDef back buffer with no depth buffer and no multisampling, and
        /// locks updates to a fixed step synced to vertical retrace. startScreen names a sandbox
        /// screen to start on in place of the main menu.
        /// </summary>
        public GameMain(string startScreen = null)
        {
            m_StartScreen = startScreen;
            GraphicsDeviceManager deviceManager = new GraphicsDeviceManager(this);
            deviceManager.GraphicsProfile = GraphicsProfile.HiDef;
            deviceManager.PreferredBackBufferWidth = 1280;
            deviceManager.PreferredBackBufferHeight = 720;
            deviceManager.PreferredBackBufferFormat = SurfaceFormat.Color;
            deviceManager.PreferMultiSampling = false;
            // With DepthFormat.None the back buffer has no depth buffer, so any 3D depth testing
            // has to rely on render targets set up elsewhere.
            deviceManager.PreferredDepthStencilFormat = DepthFormat.None;
            this.IsFixedTimeStep = true;
            deviceManager.SynchronizeWithVerticalRetrace = true;
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Initialize brain structures for use by managers
            InitializeRootObject();

            // Managers are initialized after the root object exists, because the comment above
            // says they rely on it.
            InitializeManagers();

			InitializeAudio("Content/Audio/Audio.xgs");

            // Sound bank and game state sit on the root object so that screens can reach them
            // through Nearest, as MainMenuScreen does.
            SoundBankComponent soundBank = new SoundBankComponent(RootGameObject, "Content/Audio/Global.xwb", "Content/Audio/Global.xsb");
            RootGameObject.Components.Add(soundBank);

            GameStateComponent gameState = new GameStateComponent();
            RootGameObject.Components.Add(gameState);



            // The constructor adds the screen to the screen manager on its own, so the result is
            // not used again.
            CreateStartScreen(m_StartScreen);
        }

        /// <summary>
        /// The sandbox screen TestScreen, TestScreen2 or TestScreen3 by its name, or else the main
        /// menu.
        /// </summary>
        public GameObject CreateStartScreen(string screenName)
        {
            switch (screenName)
            {
                case "TestScreen":  return new TestScreen(ScreenManager);
                case "TestScreen2": return new TestScreen2(ScreenManager);
                case "TestScreen3": return new TestScreen3(ScreenManager);
                default:            return new MainMenuScreen(ScreenManager);
            }
        }

        #region Update and Draw
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            UpdateManagers(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            PerformDrawing(gameTime);
        }
        #endregion
    }
}
