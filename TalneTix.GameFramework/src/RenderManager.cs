/*
 * Each frame, Draw gathers the distinct objects that hold a renderable component anywhere under
 * the root, clears the screen and gives that one list to both passes, so lights, models, sprites
 * and text all come from the same set. Draw3d sums the ambient lights, gathers directional lights
 * in tree order, draws every model and then the physics drawer's entities into a kept off-screen
 * target, and copies that target to the screen. Draw2d then lays sprites and text over it in a
 * second sprite batch. The camera is read from ActiveCamera on each call.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// The plain renderer on MonoGame's built-in effects: the models of the tree seen through the
    /// active camera, lit by its ambient and first three directional lights, then its sprites and
    /// text on top in tree order. Normal maps, shadows and the sky cube are not drawn.
    /// </summary>
    public class RenderManager
    {
        #region Fields

        /// <summary>
        /// BasicEffect has three directional light slots, so lights after the third in tree order
        /// are ignored.
        /// </summary>
        private static readonly int MAX_DIRECTIONAL_LIGHTS = 3;

        /// <summary>
        /// Lets every component through, so no renderable stops the search from going down into its
        /// object's subtree.
        /// </summary>
        private static GameObject.InclusionTest s_RenderableInclusionTest =
            (IFrameworkComponent component) => { return true; };

        private GameObject m_RootObject;
        private RenderTarget2D m_SceneTarget;
        private SpriteBatch m_SpriteBatch;

        #endregion // Fields

        /// <summary>
        /// The object whose CameraComponent gives view and projection; no 3D is drawn without one.
        /// </summary>
        public GameObject ActiveCamera { get; set; }

        public RenderManager(GameObject rootObject)
        {
            m_RootObject = rootObject;
            // The one sprite batch serves both the copy of the scene target and the 2D pass, so
            // the root must already belong to a game with a graphics device.
            m_SpriteBatch = new SpriteBatch(rootObject.Game.GraphicsDevice);
        }

        #region Methods

        public void Draw(GameTime gameTime)
        {
            GraphicsDevice device = m_RootObject.Game.GraphicsDevice;
            List<GameObject> renderables = new List<GameObject>();
            GameObject.FindAll<RenderableComponent>(renderables, m_RootObject, s_RenderableInclusionTest);
            // An object with several renderables is found once for each of them.
            renderables = renderables.Distinct().ToList();

            // With no active camera, only the 2D pass draws over this black.
            device.Clear(Color.Black);
            if (ActiveCamera != null)
                Draw3d(device, renderables, ActiveCamera.Find<CameraComponent>());
            Draw2d(device, renderables);
        }

        /// <summary>
        /// The back buffer has no depth buffer, so the scene is drawn into a target with one and
        /// that target is drawn over the screen.
        /// </summary>
        private void Draw3d(GraphicsDevice device, List<GameObject> renderables, CameraComponent camera)
        {
            PresentationParameters parameters = device.PresentationParameters;
            // The target is rebuilt only when the back buffer size changes, for example on a
            // window resize; the old one is disposed first so its GPU memory is released.
            if (m_SceneTarget == null || m_SceneTarget.Width != parameters.BackBufferWidth
                || m_SceneTarget.Height != parameters.BackBufferHeight)
            {
                if (m_SceneTarget != null)
                    m_SceneTarget.Dispose();
                m_SceneTarget = new RenderTarget2D(device, parameters.BackBufferWidth, parameters.BackBufferHeight,
                    false, SurfaceFormat.Color, DepthFormat.Depth24);
            }

            device.SetRenderTarget(m_SceneTarget);
            device.Clear(Color.Black);
            // The previous frame's SpriteBatch passes turn depth testing off and leave clamped
            // sampling, so both states are reset before each 3D pass.
            device.DepthStencilState = DepthStencilState.Default;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            // Ambient colours add: two lights of 0.2 grey give 0.4, with no clamp here, and their
            // alpha is dropped.
            Vector3 ambientColor = Vector3.Zero;
            List<DirectionalLightComponent> directionalLights = new List<DirectionalLightComponent>();
            foreach (GameObject renderable in renderables)
            {
                foreach (AmbientLightComponent ambientLight in renderable.Components.OfType<AmbientLightComponent>())
                    ambientColor += new Vector3(ambientLight.Color.X, ambientLight.Color.Y, ambientLight.Color.Z);
                // The list keeps tree order, and that order decides which three lights reach the
                // effect.
                directionalLights.AddRange(renderable.Components.OfType<DirectionalLightComponent>());
            }

            foreach (GameObject renderable in renderables)
            {
                foreach (ModelComponent model in renderable.Components.OfType<ModelComponent>())
                    DrawModel(device, renderable, model, camera, ambientColor, directionalLights);
            }

            // The physics drawer draws into the same depth-tested target after the models, so its
            // shapes are hidden behind models or hide them; it is skipped when it holds no
            // entities.
            BEPUphysicsDrawer.Models.InstancedModelDrawer drawer = m_RootObject.Game.PhysicsManager.Drawer;
            if (drawer.Entities.Count > 0)
                drawer.Draw(camera.View, camera.Projection);

            // Opaque blending copies the target over the whole viewport, replacing the black
            // cleared in Draw.
            device.SetRenderTarget(null);
            m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
            m_SpriteBatch.Draw(m_SceneTarget, device.Viewport.Bounds, Color.White);
            m_SpriteBatch.End();
        }

        private void DrawModel(GraphicsDevice device, GameObject renderable, ModelComponent model, CameraComponent camera,
            Vector3 ambientColor, List<DirectionalLightComponent> directionalLights)
        {
            if (model.Model == null)
                return;

            // Without a physics entity the model sits at the origin; with one, it follows the
            // body's world transform.
            Matrix world = Matrix.Identity;
            EntityComponent entityComponent = renderable.Find<EntityComponent>();
            if (entityComponent != null && entityComponent.Entity != null)
                world = entityComponent.Entity.WorldTransform;

            // Absolute bone transforms place each mesh within the model, and the mesh's bone is
            // applied before the entity's world matrix.
            Matrix[] boneTransforms = new Matrix[model.Model.Bones.Count];
            model.Model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            // Double-sided alpha models draw both faces and blend by alpha; all others are opaque
            // with counter-clockwise culling.
            device.RasterizerState = model.UseDoubleSidedAlpha ? RasterizerState.CullNone : RasterizerState.CullCounterClockwise;
            device.BlendState = model.UseDoubleSidedAlpha ? BlendState.AlphaBlend : BlendState.Opaque;

            foreach (ModelMesh mesh in model.Model.Meshes)
            {
                Material material;
                // A material keyed by the mesh's name wins; any other mesh uses BaseMaterial.
                if (!model.MeshMaterials.TryGetValue(mesh.Name, out material))
                    material = model.BaseMaterial;

                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = boneTransforms[mesh.ParentBone.Index] * world;
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                    effect.Texture = material.ColorTexture;
                    effect.TextureEnabled = material.ColorTexture != null;
                    // White diffuse leaves the texture colour untinted, so only the lights shade
                    // it.
                    effect.DiffuseColor = Vector3.One;
                    effect.SpecularPower = material.SpecularPower;
                    effect.LightingEnabled = true;
                    effect.AmbientLightColor = ambientColor;

                    // MonoGame's DirectionalLight is a class, so this array holds the effect's own
                    // lights and setting slots[i] changes them.
                    DirectionalLight[] slots = { effect.DirectionalLight0, effect.DirectionalLight1, effect.DirectionalLight2 };
                    for (int i = 0; i < MAX_DIRECTIONAL_LIGHTS; i++)
                    {
                        // Slots past the list's end are switched off on every draw; with one
                        // light, slots 1 and 2 stay dark.
                        slots[i].Enabled = i < directionalLights.Count;
                        if (!slots[i].Enabled)
                            continue;
                        Vector4 color = directionalLights[i].Color;
                        // The effect's direction is the way the light travels, hence the negation
                        // of Direction.
                        slots[i].Direction = -Vector3.Normalize(directionalLights[i].Direction);
                        slots[i].DiffuseColor = new Vector3(color.X, color.Y, color.Z);
                        // A colour of (1, 0.8, 0.6) with SpecularAmount 0.5 gives a specular
                        // colour of (0.5, 0.4, 0.3).
                        slots[i].SpecularColor = slots[i].DiffuseColor * material.SpecularAmount;
                    }
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Sprites and text in tree order, so later screens lie over earlier ones. Position and
        /// Size are fractions of the viewport; text is centred vertically on its Position.
        /// </summary>
        private void Draw2d(GraphicsDevice device, List<GameObject> renderables)
        {
            Viewport viewport = device.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // Deferred mode draws in call order, that is tree order, so objects found later lie on
            // top.
            m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            foreach (GameObject renderable in renderables)
            {
                foreach (IFrameworkComponent component in renderable.Components)
                {
                    SpriteComponent sprite = component as SpriteComponent;
                    if (sprite != null && sprite.Texture != null)
                    {
                        // On 1280x720, Size (0.5, 0.5) at Position (0.5, 0.5) gives 640x360 with
                        // its top left at (320, 180); the FadeLayer's Size of 1 at Position 0.5
                        // fills the viewport.
                        Vector2 size = sprite.Size * viewportSize;
                        Vector2 topLeft = sprite.Position * viewportSize - size / 2;
                        m_SpriteBatch.Draw(sprite.Texture,
                            new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)size.X, (int)size.Y),
                            Color.White * sprite.Alpha);
                    }

                    TextComponent text = component as TextComponent;
                    if (text != null && text.Font != null && !string.IsNullOrEmpty(text.Text))
                    {
                        Vector2 textSize = text.Font.MeasureString(text.Text);
                        float alignment = (int)text.HorizontalAlignment / 2.0f; // Left, Center, Right: 0, 0.5, 1
                        // For Center, text 200 pixels wide gets an origin x of 100, so it is
                        // centred on the anchor; half the line spacing centres the line
                        // vertically.
                        Vector2 origin = new Vector2(textSize.X * alignment, text.Font.LineSpacing / 2.0f);
                        // Scales a line to Size of the viewport height: Size 0.1 on a 720-pixel
                        // viewport with LineSpacing 36 gives 72 / 36 = 2.
                        float scale = text.Size * viewport.Height / text.Font.LineSpacing;
                        m_SpriteBatch.DrawString(text.Font, text.Text, text.Position * viewportSize,
                            text.Color * text.Alpha, 0.0f, origin, scale, SpriteEffects.None, 0.0f);
                    }
                }
            }
            m_SpriteBatch.End();
        }

        #endregion // Methods
    }
}
