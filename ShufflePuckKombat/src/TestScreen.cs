/*
 * Builds a physics test screen. It registers itself with the screen manager, adds screen, content,
 * input and physics components, and then fills a 3D scene with a debug camera, fifty test balls, a
 * floor and two lights. Gravity starts off, and the G key or the gamepad A button toggles it.
 * Input is handled only while the screen has focus, and the screen's transitions drive a fade
 * layer.
 */
using BEPUphysics;
using Microsoft.Xna.Framework;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework.Input;

namespace ShufflePuckKombat
{
    public class TestScreen : GameObject 
    {
        private GameObject m_2dSceneRoot;
        private GameObject m_3dSceneRoot;

        private GameScreenComponent   m_Screen;
        private DebugCamera          m_Camera;

        public TestScreen(ScreenManager screenManager)
            : base("TestScreen")
        {
            screenManager.NewScreensRoot.Add(this);

            m_Screen = new GameScreenComponent();
            m_Screen.TransitionOnTime = 0.2f;
            m_Screen.TransitionOffTime = 0.2f;
            Components.Add(m_Screen);

            // Added before any child object is created below, so children that load content in
            // their constructors can reach it.
            ContentManagerComponent contentManager = new ContentManagerComponent(Game);
            Components.Add(contentManager);
    
            InputHandlerComponent inputHandler = new InputHandlerComponent();
            inputHandler.HandleInput = HandleInput;
            Components.Add(inputHandler);

            PhysicsSpaceComponent physicsSpaceComponent = new PhysicsSpaceComponent();
            Components.Add(physicsSpaceComponent);
            // Gravity starts at zero, and HandleInput toggles it.
            physicsSpaceComponent.Space.SimulationSettings.MotionUpdate.Gravity = Vector3.Zero;

            // Add 3d, 2d and layer scenes
            m_3dSceneRoot = new GameObject("3dSceneRoot",this);
            
            
            // Add the camera scene node
            m_Camera = new DebugCamera(m_3dSceneRoot);

            m_Camera.FarDistance = 70;
            Game.RenderManager.ActiveCamera = m_Camera;

            // Each ball is attached to the scene through its parent argument, m_3dSceneRoot.
            for (int i = 0; i < 50; i++)
            {
                TestBall ball = new TestBall(m_3dSceneRoot);
            }

            ConcreteFloor floor = new ConcreteFloor(m_3dSceneRoot);

            #region Lights

            GameObject ambientLight = new GameObject("AmbientLight",m_3dSceneRoot);
            AmbientLightComponent ambientLightComponent = new AmbientLightComponent();
            ambientLight.Components.Add(ambientLightComponent);
            ambientLightComponent.Color = new Vector4(0.1f,0.1f,0.1f,1f);


            GameObject directionalLight = new GameObject("DirectionalLight",m_3dSceneRoot);
            DirectionalLightComponent directionalLightComponent = new DirectionalLightComponent();
            directionalLight.Components.Add(directionalLightComponent);
            directionalLightComponent.Color = new Vector4(0.5f, 0.5f, 0.5f, 1f);
            directionalLightComponent.Direction = new Vector3(-1f, 1f, 0.5f);
            // Only the directional light casts shadows; the ambient light adds a flat 0.1 grey
            // fill.
            directionalLightComponent.ShadowsEnabled = true;


            #endregion

            
            m_2dSceneRoot = new GameObject("2dSceneRoot",this);

            GameObject managerLayer = new GameObject("ManagerLayer", this);
            FadeLayer fade = new FadeLayer(this);
            // Passes the screen's transition progress to the fade layer, so the 0.2 second
            // transitions set above reach the fade.
            m_Screen.OnTransitionChanged = fade.OnTransitionChanged;
        }

        public void Ball_InitialCollisionDetected(Entity sender, Entity other, BEPUphysics.CollisionPair collisionPair)
        {
        }

        #region Input Events

        private void HandleInput(InputContext inputContext)
        {
            // While another screen, such as the pause popup, has focus, the camera's own input
            // handler is switched off so that input meant for that screen does not move the
            // camera.
            if ( !m_Screen.HasFocus )
            {
                m_Camera.Find<InputHandlerComponent>().IsActive = false;
                return;
            }
            // This runs on every frame the screen has focus, undoing the switch-off above.
            m_Camera.Find<InputHandlerComponent>().IsActive = true;
                

            GameplayInputTranslator translator = new GameplayInputTranslator(inputContext);
            // Handling goes on after the pause popup is opened, so a G or A press in the same
            // frame still toggles gravity.
            if ( translator.IsPause() )
            {
                // Go to pause menu
                Game.ScreenManager.TransitionToPopup(new PauseMenuScreen(Game.ScreenManager));
            }

            if ( inputContext.IsSinglePress(Keys.G) || inputContext.IsSinglePress(Buttons.A) )
            {
                PhysicsSpaceComponent physics = Find<PhysicsSpaceComponent>();
                
                // Exact comparison works because this class assigns only zero or (0, -9.81, 0).
                // Any other value set elsewhere would count as on and be set to zero.
                if ( physics.Space.SimulationSettings.MotionUpdate.Gravity == Vector3.Zero )
                {
                    physics.Space.SimulationSettings.MotionUpdate.Gravity = new Vector3(0,-9.81f,0);
                }
                else
                {
                    physics.Space.SimulationSettings.MotionUpdate.Gravity = Vector3.Zero;
                }
            }

        }


        #endregion

    }
}
