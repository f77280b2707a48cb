// Stand-in for BEPUphysics' CompoundBody, written from this project's callers; the simulation is
// Jitter2's. Here a compound is a group: each body added to it joins the space as its own body.
using System.Collections.Generic;
using Jitter2;
using Jitter2.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A group of entities that join a space together. Each keeps its own identity and body there;
    /// moving the compound itself does not move them.
    /// </summary>
    public class CompoundBody : Entity
    {
        private readonly bool m_IsDynamic;
        private readonly List<Entity> m_Bodies = new List<Entity>();

        /// <param name="isDynamic">When false, every body of the compound is static in a space,
        /// whatever its mass.</param>
        public CompoundBody(bool isDynamic)
            : base(Vector3.Zero, 0)
        {
            m_IsDynamic = isDynamic;
        }

        /// <summary>Adds a body to the compound, and to the compound's space if it is in one.</summary>
        public void AddBody(Entity entity)
        {
            m_Bodies.Add(entity);
            if (Space != null)
                Space.AddBody(entity, !m_IsDynamic);
        }

        /// <summary>The box around every body of the compound; a point at its centre when empty.</summary>
        public override BoundingBox BoundingBox
        {
            get
            {
                if (m_Bodies.Count == 0)
                    return new BoundingBox(CenterPosition, CenterPosition);
                BoundingBox box = m_Bodies[0].BoundingBox;
                for (int i = 1; i < m_Bodies.Count; i++)
                    box = BoundingBox.CreateMerged(box, m_Bodies[i].BoundingBox);
                return box;
            }
        }

        internal override RigidBodyShape CreateShape()
        {
            return null;
        }

        internal override void Attach(Space space, World world, bool forceStatic)
        {
            base.Attach(space, world, forceStatic);
            foreach (Entity entity in m_Bodies)
                space.AddBody(entity, forceStatic || !m_IsDynamic);
        }

        internal override void Detach()
        {
            foreach (Entity entity in m_Bodies)
                entity.Detach();
            base.Detach();
        }
    }
}
