// Stand-in for BEPUphysics' collision rules, written from this project's callers; Jitter2's broad and
// narrow phase filters apply them (BEPUphysics.CollisionRuleManagement.CollisionRuleFilter). The types
// sit in namespace BEPUphysics because PhysicsAssistController uses them while importing only
// BEPUphysics, BEPUphysics.Constraints and BEPUphysics.Entities.
using System.Collections.Generic;
using BEPUphysics.Entities;

namespace BEPUphysics
{
    /// <summary>
    /// How two entities collide, from the least to the most restrictive.
    /// </summary>
    public enum CollisionRule
    {
        /// <summary>No rule of its own: the entities collide normally unless the other says otherwise.</summary>
        Defer,
        /// <summary>Touching entities do not push each other (their contacts are dropped, raising no event).</summary>
        NoSolver,
        /// <summary>The pair is never tested for contact.</summary>
        NoNarrowPhasePairCreation
    }

    /// <summary>
    /// The collision rules of one entity.
    /// </summary>
    public class CollisionRules
    {
        private readonly Dictionary<Entity, CollisionRule> m_SpecificEntities = new Dictionary<Entity, CollisionRule>();

        /// <summary>The rule against every entity without a specific rule.</summary>
        public CollisionRule Personal { get; set; } = CollisionRule.Defer;

        /// <summary>Rules against particular entities; they win over the personal rules.</summary>
        public Dictionary<Entity, CollisionRule> SpecificEntities
        {
            get { return m_SpecificEntities; }
        }

        /// <summary>
        /// The rule between two entities: a specific rule of either for the other wins (the more
        /// restrictive if both have one); otherwise the more restrictive personal rule applies.
        /// </summary>
        internal static CollisionRule Between(Entity a, Entity b)
        {
            bool aHas = a.CollisionRules.m_SpecificEntities.TryGetValue(b, out CollisionRule aRule);
            bool bHas = b.CollisionRules.m_SpecificEntities.TryGetValue(a, out CollisionRule bRule);
            if (aHas && bHas)
                return aRule > bRule ? aRule : bRule;
            if (aHas)
                return aRule;
            if (bHas)
                return bRule;
            CollisionRule personalA = a.CollisionRules.Personal;
            CollisionRule personalB = b.CollisionRules.Personal;
            return personalA > personalB ? personalA : personalB;
        }
    }
}
