/*
 * Tests build small GameObject trees by hand, with no game running, and drive them through
 * UpdateManager, InputManager, FindAll, Find and Nearest, checking which components are reached
 * and in what order. The camera test steps an UpdateManager rooted at the camera and checks its
 * View by transforming points through it.
 */
using System.Collections.Generic;
using System.Linq;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// The framework's own calls: the object tree, the managers' dispatch and the fixed camera.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Adds an active UpdateableComponent that appends the object's name on each update, so
        /// calls records which objects updated and in what order. It is returned so a test can
        /// switch it off.
        /// </summary>
        private static UpdateableComponent Updateable(GameObject gameObject, List<string> calls)
        {
            UpdateableComponent updateable = new UpdateableComponent();
            updateable.OnUpdate = gameTime => calls.Add(gameObject.Name);
            gameObject.Components.Add(updateable);
            return updateable;
        }

        [Fact]
        public void FindAllSkipsTheSubtreeOfAFailingComponent()
        {
            List<string> calls = new List<string>();
            GameObject root = new GameObject("Root");
            GameObject off = new GameObject("Off", root);
            // UnderOff's updateable is active, but Off's is switched off below. The predicate
            // failing on Off must therefore hide UnderOff too.
            Updateable(new GameObject("UnderOff", off), calls);
            GameObject bare = new GameObject("Bare", root);
            Updateable(new GameObject("UnderBare", bare), calls);
            Updateable(off, calls).IsActive = false;

            List<GameObject> found = new List<GameObject>();
            // Root and Bare carry no updateable, yet the search still passes through Bare to reach
            // UnderBare.
            GameObject.FindAll<UpdateableComponent>(found, root, UpdateableComponent.UpdateableIsActive);

            Assert.Equal(new[] { "UnderBare" }, found.Select(gameObject => gameObject.Name));
        }

        [Fact]
        public void AnInactiveHandlerOrUpdateableSilencesItsSubtree()
        {
            List<string> calls = new List<string>();
            GameObject root = new GameObject("Root");
            GameObject parent = new GameObject("Parent", root);
            GameObject child = new GameObject("Child", parent);
            UpdateableComponent parentUpdateable = Updateable(parent, calls);
            Updateable(child, calls);
            InputHandlerComponent parentHandler = new InputHandlerComponent();
            parentHandler.HandleInput = context => calls.Add("Parent input");
            parent.Components.Add(parentHandler);
            InputHandlerComponent childHandler = new InputHandlerComponent();
            childHandler.HandleInput = context => calls.Add("Child input");
            child.Components.Add(childHandler);
            InputContext context = new InputContext(new KeyboardState(), new KeyboardState(), new MouseState(),
                new GamePadState[4], new GamePadState[4]);

            new UpdateManager(root).Update(new GameTime());
            new InputManager(root).HandleInput(context);
            // Within each pass the parent comes before its child. Updates precede input only
            // because Update is called first.
            Assert.Equal(new[] { "Parent", "Child", "Parent input", "Child input" }, calls);

            calls.Clear();
            parentUpdateable.IsActive = false;
            parentHandler.IsActive = false;
            new UpdateManager(root).Update(new GameTime());
            new InputManager(root).HandleInput(context);
            // Child's own components are still active, yet neither runs, since switching off the
            // parent's components silences the whole subtree.
            Assert.Empty(calls);
        }

        [Fact]
        public void FindMatchesTheExactTypeAndNearestClimbsToTheParents()
        {
            GameObject root = new GameObject("Root");
            CameraComponent camera = new CameraComponent();
            root.Components.Add(camera);
            GameObject light = new GameObject("Light", new GameObject("Middle", root));
            light.Components.Add(new DirectionalLightComponent());

            // The light carries only a DirectionalLightComponent, and the test expects Find to
            // match that exact type alone.
            Assert.Null(light.Find<RenderableComponent>());
            Assert.NotNull(light.Find<DirectionalLightComponent>());
            // The camera sits on Root, so Nearest must climb past Middle. No object carries an
            // EntityComponent, hence the null below.
            Assert.Same(camera, light.Nearest<CameraComponent>());
            Assert.Null(light.Nearest<EntityComponent>());
        }

        [Fact]
        public void AFixedCameraLooksFromItsPositionAtItsTargetPointOrObject()
        {
            FixedCamera camera = new FixedCamera(new Vector3(0, 0, -10));
            camera.Position = new Vector3(0, 2, 5);
            UpdateManager updateManager = new UpdateManager(camera);
            updateManager.Update(new GameTime());

            Matrix view = camera.Find<CameraComponent>().View;
            // A look-at view maps the eye to the origin and puts the target on the negative Z
            // axis, to three decimals.
            Assert.Equal(Vector3.Zero, Vector3.Transform(camera.Position, view));
            Vector3 target = Vector3.Transform(camera.TargetPoint, view);
            Assert.Equal(0, target.X, 3);
            Assert.Equal(0, target.Y, 3);
            Assert.True(target.Z < 0);

            GameObject targetObject = new GameObject("Target");
            EntityComponent entity = new EntityComponent();
            // A two-argument Sphere is static and in no space. The camera picks up its position
            // (4,0,0) on the next update.
            entity.Entity = new Sphere(new Vector3(4, 0, 0), 1f);
            targetObject.Components.Add(entity);
            camera.TargetObject = targetObject;
            updateManager.Update(new GameTime());

            Assert.Equal(new Vector3(4, 0, 0), camera.TargetPoint);
            target = Vector3.Transform(new Vector3(4, 0, 0), camera.Find<CameraComponent>().View);
            Assert.Equal(0, target.X, 3);
            Assert.Equal(0, target.Y, 3);
            // ViewInverse must stay in step with View after the target changes.
            Assert.Equal(Matrix.Invert(camera.Find<CameraComponent>().View), camera.Find<CameraComponent>().ViewInverse);
        }
    }
}
