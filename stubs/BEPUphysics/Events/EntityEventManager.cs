// Stand-in for BEPUphysics' entity events, written from this project's callers; the contacts are
// Jitter2's.
using BEPUphysics.Entities;

namespace BEPUphysics.Events
{
    /// <summary>
    /// Handles the first contact between two entities.
    /// </summary>
    /// <param name="sender">The entity whose event is raised.</param>
    /// <param name="other">The entity it touched.</param>
    /// <param name="pair">The pair of touching entities.</param>
    public delegate void InitialCollisionDetectedEventHandler(Entity sender, Entity other, CollisionPair pair);

    /// <summary>
    /// The collision events of one entity.
    /// </summary>
    public class EntityEventManager
    {
        /// <summary>
        /// Raised after a space's step in which this entity began touching another.
        /// </summary>
        public event InitialCollisionDetectedEventHandler InitialCollisionDetected;

        internal void RaiseInitialCollisionDetected(Entity sender, Entity other, CollisionPair pair)
        {
            InitialCollisionDetected?.Invoke(sender, other, pair);
        }
    }
}
