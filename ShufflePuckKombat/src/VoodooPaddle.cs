/*
 * Builds the voodoo paddle with the same mass-4 box as the turret paddle but with a different
 * model and materials. Meshes whose names contain "Bone" or "Skull" get a material of their own
 * instead of the base material, which has no specular.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalneTix.GameFramework;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class VoodooPaddle : GameObject, IPaddle
    {
        #region IPaddle Implementation

        public Box Entity { get; set; }

        #endregion

        #region Constructors

        public VoodooPaddle(GameObject parent)
            : base("VoodooPaddle", parent)
        {
            //== Configure a visual model of the paddle
            ModelComponent model = new ModelComponent();
            model.Model = base.GetContentManager().Load<Model>("Content/Models/VoodooPaddle");
            model.BaseMaterial.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/VoodooPaddle");
            model.BaseMaterial.NormalTexture = base.GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            model.BaseMaterial.SpecularAmount = 0;
            model.BaseMaterial.SpecularPower = 1;

            Components.Add(model);

            // The only settings here are low specular values, which give the bone and skull meshes
            // a slight sheen against the flat base.
            Material emissiveMat = new Material();
            emissiveMat.SpecularAmount = 0.05f;
            emissiveMat.SpecularPower = 50;

            // Runs after the model is loaded because it reads the mesh names from it.
            foreach (ModelMesh modelMesh in model.Model.Meshes)
            {
                if (modelMesh.Name.Contains("Bone") || 
                    modelMesh.Name.Contains("Skull"))
                {
                    model.MeshMaterials[modelMesh.Name] = emissiveMat;
                }
            }


            //== Configure the physics aspect of the paddle
            Entity = new Box(new Vector3(0f, 0.12f, 0f), 0.72f, 0.22f, 0.16f, 4f);

             // The box has the same size and mass as TurretPaddle's, so the two paddles match in
             // physics and differ only in appearance.
             EntityComponent entityComponent = new EntityComponent();
            entityComponent.Entity = Entity;
            Components.Add(entityComponent);


            //== Add the paddle to the physics space
            Nearest<PhysicsSpaceComponent>().Space.Add(Entity);
        }

        #endregion
    }
}
