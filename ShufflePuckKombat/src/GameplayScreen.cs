/*
 * Sets up one match as a screen. The constructor attaches it to the screen manager and adds a fade
 * transition, input, update and physics components. It then builds the 3D scene (courtyard, table,
 * puck, camera, two paddles) and a manager layer of controllers that all share the same paddle,
 * puck and table objects. HandleInput opens the pause popup and toggles physics debug drawing.
 * OnUpdate switches the input handler on or off to track whether the screen has focus.
 */
using Microsoft.Xna.Framework;
using TalneTix.GameFramework;
using BEPUphysics;
using Microsoft.Xna.Framework.Input;
using BEPUphysicsDrawer;
using BEPUphysicsDrawer.Models;
using BEPUphysics.CollisionRuleManagement;

namespace ShufflePuckKombat
{
    public class GameplayScreen : GameObject
    {
        private GameObject              m_2dSceneRoot;
        private GameObject              m_3dSceneRoot;

        private GameScreenComponent     m_Screen;
        private DebugCamera             m_Camera;

        private InputHandlerComponent   m_InputHandler;
        private GameplayInputTranslator m_InputTranslator;
        private bool                    m_PhysicsDrawingEnabled;

        public GameplayScreen(ScreenManager screenManager) : base("GameplayScreen")
        {
            #region Screen Component Definition
            // The base constructor gets no parent; the screen instead adds itself to the screen
            // manager's NewScreensRoot.
            screenManager.NewScreensRoot.Add(this);

            m_Screen = new GameScreenComponent();
            m_Screen.TransitionOnTime = 0.2f;
            m_Screen.TransitionOffTime = 0.2f;
            Components.Add(m_Screen);

            FadeLayer fadeLayer = new FadeLayer(this);
            // The fade layer follows the screen's transitions, which take 0.2 seconds each way.
            m_Screen.OnTransitionChanged = fadeLayer.OnTransitionChanged;

            ContentManagerComponent contentManager = new ContentManagerComponent(Game);
            Components.Add(contentManager);
            #endregion

            #region Input Component Definition
            m_InputHandler = new InputHandlerComponent();
            m_InputHandler.HandleInput = HandleInput;
            Components.Add(m_InputHandler);

            m_InputTranslator = new GameplayInputTranslator();
            #endregion

            #region Updateable Component Definition
            UpdateableComponent updateableComponent = new UpdateableComponent();
            updateableComponent.OnUpdate = OnUpdate;
            Components.Add(updateableComponent);
            #endregion

            #region Physics Definition
            // The physics space is created before the scene hierarchy. Objects such as SphereOTron
            // add their entities to the nearest PhysicsSpaceComponent inside their constructors.
            PhysicsSpaceComponent physicsComponent = new PhysicsSpaceComponent();
            Components.Add(physicsComponent);

            physicsComponent.Space.SimulationSettings.MotionUpdate.Gravity = new Vector3(0.0f, -9.81f, 0.0f);
            physicsComponent.Space.SimulationSettings.CollisionDetection.DefaultMargin = 0.01f;
            // Gravity pulls 9.81 along negative Y. The collision margin is 0.01, and collision
            // detection is fully continuous.
            physicsComponent.Space.SimulationSettings.CollisionDetection.CollisionDetectionType = CollisionDetectionType.FullyContinuous;

            m_PhysicsDrawingEnabled = false;
            #endregion

            #region Scene Hierarchy
            // Create 3d scene objects.
            
            m_3dSceneRoot = new GameObject("3dSceneRoot", this);

            CourtyardSceneryOptimized courtyardScenery = new CourtyardSceneryOptimized(m_3dSceneRoot);

            Table table = new Table(m_3dSceneRoot);


            Puck puck = new Puck(m_3dSceneRoot);


            m_Camera = new DebugCamera(m_3dSceneRoot);
            m_Camera.FarDistance = 30.0f;
            // This camera becomes the renderer's active camera. It sits 1 unit up and 3.5 units
            // back and draws nothing beyond 30 units.
            Game.RenderManager.ActiveCamera = m_Camera;
            m_Camera.Position = new Vector3(0, 1, 3.5f);


            MagnetPaddle player1Paddle = new MagnetPaddle(m_3dSceneRoot);

            VoodooPaddle player2Paddle = new VoodooPaddle(m_3dSceneRoot);

            
            m_2dSceneRoot = new GameObject("2dSceneRoot", this);
            #endregion

            
            GameObject managerLayer = new GameObject("ManagerLayer", this);

            // Every controller in the manager layer receives the same paddle, puck and table
            // instances, so they all act on one shared set of objects.
            GameEventController gameEventController = new GameEventController(managerLayer, player1Paddle, player2Paddle, puck, table);

            PhysicsAssistController physicsAssistController = new PhysicsAssistController(managerLayer, player1Paddle, player2Paddle, puck, table);
            
            // Both paddles are driven by AiBasicController here, each from its own start position
            // taken from GameEventController.
            AiBasicController player1AiController = new AiBasicController(managerLayer, player1Paddle, puck, table, GameEventController.Player1PaddleStart);
            AiBasicController player2AiController = new AiBasicController(managerLayer, player2Paddle, puck, table, GameEventController.Player2PaddleStart);
        }

        private void HandleInput(InputContext inputContext)
        {
            // Input is ignored while the screen lacks focus, for example while the pause popup is
            // on top.
            if (!m_Screen.HasFocus)
            {
                return;
            }

            m_InputTranslator.SetInputSource(inputContext);

            if (m_InputTranslator.IsPause())
            {
                Game.ScreenManager.TransitionToPopup(new PauseMenuScreen(Game.ScreenManager));
            }

            // A single press of P flips the debug drawing flag. Only entities in the space at the
            // moment of the press are handed to the drawer, and turning the flag off clears the
            // drawer.
            if (inputContext.IsSinglePress(Keys.P))
            {
                m_PhysicsDrawingEnabled = !m_PhysicsDrawingEnabled;

                if (m_PhysicsDrawingEnabled == true)
                {
                    Space physicsSpace = Find<PhysicsSpaceComponent>().Space;

                    foreach (BEPUphysics.Entities.Entity entity in physicsSpace.Entities)
                    {
                        Game.PhysicsManager.Drawer.Add(entity);
                    }
                }
                else
                {
                    Game.PhysicsManager.Drawer.Clear();
                }
            }
        }

        public void OnUpdate(GameTime gameTime)
        {
            // Keeps the input handler's active flag equal to screen focus; it changes only when
            // the two differ.
            if (m_Screen.HasFocus && !m_InputHandler.IsActive)
            {
                m_InputHandler.IsActive = true;
            }
            else if (!m_Screen.HasFocus && m_InputHandler.IsActive)
            {
                m_InputHandler.IsActive = false;
            }
        }
    }
}
