/*
 * Builds the puck as a black, shiny model with a cylinder body added to the nearest physics space.
 * The body is tuned to slide almost freely and to rebound from what it hits rather than lose speed
 * to damping.
 */
#region Using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TalneTix.GameFramework;
using BEPUphysics;
using BEPUphysics.Entities;
#endregion

namespace ShufflePuckKombat
{
    public class Puck : GameObject
    {
        /// <summary>
        /// The entity for collision detection.
        /// Only valid once the puck has loaded.
        /// </summary>
        public Cylinder Entity
        {
            get { return m_PuckEntity; }
            set { m_PuckEntity = value; }
        }
        private Cylinder m_PuckEntity = null;

        public Puck(GameObject parent) : base("Puck", parent) {
            //Graphics.
            ModelComponent model = new ModelComponent();
            model.Model = GetContentManager().Load<Model>("Content/Models/Puck");
            model.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/1PixelBlack");
            model.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            model.BaseMaterial.SpecularAmount = 0.35f;
            model.BaseMaterial.SpecularPower = 500.0f;
            Components.Add(model);
            //Collisions.
            const float radius = 0.08f;
            // The centre is raised by half of the 0.08 constant, to y 0.04. The last argument,
            // 0.5, is the mass.
            Entity = new Cylinder(new Vector3(0,radius/2,0),radius,0.15f,0.5f);
            // Friction of 0.02 for both kinds, with zero linear damping below, leaves this small
            // friction as the main thing that slows a sliding puck.
            Entity.DynamicFriction = 0.02f; 
            Entity.StaticFriction = 0.02f;
            // A bounciness of 1 asks for rebounds that keep their speed instead of absorbing the
            // hit.
            Entity.Bounciness = 1.0f;
            Entity.LinearDamping = 0.0f;
            // False lets the physics engine put the puck to sleep once it comes to rest, instead
            // of simulating it on every step.
            Entity.IsAlwaysActive = false;
            EntityComponent component = new EntityComponent();
            component.Entity = Entity;
            Components.Add(component);
            base.Nearest<PhysicsSpaceComponent>().Space.Add(Entity);
        }
    }
}
