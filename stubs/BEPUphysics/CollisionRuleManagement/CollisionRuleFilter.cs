// Part of this project's BEPUphysics stand-in: applies the collision rules through Jitter2's broad
// and narrow phase filters. Its namespace also gives the callers' "using
// BEPUphysics.CollisionRuleManagement;" something to import.
using Jitter2.Collision;
using Jitter2.Collision.Shapes;
using Jitter2.LinearMath;
using BEPUphysics.Entities;

namespace BEPUphysics.CollisionRuleManagement
{
    internal class CollisionRuleFilter : IBroadPhaseFilter, INarrowPhaseFilter
    {
        /// <summary>NoNarrowPhasePairCreation: the pair is not tested for contact at all.</summary>
        public bool Filter(IDynamicTreeProxy proxyA, IDynamicTreeProxy proxyB)
        {
            return RuleBetween(proxyA as RigidBodyShape, proxyB as RigidBodyShape) != CollisionRule.NoNarrowPhasePairCreation;
        }

        /// <summary>NoSolver: the contact found is dropped, so the bodies do not push each other.</summary>
        public bool Filter(RigidBodyShape shapeA, RigidBodyShape shapeB,
            ref JVector pointA, ref JVector pointB, ref JVector normal, ref float penetration)
        {
            return RuleBetween(shapeA, shapeB) == CollisionRule.Defer;
        }

        private static CollisionRule RuleBetween(RigidBodyShape shapeA, RigidBodyShape shapeB)
        {
            Entity a = shapeA?.RigidBody?.Tag as Entity;
            Entity b = shapeB?.RigidBody?.Tag as Entity;
            if (a == null || b == null)
                return CollisionRule.Defer;
            return CollisionRules.Between(a, b);
        }
    }
}
