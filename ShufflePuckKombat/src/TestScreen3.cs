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
    public class TestScreen3 : GameObject
    {
        /// <summary>
        /// The root where all 2D nodes should go.  This is setup for you in the constructor
        /// </summary>
        private GameObject m_2dSceneRoot = null;
        /// <summary>
        /// The root where all 3D nodes should go.  This is setup for you in the constructor.
        /// </summary>
        private GameObject m_3dSceneRoot = null;
        /// <summary>
        /// This holds the screen's transition and focus state, which HandleInput reads.
        /// </summary>
        private GameScreenComponent m_Screen = null;
        private DebugCamera m_Camera = null;
        /// <summary>
        /// The constructor is where we define all the components this object will hold.
        /// </summary>
        public TestScreen3(ScreenManager screenManager) : base("TestScreen3") {
            //Basic setup, tell the screen we are active and set some default transitions.
            screenManager.NewScreensRoot.Add(this);
            // The content manager and the physics space must be added to this object before any
            // children are created, because the children look them up through their ancestors.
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
            //Set up the physics space that holds the spheres.
            PhysicsSpaceComponent spaceComponent = new PhysicsSpaceComponent();
            Components.Add(spaceComponent);
            
            //This is an example of how to setup your 3d scene.  Everything that is to be drawn in 3d should be a child of this scene root.
            m_3dSceneRoot = new GameObject("3dSceneRoot", this);
            m_Camera = new DebugCamera(m_3dSceneRoot);
            m_Camera.FarDistance = 70.0f;
            Game.RenderManager.ActiveCamera = m_Camera;     //Tell the render system we want to view the scene via the game frameworks built-in debugging camera, but you can create your own.
            
            //Let's add a skybox so we can see it is working.
            GameObject skyBoxObject = new GameObject("SkyCube", m_3dSceneRoot); //Create our skybox as a child of our 3d scene root.  It doesn't really matter if it were in our 2d scene root either, the skybox just happens to be in 3d space, so it goes there.
            SkyCubeComponent skyCube = new SkyCubeComponent(skyBoxObject);  //Create our skybox.
            skyCube.CubeTexture = GetContentManager().Load<TextureCube>("Content/Textures/SkyCubes/Buddha");    //This loads a skybox texture that came with the game framework, if you don't trust that the skybox works at all use this and it should work.
            // This is a fixed rotation and translation for the sky cube, in row-major XNA order,
            // with the translation in the last row.
            skyCube.Orientation = new Matrix(-0.7259374f, -0.006751959f, -0.6877277f, 0f, 0f, 0.999952f, -0.009817306f, 0f, 0.6877609f, -0.007126749f, -0.7259024f, 0f, -0.2290585f, -0.06691094f, -8.481976f, 1f);
            GameObject ambientLight = new GameObject("AmbientLight", m_3dSceneRoot);    //Let's add an ambient light to the world.
            AmbientLightComponent ambientComponent = new AmbientLightComponent();
            ambientComponent.Color = new Vector4(0.2f, 0.2f, 0.2f, 1.0f);
            ambientLight.Components.Add(ambientComponent);  //And add our ambient light component to that object.
            GameObject directionalLight = new GameObject("DirectionalLight", m_3dSceneRoot);    //Let's add a directional light to the world.
            DirectionalLightComponent directionalComponent = new DirectionalLightComponent();
            directionalComponent.Color = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            // This is the direction vector handed to the light component, exactly as written.
            directionalComponent.Direction = new Vector3(0.5f,1.0f,0.25f);
            directionalComponent.ShadowsEnabled = true;
            directionalLight.Components.Add(directionalComponent);  //And add the light component to that object.
            // The spheres are stacked 2 units apart along Y, from 0 up to 6, and are parented to
            // the screen rather than to the 3D root.
            new SphereOTron(this, new Vector3(0, 0, 0));
            new SphereOTron(this, new Vector3(0, 2, 0));
            new SphereOTron(this, new Vector3(0, 4, 0));
            new SphereOTron(this, new Vector3(0, 6, 0));

            //To make sure that the 2d rendering works, we'll display something in 2D on top of the 3D. 
            m_2dSceneRoot = new GameObject("2dSceneRoot", this);  //The name doesn't matter really, but I usually call it "2dSceneRoot"
            
            //Let's make a manager layer.
            GameObject managerLayer = new GameObject("ManagerLayer", this);
            FadeLayer fader = new FadeLayer(this);
            // The fader listens to screen transitions, so it fades over the 0.2-second on and off
            // times set above.
            m_Screen.OnTransitionChanged = fader.OnTransitionChanged;   //Make the fade manager respond to state changed in the screen, like when it starts transitioning off.
        }
        /// <summary>
        /// If we had any input of our own, we'd handle it here, but for the most part we just have input purely for testing,
        /// AND (yes AND not OR) for accessing the debug camera in this screen, which over rides the debug input in the framework.
        /// </summary>
        /// <param name="inputContext">A property that contains the state of all input devices that are captured for the 'parent' object of the 
        /// input handler component.</param>
        private void HandleInput(InputContext inputContext) {
            
            // While the screen is unfocused, for example when the pause popup is covering it, the
            // debug camera stops taking input. Otherwise the camera would still move under the
            // popup.
            if(!m_Screen.HasFocus) {  //If our screen isn't focused, turn the debug camera input off.
                m_Camera.Find<InputHandlerComponent>().IsActive = false;
            }
            else {  //Otherwise, turn the debug camera input on.
                m_Camera.Find<InputHandlerComponent>().IsActive = true;
                GameplayInputTranslator input = new GameplayInputTranslator(inputContext);
                // Pause is only checked while this screen has focus, so pressing pause while the
                // popup is open cannot open a second popup from here.
                if(input.IsPause()) {
                    Game.ScreenManager.TransitionToPopup(new PauseMenuScreen(Game.ScreenManager));
                }
            }
        }
    }
}
