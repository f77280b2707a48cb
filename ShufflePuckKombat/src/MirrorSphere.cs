/*
 * Builds a scene object drawn as a glossy black sphere, paired with a physics sphere.
 */
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class MirrorSphere : GameObject
    {
        public MirrorSphere(GameObject parent)
            : base("MirrorSphere",parent)
        {
            ModelComponent modelComponent = new ModelComponent();
            modelComponent.Model = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Models/Sphere");
            // A black base colour with full specular amount and power 500 leaves only small, sharp
            // highlights on the sphere.
            modelComponent.BaseMaterial.ColorTexture = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Texture2D>("GameFrameworkContent/Textures/1PixelBlack");
            modelComponent.BaseMaterial.NormalTexture = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            modelComponent.BaseMaterial.SpecularAmount = 1f;
            modelComponent.BaseMaterial.SpecularPower = 500;

            Components.Add(modelComponent);

            // The render scale is set on the loaded model's root, and the physics sphere below is
            // sized separately, so change both to keep them matched.
            modelComponent.Model.Root.Transform = Matrix.CreateScale(0.7f);

            EntityComponent entityComponent = new EntityComponent();
            // Radius 0.95, centred one unit above the origin.
            entityComponent.Entity = new Sphere(new Vector3(0,1,0),0.95f);
            Components.Add(entityComponent);
        }
    }
}
