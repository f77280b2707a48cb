// Stand-in for BEPUphysics' NoRotationJoint, written from this project's callers; Jitter2's
// FixedAngle constraint does the work.
using System;
using Jitter2;
using Jitter2.Dynamics.Constraints;
using BEPUphysics.Entities;

namespace BEPUphysics.Constraints
{
    /// <summary>
    /// Keeps the first entity's orientation relative to the second's as it is when the joint is
    /// added to a space. Translation stays free.
    /// </summary>
    public class NoRotationJoint
    {
        private readonly Entity m_EntityA;
        private readonly Entity m_EntityB;
        private FixedAngle m_Constraint;

        public NoRotationJoint(Entity entityA, Entity entityB)
        {
            m_EntityA = entityA ?? throw new ArgumentNullException(nameof(entityA));
            m_EntityB = entityB ?? throw new ArgumentNullException(nameof(entityB));
        }

        internal void Attach(Space space, World world)
        {
            if (m_Constraint != null)
                throw new InvalidOperationException("The joint is already in a space.");
            if (m_EntityA.Space != space || m_EntityB.Space != space || m_EntityA.Body == null || m_EntityB.Body == null)
                throw new InvalidOperationException("Both entities of a joint must be in the space first.");
            m_Constraint = world.CreateConstraint<FixedAngle>(m_EntityB.Body, m_EntityA.Body);
            m_Constraint.Initialize();
        }
    }
}
