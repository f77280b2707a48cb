/*
 * Builds a scene object drawn with the temple side model and texture, paired with a physics sphere
 * of radius 1 centred two units up.
 */
using TalneTix.GameFramework;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;

namespace ShufflePuckKombat
{
    public class TempleSideSection : GameObject
    {
        public TempleSideSection(GameObject parent) : base("TempleSideSection",parent)
        {
            ModelComponent modelComponent = new ModelComponent();
            modelComponent.Model = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Models/TempleSide");
            modelComponent.BaseMaterial.ColorTexture = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/Textures/TempleSide");
            modelComponent.BaseMaterial.NormalTexture = GetContentManager().Load<Microsoft.Xna.Framework.Graphics.Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            // Specular amount is 0 here, against 1 on MirrorSphere, so this surface is set up
            // without highlights.
            modelComponent.BaseMaterial.SpecularAmount = 0;
            modelComponent.BaseMaterial.SpecularPower = 20;
            Components.Add(modelComponent);

            EntityComponent entityComponent = new EntityComponent();
            // Unlike MirrorSphere, this model is not rescaled, so its drawn size comes from the
            // model file itself.
            entityComponent.Entity = new Sphere(new Vector3(0,2,0),1f);
            Components.Add(entityComponent);
        }
    }
}
