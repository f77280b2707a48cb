/*
 * Builds a flat concrete floor from a floor model with a smooth concrete texture and faint
 * specular, plus a 60 by 2 by 60 physics box in the nearest physics space.
 */
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalneTix.GameFramework;
namespace ShufflePuckKombat
{
    public class ConcreteFloor : GameObject
    {
    #region Constructors and Factory Methods

        public ConcreteFloor(GameObject parent)
            : base("ConcreteFloor", parent)
        {
            //== Configure a visual model for the structure
            ModelComponent model = new ModelComponent();
            model.Model = base.GetContentManager().Load<Model>("Content/Models/Floor");
            model.BaseMaterial.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth");
            model.BaseMaterial.NormalTexture = base.GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            model.BaseMaterial.SpecularAmount = 0.1f;
            model.BaseMaterial.SpecularPower = 2;

            Components.Add(model);


            //== Configure the physics aspect of the structure
            EntityComponent entityComponent = new EntityComponent();
            // Built without a mass, which BEPUphysics makes kinematic, so collisions and gravity
            // do not move it; centred at y -5 with height 2, its top surface sits at y -4.
            entityComponent.Entity = new Box(new Vector3(0f, -5f, 0f), 60f, 2f, 60f);
            // The entity must be in the physics space before anything can collide with it.
            Nearest<PhysicsSpaceComponent>().Space.Add(entityComponent.Entity);
            Components.Add(entityComponent);
        }

    #endregion
    }
}
