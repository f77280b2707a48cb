// Stand-in for BEPUphysics' Box, written from this project's callers; the simulation is Jitter2's.
using Jitter2.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A box entity: width along X, height along Y, length along Z.
    /// </summary>
    public class Box : Entity
    {
        private readonly float m_Width;
        private readonly float m_Height;
        private readonly float m_Length;

        /// <summary>A static box.</summary>
        public Box(Vector3 position, float width, float height, float length)
            : this(position, width, height, length, 0)
        {
        }

        /// <summary>A dynamic box of the given mass.</summary>
        public Box(Vector3 position, float width, float height, float length, float mass)
            : base(position, mass)
        {
            m_Width = width;
            m_Height = height;
            m_Length = length;
        }

        internal override RigidBodyShape CreateShape()
        {
            return new BoxShape(m_Width, m_Height, m_Length);
        }
    }
}
