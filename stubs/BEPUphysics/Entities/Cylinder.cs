// Stand-in for BEPUphysics' Cylinder, written from this project's callers; the simulation is Jitter2's.
using Jitter2.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A cylinder entity whose axis runs along its local Y axis.
    /// </summary>
    public class Cylinder : Entity
    {
        private readonly float m_Radius;
        private readonly float m_Height;

        /// <summary>A dynamic cylinder of the given mass.</summary>
        public Cylinder(Vector3 position, float radius, float height, float mass)
            : base(position, mass)
        {
            m_Radius = radius;
            m_Height = height;
        }

        internal override RigidBodyShape CreateShape()
        {
            return new CylinderShape(m_Height, m_Radius);
        }
    }
}
