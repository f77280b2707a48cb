/*
 * Builds a paddle that is drawn from a loaded model and collides as one box in the physics space
 * found from its parent. The C key switches how shiny its coil meshes are. The constructor makes
 * one coil material and gives it to every mesh whose name contains "Coils". HandleInput later
 * changes that same object, so each press reaches all coil meshes at once without visiting them
 * again.
 */
#region Using Directives
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TalneTix.GameFramework;
using BEPUphysics;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
#endregion

namespace ShufflePuckKombat
{
    public class MagnetPaddle : GameObject, IPaddle
    {
        /// <summary>
        /// The entity for collision detection.
        /// Only valid once the paddle has loaded.
        /// </summary>
        public Box Entity
        {
            get { return m_PaddleEntity; }
            set { m_PaddleEntity = value; }
        }
        private Box m_PaddleEntity = null;
        private Material m_CoilMaterial = null;

        public MagnetPaddle(GameObject parent) : base("MagnetPaddle", parent) {
            //Graphics.
            ModelComponent model = new ModelComponent();
            model.Model = GetContentManager().Load<Model>("Content/Models/MagnetPaddle");
            model.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/MagnetPaddle");
            model.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/MagnetPaddle_NRM");
            model.BaseMaterial.SpecularAmount = 0.2f;
            model.BaseMaterial.SpecularPower = 100.0f;
            Components.Add(model);
            //Special highly reflective coil material.
            m_CoilMaterial = new Material();
            m_CoilMaterial.SpecularAmount = 0.3f;
            m_CoilMaterial.SpecularPower = 200.0f;
            // Matching uses Contains, so any mesh with "Coils" anywhere in its name gets the coil
            // material, and every other mesh keeps the base material.
            foreach(ModelMesh mesh in model.Model.Meshes) {
                if(mesh.Name.Contains("Coils")) {
                    model.MeshMaterials[mesh.Name] = m_CoilMaterial;
                }
            }
            //Input.
            InputHandlerComponent input = new InputHandlerComponent();
            input.HandleInput = HandleInput;
            Components.Add(input);
            //Collisions.
            Entity = new Box(new Vector3(0,0.12f,0),0.72f,0.22f,0.16f,4);
            EntityComponent component = new EntityComponent();
            component.Entity = Entity;
            Components.Add(component);
            // Adding the box to the space is what lets it collide with the other bodies registered
            // there.
            base.Nearest<PhysicsSpaceComponent>().Space.Add(Entity);
        }
        private void HandleInput(InputContext context) {
            if(context.IsSinglePress(Keys.C)) {
                // Toggles between 0.3 and 8: from the starting 0.3 the first press gives 8 and the
                // next gives 0.3 again. Any value below 1 counts as the dim state.
                if(m_CoilMaterial.SpecularAmount < 1.0f) {
                    m_CoilMaterial.SpecularAmount = 8;
                }
                else {
                    m_CoilMaterial.SpecularAmount = 0.3f;
                }
            }
        }
    }
}
