// Stand-in for BEPUphysics' MaximumLinearSpeedConstraint, written from this project's callers.
// Jitter2 has no speed limit, so the space clamps the body's velocity after each Jitter2 step.
using System;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;

namespace BEPUphysics.Constraints
{
    /// <summary>
    /// Keeps an entity's linear speed at or under a maximum after every step.
    /// </summary>
    public class MaximumLinearSpeedConstraint
    {
        private readonly Entity m_Entity;
        private readonly float m_MaximumSpeed;

        public MaximumLinearSpeedConstraint(Entity entity, float maximumSpeed)
        {
            if (!(maximumSpeed >= 0))
                throw new ArgumentOutOfRangeException(nameof(maximumSpeed), "A maximum speed cannot be negative.");
            m_Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            m_MaximumSpeed = maximumSpeed;
        }

        internal void CheckEntity(Space space)
        {
            if (m_Entity.Space != space || m_Entity.Body == null)
                throw new InvalidOperationException("The constrained entity must be in the space first.");
        }

        /// <summary>Scales the velocity down to the maximum speed when it is over it.</summary>
        internal void Apply()
        {
            if (m_Entity.Body == null)
                return;
            Vector3 velocity = m_Entity.LinearVelocity;
            float speed = velocity.Length();
            if (speed > m_MaximumSpeed)
                m_Entity.LinearVelocity = velocity * (m_MaximumSpeed / speed);
        }
    }
}
