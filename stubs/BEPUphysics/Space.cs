// Stand-in for BEPUphysics' Space, written from this project's callers; the simulation is Jitter2's.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jitter2;
using Jitter2.Dynamics;
using Microsoft.Xna.Framework;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Constraints;
using BEPUphysics.Entities;

namespace BEPUphysics
{
    /// <summary>
    /// A physics world: the entities and constraints added to it, stepped by Jitter2.
    /// </summary>
    public class Space : IDisposable
    {
        /// <summary>Jitter2 wants steps of at most 1/60 s; longer frames are split.</summary>
        private const float MaximumStepLength = 1.0f / 60.0f;
        /// <summary>A long stall is simulated with at most this many steps.</summary>
        private const int MaximumStepsPerUpdate = 4;
        /// <summary>
        /// Continuous detection engages above this relative speed (1/6 unit per 1/60 s step). Jitter2's
        /// continuous contacts stop a body without a bounce, so slower pairs are left to discrete
        /// contacts, which bounce.
        /// </summary>
        private const float ContinuousSpeed = 10.0f;

        private World m_World;
        private readonly SimulationSettings m_SimulationSettings;
        private readonly List<Entity> m_Added = new List<Entity>();
        private readonly List<Entity> m_Entities = new List<Entity>();
        private readonly ReadOnlyCollection<Entity> m_ReadOnlyEntities;
        private readonly List<MaximumLinearSpeedConstraint> m_SpeedLimits = new List<MaximumLinearSpeedConstraint>();
        private readonly List<(Entity, Entity)> m_BeganContacts = new List<(Entity, Entity)>();
        private readonly HashSet<Entity> m_Woken = new HashSet<Entity>();
        private bool m_IsContinuous;
        private float m_StepLength = MaximumStepLength;

        public Space()
        {
            m_World = new World();
            CollisionRuleFilter filter = new CollisionRuleFilter();
            m_World.BroadPhaseFilter = filter;
            m_World.NarrowPhaseFilter = filter;
            m_World.CcdVelocityThreshold = ContinuousSpeed;
            m_ReadOnlyEntities = m_Entities.AsReadOnly();
            m_SimulationSettings = new SimulationSettings(this);
        }

        /// <summary>Gravity, contact detection and other settings.</summary>
        public SimulationSettings SimulationSettings
        {
            get { return m_SimulationSettings; }
        }

        /// <summary>
        /// Every body in the space; a compound's bodies are listed as themselves.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities
        {
            get { return m_ReadOnlyEntities; }
        }

        #region Adding

        /// <summary>Adds an entity, or each body of a compound.</summary>
        public void Add(Entity entity)
        {
            AddBody(entity, false);
            m_Added.Add(entity);
        }

        /// <summary>Adds a joint between two entities already in this space.</summary>
        public void Add(NoRotationJoint joint)
        {
            joint.Attach(this, World);
        }

        /// <summary>Adds a speed limit for an entity already in this space.</summary>
        public void Add(MaximumLinearSpeedConstraint constraint)
        {
            constraint.CheckEntity(this);
            m_SpeedLimits.Add(constraint);
        }

        /// <summary>Adds a motor for an entity already in this space.</summary>
        public void Add(SingleEntityAngularMotor motor)
        {
            motor.Attach(this, World);
        }

        /// <summary>Gives an entity its Jitter2 body in this space's world.</summary>
        internal void AddBody(Entity entity, bool forceStatic)
        {
            if (entity.Space != null)
                throw new InvalidOperationException("The entity already belongs to a space.");
            entity.Attach(this, World, forceStatic);
            RigidBody body = entity.Body;
            if (body == null)
                return;
            m_Entities.Add(entity);
            if (body.MotionType == MotionType.Dynamic)
                body.EnableCcd = m_IsContinuous;
            // Jitter2 raises BeginCollide, before solving, on both bodies of a new contact pair; the
            // first body handles it.
            body.BeginCollide += arbiter =>
            {
                if (arbiter.Body1 != body)
                    return;
                ContactMaterial.Apply(arbiter, MinimumBounceSpeed);
                m_BeganContacts.Add(((Entity)arbiter.Body1.Tag, (Entity)arbiter.Body2.Tag));
            };
        }

        #endregion

        #region Settings

        internal World World
        {
            get
            {
                if (m_World == null)
                    throw new ObjectDisposedException(nameof(Space));
                return m_World;
            }
        }

        /// <summary>The length of the last Jitter2 step, in seconds.</summary>
        internal float StepLength
        {
            get { return m_StepLength; }
        }

        /// <summary>
        /// Slower approaches do not bounce: twice the speed gravity gives in one step, so resting
        /// bodies stay at rest.
        /// </summary>
        private float MinimumBounceSpeed
        {
            get { return 2.0f * World.Gravity.Length() * m_StepLength; }
        }

        internal Vector3 Gravity
        {
            get { return JitterConversions.ToXna(World.Gravity); }
            set
            {
                if (value == Gravity)
                    return;
                World.Gravity = JitterConversions.ToJitter(value);
                // Jitter2 leaves sleeping bodies asleep when gravity changes.
                foreach (Entity entity in m_Entities)
                    entity.Wake();
            }
        }

        internal bool IsContinuous
        {
            get { return m_IsContinuous; }
            set
            {
                m_IsContinuous = value;
                foreach (Entity entity in m_Entities)
                {
                    if (entity.IsDynamic)
                        entity.Body.EnableCcd = value;
                }
            }
        }

        #endregion

        #region Stepping

        /// <summary>
        /// Advances the simulation by the frame's elapsed game time; nothing happens when it is zero.
        /// Collision events are raised after each Jitter2 step.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!(elapsed > 0))
                return;
            int steps = (int)Math.Ceiling(elapsed / MaximumStepLength - 0.001f);
            steps = Math.Clamp(steps, 1, MaximumStepsPerUpdate);
            float stepLength = elapsed / steps;
            if (stepLength != m_StepLength)
            {
                m_StepLength = stepLength;
                foreach (Entity entity in m_Entities)
                    entity.ApplyDamping(stepLength);
            }
            for (int i = 0; i < steps; i++)
            {
                World.Step(stepLength, false);
                WakeAgain();
                RaiseCollisionEvents();
                // After the events, whose handlers may push bodies.
                foreach (MaximumLinearSpeedConstraint speedLimit in m_SpeedLimits)
                    speedLimit.Apply();
            }
        }

        /// <summary>Has the entity checked again after the next step: it must be awake then.</summary>
        internal void WakeAfterStep(Entity entity)
        {
            m_Woken.Add(entity);
        }

        private void WakeAgain()
        {
            foreach (Entity entity in m_Woken)
            {
                if (entity.Body != null && !entity.Body.IsActive)
                    entity.Body.SetActivationState(true);
            }
            m_Woken.Clear();
        }

        private void RaiseCollisionEvents()
        {
            if (m_BeganContacts.Count == 0)
                return;
            (Entity, Entity)[] began = m_BeganContacts.ToArray();
            m_BeganContacts.Clear();
            foreach ((Entity a, Entity b) in began)
            {
                CollisionPair pair = new CollisionPair();
                a.EventManager.RaiseInitialCollisionDetected(a, b, pair);
                b.EventManager.RaiseInitialCollisionDetected(b, a, pair);
            }
        }

        #endregion

        /// <summary>
        /// Releases the Jitter2 world. The entities keep their last position, orientation and
        /// velocity and can join another space.
        /// </summary>
        public void Dispose()
        {
            if (m_World == null)
                return;
            foreach (Entity entity in m_Added)
                entity.Detach();
            foreach (Entity entity in m_Entities)
                entity.Detach();
            m_Added.Clear();
            m_Entities.Clear();
            m_SpeedLimits.Clear();
            m_BeganContacts.Clear();
            m_Woken.Clear();
            m_World.Dispose();
            m_World = null;
        }
    }
}
