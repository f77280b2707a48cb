#region Using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TalneTix.GameFramework;
#endregion
namespace ShufflePuckKombat
{
    /// <summary>
    /// A simple game screen that just demonstrates that a couple things are working.
    /// </summary>
    public class TestScreen2 : GameObject
    {
        /// <summary>
        /// The root where all 2D nodes should go.  This is setup for you in the constructor
        /// </summary>
        private GameObject m_2dSceneRoot = null;
        /// <summary>
        /// The root where all 3D nodes should go.  This is setup for you in the constructor.
        /// </summary>
        private GameObject m_3dSceneRoot = null;
        private GameScreenComponent m_Screen = null;
        private DebugCamera m_Camera = null;
        /// <summary>
        /// The constructor is where we define all the components this object will hold.
        /// </summary>
        public TestScreen2(ScreenManager screenManager) : base("TestScreen2") {
            //Basic setup, tell the screen we are active and set some default transitions.
            screenManager.NewScreensRoot.Add(this);
            m_Screen = new GameScreenComponent();
            m_Screen.TransitionOnTime = 0.2f;
            m_Screen.TransitionOffTime = 0.2f;
            Components.Add(m_Screen);
            //Setup the content manager that will be used by the children of our screen.
            ContentManagerComponent contentManager = new ContentManagerComponent(Game); //Pass in the game and the manager will setup the root content path for you.
            Components.Add(contentManager);
            //We want some input, so make an input handler and tell it to call our HandleInput function when it receives input.
            InputHandlerComponent inputHandler = new InputHandlerComponent();
            inputHandler.HandleInput = HandleInput;
            Components.Add(inputHandler);
            //Set up the physics space that simulates the test objects.
            PhysicsSpaceComponent spaceComponent = new PhysicsSpaceComponent();
            Components.Add(spaceComponent);
            //You can find out more info on these settings in the BEPUPhysics documents and source code, but these are the gravity settings.
            spaceComponent.Space.SimulationSettings.MotionUpdate.Gravity = new Vector3(0,-9.81f,0);
            
            //This is an example of how to setup your 3d scene.  Everything that is to be drawn in 3d should be a child of this scene root.
            m_3dSceneRoot = new GameObject("3dSceneRoot", this);
            m_Camera = new DebugCamera(m_3dSceneRoot);
            m_Camera.FarDistance = 70.0f;
            Game.RenderManager.ActiveCamera = m_Camera;     //Tell the render system we want to view the scene via the game frameworks built-in debugging camera, but you can create your own.
            
            //Let's add a skybox so we can see it is working.
            GameObject skyBoxObject = new GameObject("SkyCube", m_3dSceneRoot); //Create our skybox as a child of our 3d scene root.  It doesn't really matter if it were in our 2d scene root either, the skybox just happens to be in 3d space, so it goes there.
            SkyCubeComponent skyCube = new SkyCubeComponent(skyBoxObject);  //Create our skybox.
            skyCube.CubeTexture = GetContentManager().Load<TextureCube>("Content/Textures/SkyCubes/Buddha");    //This loads a skybox texture that came with the game framework, if you don't trust that the skybox works at all use this and it should work.
            // This is the same fixed sky cube transform used on the other test screen, with the
            // translation in the last row.
            skyCube.Orientation = new Matrix(-0.7259374f, -0.006751959f, -0.6877277f, 0f, 0f, 0.999952f, -0.009817306f, 0f, 0.6877609f, -0.007126749f, -0.7259024f, 0f, -0.2290585f, -0.06691094f, -8.481976f, 1f);

            //To test a collidible puck
            new TestBall(m_3dSceneRoot);
            //Floor
            new ConcreteFloor(m_3dSceneRoot);
            GameObject alphaObject = new GameObject("AlphaTest", m_3dSceneRoot);
            ModelComponent alphaComponent = new ModelComponent();
            // The component is added to its object before its model and material are set. It is
            // the same component instance either way, so the settings still apply to it.
            alphaObject.Components.Add(alphaComponent);
            alphaComponent.Model = GetContentManager().Load<Model>("Content/Models/AlphaTest");	//Load the content via the default content manager provided to all 3d nodes.
            alphaComponent.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/AlphaTest");
            alphaComponent.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            alphaComponent.UseDoubleSidedAlpha = true;
            alphaComponent.BaseMaterial.SpecularAmount = 0.0f;
            alphaComponent.BaseMaterial.SpecularPower = 1.0f;

            // The tree's sphere collider is never added to this space, so objects in the space
            // will not collide with it.
            new Tree(m_3dSceneRoot);
            
            //Let's add an ambient light to the world.
            GameObject ambientLight = new GameObject("AmbientLight", m_3dSceneRoot);
            AmbientLightComponent ambientComponent = new AmbientLightComponent();
            ambientComponent.Color = new Vector4(0.2f, 0.2f, 0.2f, 1.0f);
            ambientLight.Components.Add(ambientComponent);  //And add our ambient light component to that object.
            //Let's add some directional lights to the world.  There can be an infinite number of directional lights... but only ONE of them can have shadows enabled on it, so we pick just one of them for shadows and put it in a node by itself.
            GameObject directionalLight = new GameObject("DirectionalLight", m_3dSceneRoot);
            DirectionalLightComponent directionalComponent = new DirectionalLightComponent();
            directionalComponent.Color = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            // This is the direction vector handed to the light component, exactly as written.
            directionalComponent.Direction = new Vector3(0.5f,1.0f,0.25f);
            directionalComponent.ShadowsEnabled = true; //Only ONE directional light may have shadows enabled... even if there are 8,712 directional lights in the scene, only ONE of them may cast shadows and we pick it.
            directionalLight.Components.Add(directionalComponent);  //And add the light component to that object.
            
            //To make sure that the 2d rendering works, we'll display something in 2D on top of the 3D. 
            m_2dSceneRoot = new GameObject("2dSceneRoot", this);  //The name doesn't matter really, but I usually call it "2dSceneRoot"
            
            //Let's make a manager layer for fading in and out.
            GameObject managerLayer = new GameObject("ManagerLayer", this);
            // The fader is tied to the screen's 0.2-second transitions through the callback on the
            // next line.
            FadeLayer fader = new FadeLayer(this);
            m_Screen.OnTransitionChanged = fader.OnTransitionChanged;   //Make the fade manager respond to state changed in the screen, like when it starts transitioning off.
        }
        /// <summary>
        /// If we had any input of our own, we'd handle it here, but for the most part we just have input purely for testing,
        /// AND (yes AND not OR) for accessing the debug camera in this screen, which over rides the debug input in the framework.
        /// </summary>
        /// <param name="inputContext">A property that contains the state of all input devices that are captured for the 'parent' object of the 
        /// input handler component.</param>
        private void HandleInput(InputContext inputContext) {
            
            // Camera input is switched off while another screen, such as the pause popup, has
            // focus. It comes back on when focus returns.
            if(!m_Screen.HasFocus) {  //If our screen isn't focused, turn the debug camera input off.
                m_Camera.Find<InputHandlerComponent>().IsActive = false;
            }
            else {  //Otherwise, turn the debug camera input on.
                m_Camera.Find<InputHandlerComponent>().IsActive = true;
                GameplayInputTranslator input = new GameplayInputTranslator(inputContext);
                // The pause popup can only be opened from a focused screen, which keeps popups
                // from stacking.
                if(input.IsPause()) {
                    Game.ScreenManager.TransitionToPopup(new PauseMenuScreen(Game.ScreenManager));
                }
            }
        }
    }
}
