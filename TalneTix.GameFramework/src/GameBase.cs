using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using BEPUphysics;
using BEPUphysics.Entities; 
// required to get BD#'s Entities because of collision w/ Microsoft.Xna.Framework.Content.Entities

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Derived games call InitializeRootObject, then InitializeManagers and InitializeAudio, before
    /// UpdateManagers or PerformDrawing run.
    /// </summary>
    public class GameBase : Game
    {
        public AudioEngine AudioEngine { get; set; }
        public InputManager InputManager { get; set; }
        public PhysicsManager PhysicsManager { get; set; }
        public RenderManager RenderManager { get; set; }
        public Random Random { get; set; }
        public GameObject RootGameObject { get; set; }
        public ScreenManager ScreenManager { get; set; }
        public UpdateManager UpdateManager { get; set; }

        public GameBase()
        {
        }

        #region Initialization

        /// <summary>
        /// Required before UpdateManagers, which calls AudioEngine.Update every frame.
        /// </summary>
        protected void InitializeAudio(string globalSettingsPath)
        {
            AudioEngine = new AudioEngine(globalSettingsPath);
        }

        /// <summary>
        /// Needs InitializeRootObject first. Otherwise every manager receives a null root.
        /// </summary>
        protected void InitializeManagers()
        {
            this.InputManager = new InputManager(RootGameObject);
            this.UpdateManager = new UpdateManager(RootGameObject);
            this.RenderManager = new RenderManager(RootGameObject);
            this.ScreenManager = new ScreenManager(RootGameObject);
            this.PhysicsManager = new PhysicsManager(RootGameObject);

            Random = new Random();
        }

        protected void InitializeRootObject()
        {
            RootGameObject = new GameObject("Root");
            RootGameObject.Game = this;

            // Configure game objects
            ContentManagerComponent cmc = new ContentManagerComponent(this);
            RootGameObject.Components.Add(cmc);
        }

        #endregion // Initialization

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected void UpdateManagers(GameTime gameTime)
        {
            // Input is polled before physics and object updates, so both see this frame's input.
            // Screens update last.
            this.InputManager.Update(gameTime);
            this.PhysicsManager.Update(gameTime);
            this.UpdateManager.Update(gameTime);
            this.AudioEngine.Update();
            this.ScreenManager.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected void PerformDrawing(GameTime gameTime)
        {
            this.RenderManager.Draw(gameTime);
        }

        protected override void Dispose(bool calledByUserCode)
        {
            // The object tree is disposed only on an explicit Dispose, not from the finalizer
            // path.
            if (calledByUserCode)
                RootGameObject.Dispose();

            base.Dispose(calledByUserCode);
        }
    }
}
