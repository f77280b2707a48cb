/*
 * Builds the turret paddle from a textured model plus a physics box of mass 4, exposed through the
 * IPaddle Entity property so controllers can push it. The same Box object is stored in the
 * property, attached through an EntityComponent and added to the nearest physics space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TalneTix.GameFramework;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class TurretPaddle : GameObject, IPaddle
    {
        #region IPaddle Implementation

        public Box Entity { get; set; }

        #endregion

        #region Constructors

        public TurretPaddle(GameObject parent)
            : base("TurretPaddle", parent)
        {
            //== Configure a visual model of the paddle
            ModelComponent model = new ModelComponent();
            model.Model = base.GetContentManager().Load<Model>("Content/Models/TurretPaddle");
            model.BaseMaterial.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/MagnetPaddle");
            model.BaseMaterial.NormalTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/MagnetPaddle_NRM");
            model.BaseMaterial.SpecularAmount = 0.15f;
            model.BaseMaterial.SpecularPower = 200;

            Components.Add(model);


            //== Configure the physics aspect of the paddle
            Entity = new Box(new Vector3(0f, 0.12f, 0f), 0.72f, 0.22f, 0.16f, 4f);

            // The box is 0.72 wide, 0.22 tall and 0.16 deep and is centred at y 0.12, so its
            // bottom sits at y 0.01; its mass of 4 makes it dynamic.
            EntityComponent entityComponent = new EntityComponent();
            entityComponent.Entity = Entity;

            Components.Add(entityComponent);


            //== Add the paddle to the physics space
            Nearest<PhysicsSpaceComponent>().Space.Add(Entity);
        }

        #endregion
    }
}
