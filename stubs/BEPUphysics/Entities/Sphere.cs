// Stand-in for BEPUphysics' Sphere, written from this project's callers; the simulation is Jitter2's.
using Jitter2.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A sphere entity.
    /// </summary>
    public class Sphere : Entity
    {
        private readonly float m_Radius;

        /// <summary>A static sphere.</summary>
        public Sphere(Vector3 position, float radius)
            : this(position, radius, 0)
        {
        }

        /// <summary>A dynamic sphere of the given mass.</summary>
        public Sphere(Vector3 position, float radius, float mass)
            : base(position, mass)
        {
            m_Radius = radius;
        }

        internal override RigidBodyShape CreateShape()
        {
            return new SphereShape(m_Radius);
        }
    }
}
