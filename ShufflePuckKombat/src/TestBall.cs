/*
 * Creates a textured sphere with a dynamic physics body at a random spot inside a 10-unit cube
 * around the origin and gives it a random spin. All balls share one static Random, created during
 * the first construction.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalneTix.GameFramework;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class TestBall : GameObject
    {
        /// <summary>
        /// Shared across instances, so every ball draws from one sequence instead of seeding its
        /// own generator.
        /// </summary>
        private static Random m_Random;

        public TestBall(GameObject parent)
            : base("TestBall", parent)
        {
            if (m_Random == null)
            {
                m_Random = new Random();
            }

            //== Configure a visual model for the ball
            ModelComponent model = new ModelComponent();
            model.Model = base.GetContentManager().Load<Model>("Content/Models/Sphere");
            model.BaseMaterial.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/WeatheredBrick");
            model.BaseMaterial.NormalTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/WeatheredBrick_NRM");
            model.BaseMaterial.SpecularAmount = 1;
            model.BaseMaterial.SpecularPower = 500;

            Components.Add(model);


            //== Configure the physics aspect of the ball
            EntityComponent entityComponent = new EntityComponent();

            // Each coordinate is (r - 0.5) * 10 with r in [0, 1), so it falls in [-5, 5).
            Vector3 position = new Vector3((float)(m_Random.NextDouble() - 0.5) * 10f, 
                                           (float)(m_Random.NextDouble() - 0.5) * 10f, 
                                           (float)(m_Random.NextDouble() - 0.5) * 10f);

            // Radius 0.95 and mass 1; giving a mass makes the body dynamic in BEPUphysics.
            entityComponent.Entity = new Sphere(position, 0.95f, 1.0f);
            entityComponent.Entity.Bounciness = 0.3f;
            Components.Add(entityComponent);


            //== Add the ball to the physics space
            Nearest<PhysicsSpaceComponent>().Space.Add(entityComponent.Entity);

            // Applied after the body joins the space; each axis gets a value in [-1, 1).
            entityComponent.Entity.ApplyAngularImpulse(
                new Vector3((float)(m_Random.NextDouble() - 0.5) * 2f,
                                   (float)(m_Random.NextDouble() - 0.5) * 2f,
                                   (float)(m_Random.NextDouble() - 0.5) * 2f));
        }
    }
}
