/*
 * Creates a sphere object that pairs a brick-textured model with a radius-1 physics sphere at the
 * given position, and registers that sphere in the physics space. It must be constructed somewhere
 * Nearest can reach a PhysicsSpaceComponent, such as under GameplayScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalneTix.GameFramework;
using BEPUphysics;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class SphereOTron : GameObject
    {
        public SphereOTron(GameObject parent, Vector3 position) : base("SphereOTron", parent)
        {
            ModelComponent modelComponent = new ModelComponent();
            modelComponent.Model = GetContentManager().Load<Model>("Content/Models/SphereOTronDiscrete");
            modelComponent.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/WeatheredBrick");
            modelComponent.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/WeatheredBrick_NRM");
            modelComponent.BaseMaterial.SpecularAmount = 0.1f;
            modelComponent.BaseMaterial.SpecularPower = 500.0f;
            Components.Add(modelComponent);

            EntityComponent entityComponent = new EntityComponent();
            entityComponent.Entity = new BEPUphysics.Entities.Sphere(position, 1.0f);
            Components.Add(entityComponent);
            // The entity is added to the space in the constructor, so the sphere takes part in the
            // simulation as soon as it exists.
            Nearest<PhysicsSpaceComponent>().Space.Add(entityComponent.Entity);
        }
    }
}
