// Stand-in for BEPUphysics' Entity, written from this project's callers; the simulation is Jitter2's.
// The entity keeps its own state until a Space adds it, then forwards to its Jitter2 rigid body.
using System;
using Jitter2;
using Jitter2.Collision.Shapes;
using Jitter2.Dynamics;
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;
using BEPUphysics.Events;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A physical object. Without a mass it is static (contacts and impulses do not move it);
    /// with a mass it is dynamic.
    /// </summary>
    public abstract class Entity
    {
        private static readonly TimeSpan s_DefaultDeactivationTime = TimeSpan.FromSeconds(1);

        private readonly float m_Mass;
        private RigidBodyShape m_BoundsShape;

        private Vector3 m_Position;
        private Quaternion m_Orientation = Quaternion.Identity;
        private Vector3 m_LinearVelocity;
        private Vector3 m_AngularVelocity;

        private float m_DynamicFriction = 0.2f;
        private float m_StaticFriction = 0.2f;
        private float m_Bounciness = 0.0f;
        private float m_LinearDamping = 0.1f;
        private bool m_IsAlwaysActive = false;

        private readonly CollisionRules m_CollisionRules = new CollisionRules();
        private readonly EntityEventManager m_EventManager = new EntityEventManager();

        private RigidBody m_Body;
        private Space m_Space;

        /// <param name="position">Centre of the entity in world space.</param>
        /// <param name="mass">Zero for a static entity, positive for a dynamic one.</param>
        protected Entity(Vector3 position, float mass)
        {
            if (mass < 0 || float.IsNaN(mass) || float.IsInfinity(mass))
                throw new ArgumentOutOfRangeException(nameof(mass), "A mass cannot be negative or infinite.");
            m_Position = position;
            m_Mass = mass;
        }

        #region Shape

        /// <summary>
        /// A new Jitter2 shape for this entity, centred on its origin; null for an entity without a
        /// shape of its own (a compound).
        /// </summary>
        internal abstract RigidBodyShape CreateShape();

        /// <summary>
        /// A Jitter2 shape that is never attached to a body, used for bounds and inertia.
        /// </summary>
        private RigidBodyShape BoundsShape
        {
            get
            {
                if (m_BoundsShape == null)
                    m_BoundsShape = CreateShape();
                return m_BoundsShape;
            }
        }

        #endregion

        #region Pose and Motion

        /// <summary>The position of the entity's centre in world space.</summary>
        public Vector3 CenterPosition
        {
            get { return m_Body != null ? JitterConversions.ToXna(m_Body.Position) : m_Position; }
            set
            {
                m_Position = value;
                if (m_Body != null)
                {
                    m_Body.Position = JitterConversions.ToJitter(value);
                    Wake();
                }
            }
        }

        /// <summary>The centre of mass in world space; the shapes here are centred on it.</summary>
        public Vector3 CenterOfMass
        {
            get { return CenterPosition; }
        }

        /// <summary>Moves the entity to a new centre position, keeping its velocity.</summary>
        public void TeleportTo(Vector3 position)
        {
            CenterPosition = position;
        }

        /// <summary>Orientation in world space.</summary>
        public Quaternion OrientationQuaternion
        {
            get { return m_Body != null ? JitterConversions.ToXna(m_Body.Orientation) : m_Orientation; }
            set
            {
                m_Orientation = Quaternion.Normalize(value);
                if (m_Body != null)
                {
                    m_Body.Orientation = JitterConversions.ToJitter(m_Orientation);
                    Wake();
                }
            }
        }

        /// <summary>Orientation in world space (same as OrientationQuaternion).</summary>
        public Quaternion InternalOrientationQuaternion
        {
            get { return OrientationQuaternion; }
            set { OrientationQuaternion = value; }
        }

        /// <summary>Orientation in world space as a rotation matrix.</summary>
        public Matrix OrientationMatrix
        {
            get { return Matrix.CreateFromQuaternion(OrientationQuaternion); }
            set { OrientationQuaternion = Quaternion.CreateFromRotationMatrix(value); }
        }

        /// <summary>Orientation in world space as a rotation matrix (same as OrientationMatrix).</summary>
        public Matrix InternalOrientationMatrix
        {
            get { return OrientationMatrix; }
            set { OrientationMatrix = value; }
        }

        /// <summary>Rotation then translation, from the entity's local space to world space.</summary>
        public virtual Matrix WorldTransform
        {
            get { return Matrix.CreateFromQuaternion(OrientationQuaternion) * Matrix.CreateTranslation(CenterPosition); }
        }

        /// <summary>The world-space box around the entity's shape.</summary>
        public virtual BoundingBox BoundingBox
        {
            get
            {
                JQuaternion orientation = JitterConversions.ToJitter(OrientationQuaternion);
                JVector position = JitterConversions.ToJitter(CenterPosition);
                BoundsShape.CalculateBoundingBox(orientation, position, out JBoundingBox box);
                return new BoundingBox(JitterConversions.ToXna(box.Min), JitterConversions.ToXna(box.Max));
            }
        }

        /// <summary>Linear velocity in world space. Setting a new value wakes the entity.</summary>
        public Vector3 LinearVelocity
        {
            get { return m_Body != null ? JitterConversions.ToXna(m_Body.Velocity) : m_LinearVelocity; }
            set
            {
                if (value == LinearVelocity)
                    return;
                m_LinearVelocity = value;
                if (m_Body == null)
                    return;
                // A static body cannot carry a velocity; a massless entity given one moves kinematically.
                if (m_Body.MotionType == MotionType.Static)
                    m_Body.MotionType = MotionType.Kinematic;
                m_Body.Velocity = JitterConversions.ToJitter(value);
                Wake();
            }
        }

        /// <summary>Linear velocity in world space (same as LinearVelocity).</summary>
        public Vector3 InternalLinearVelocity
        {
            get { return LinearVelocity; }
            set { LinearVelocity = value; }
        }

        /// <summary>Applies an impulse at a world-space position, changing linear and angular velocity.</summary>
        public void ApplyImpulse(Vector3 position, Vector3 impulse)
        {
            if (!IsDynamic || impulse == Vector3.Zero)
                return;
            if (m_Body != null)
            {
                m_Body.ApplyImpulse(JitterConversions.ToJitter(impulse), JitterConversions.ToJitter(position), true);
                Wake();
                return;
            }
            m_LinearVelocity += impulse / m_Mass;
            m_AngularVelocity += AngularVelocityChange(Vector3.Cross(position - m_Position, impulse));
        }

        /// <summary>Applies an impulse through the centre of mass.</summary>
        public void ApplyLinearImpulse(Vector3 impulse)
        {
            if (!IsDynamic || impulse == Vector3.Zero)
                return;
            if (m_Body != null)
            {
                m_Body.ApplyImpulse(JitterConversions.ToJitter(impulse), true);
                Wake();
            }
            else
            {
                m_LinearVelocity += impulse / m_Mass;
            }
        }

        /// <summary>Applies an angular impulse in world space.</summary>
        public void ApplyAngularImpulse(Vector3 impulse)
        {
            if (!IsDynamic || impulse == Vector3.Zero)
                return;
            Vector3 change = AngularVelocityChange(impulse);
            if (m_Body != null)
            {
                m_Body.AngularVelocity += JitterConversions.ToJitter(change);
                Wake();
            }
            else
            {
                m_AngularVelocity += change;
            }
        }

        /// <summary>
        /// The angular velocity change an angular impulse gives this entity: the world-space inverse
        /// inertia applied to it.
        /// </summary>
        private Vector3 AngularVelocityChange(Vector3 angularImpulse)
        {
            JSymmetricMatrix inverse;
            if (m_Body != null)
            {
                inverse = m_Body.InverseInertia;
            }
            else
            {
                // Unit-density inertia scaled to the entity's mass, in local space.
                BoundsShape.CalculateMassInertia(out JSymmetricMatrix inertia, out JVector _, out float shapeMass);
                if (!JSymmetricMatrix.Inverse(inertia * (m_Mass / shapeMass), out inverse))
                    return Vector3.Zero;
            }
            JQuaternion orientation = JitterConversions.ToJitter(OrientationQuaternion);
            JVector local = JVector.ConjugatedTransform(JitterConversions.ToJitter(angularImpulse), orientation);
            JVector change = JVector.Transform(JVector.Transform(local, inverse), orientation);
            return JitterConversions.ToXna(change);
        }

        #endregion

        #region Material and Settings

        /// <summary>
        /// Friction while sliding. Jitter2 has one coefficient per body, the mean of DynamicFriction
        /// and StaticFriction; two touching bodies use the geometric mean of theirs.
        /// </summary>
        public float DynamicFriction
        {
            get { return m_DynamicFriction; }
            set
            {
                CheckNotNegative(value);
                m_DynamicFriction = value;
                ApplyMaterial();
            }
        }

        /// <summary>Friction at rest; see DynamicFriction.</summary>
        public float StaticFriction
        {
            get { return m_StaticFriction; }
            set
            {
                CheckNotNegative(value);
                m_StaticFriction = value;
                ApplyMaterial();
            }
        }

        /// <summary>Restitution from 0 to 1; of two touching entities the bouncier one's applies.</summary>
        public float Bounciness
        {
            get { return m_Bounciness; }
            set
            {
                if (!(value >= 0 && value <= 1))
                    throw new ArgumentOutOfRangeException(nameof(value), "Bounciness runs from 0 to 1.");
                m_Bounciness = value;
                ApplyMaterial();
            }
        }

        /// <summary>Fraction of the linear velocity lost per second, from 0 to 1.</summary>
        public float LinearDamping
        {
            get { return m_LinearDamping; }
            set
            {
                if (!(value >= 0 && value <= 1))
                    throw new ArgumentOutOfRangeException(nameof(value), "LinearDamping runs from 0 to 1.");
                m_LinearDamping = value;
                if (m_Body != null)
                    ApplyDamping(m_Space.StepLength);
            }
        }

        /// <summary>When true the entity never goes to sleep; when false it sleeps once it comes to rest.</summary>
        public bool IsAlwaysActive
        {
            get { return m_IsAlwaysActive; }
            set
            {
                m_IsAlwaysActive = value;
                if (m_Body == null)
                    return;
                m_Body.DeactivationTime = value ? TimeSpan.MaxValue : s_DefaultDeactivationTime;
                if (value)
                    Wake();
            }
        }

        /// <summary>Which other entities this one collides with.</summary>
        public CollisionRules CollisionRules
        {
            get { return m_CollisionRules; }
        }

        /// <summary>Collision events of this entity.</summary>
        public EntityEventManager EventManager
        {
            get { return m_EventManager; }
        }

        private static void CheckNotNegative(float friction)
        {
            if (!(friction >= 0))
                throw new ArgumentOutOfRangeException(nameof(friction), "Friction cannot be negative.");
        }

        #endregion

        #region Space Membership

        /// <summary>True when the entity moves under forces and contacts.</summary>
        internal bool IsDynamic
        {
            get { return m_Body != null ? m_Body.MotionType == MotionType.Dynamic : m_Mass > 0; }
        }

        internal RigidBody Body
        {
            get { return m_Body; }
        }

        internal Space Space
        {
            get { return m_Space; }
        }

        /// <summary>
        /// Joins the space: creates this entity's Jitter2 body in the space's world and hands it the
        /// entity's state. forceStatic makes the body static whatever its mass.
        /// </summary>
        internal virtual void Attach(Space space, World world, bool forceStatic)
        {
            m_Space = space;
            RigidBodyShape shape = CreateShape();
            if (shape == null)
                return;
            RigidBody body = world.CreateRigidBody();
            body.Tag = this;
            body.AddShape(shape);
            body.Position = JitterConversions.ToJitter(m_Position);
            body.Orientation = JitterConversions.ToJitter(m_Orientation);
            if (m_Mass > 0 && !forceStatic)
            {
                body.SetMassInertia(m_Mass);
                body.MotionType = MotionType.Dynamic;
                body.Velocity = JitterConversions.ToJitter(m_LinearVelocity);
                body.AngularVelocity = JitterConversions.ToJitter(m_AngularVelocity);
            }
            else if (m_LinearVelocity != Vector3.Zero || m_AngularVelocity != Vector3.Zero)
            {
                body.MotionType = MotionType.Kinematic;
                body.Velocity = JitterConversions.ToJitter(m_LinearVelocity);
                body.AngularVelocity = JitterConversions.ToJitter(m_AngularVelocity);
            }
            else
            {
                body.MotionType = MotionType.Static;
            }
            m_Body = body;
            ApplyMaterial();
            ApplyDamping(space.StepLength);
            IsAlwaysActive = m_IsAlwaysActive;
        }

        /// <summary>Takes the state back from the body before the space releases its world.</summary>
        internal virtual void Detach()
        {
            if (m_Body != null)
            {
                m_Position = JitterConversions.ToXna(m_Body.Position);
                m_Orientation = JitterConversions.ToXna(m_Body.Orientation);
                m_LinearVelocity = JitterConversions.ToXna(m_Body.Velocity);
                m_AngularVelocity = JitterConversions.ToXna(m_Body.AngularVelocity);
            }
            m_Body = null;
            m_Space = null;
        }

        /// <summary>
        /// Wakes the body. Jitter2 can still put an active body to sleep in the next step when it was
        /// already due to sleep, so the space checks it again after that step.
        /// </summary>
        internal void Wake()
        {
            if (m_Body == null || m_Body.MotionType == MotionType.Static)
                return;
            m_Body.SetActivationState(true);
            m_Space.WakeAfterStep(this);
        }

        private void ApplyMaterial()
        {
            if (m_Body == null)
                return;
            m_Body.Friction = (m_DynamicFriction + m_StaticFriction) * 0.5f;
            m_Body.Restitution = m_Bounciness;
        }

        /// <summary>
        /// Jitter2 damps by a fraction per step, so the per-second damping is converted for the
        /// space's step length.
        /// </summary>
        internal void ApplyDamping(float stepLength)
        {
            float linear = 1.0f - MathF.Pow(1.0f - m_LinearDamping, stepLength);
            m_Body.Damping = (linear, m_Body.Damping.Item2);
        }

        #endregion
    }
}
