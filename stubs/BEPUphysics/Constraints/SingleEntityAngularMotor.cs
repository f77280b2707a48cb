// Stand-in for BEPUphysics' SingleEntityAngularMotor, written from this project's callers; in servo
// mode Jitter2's AngularServo, against the world's static body, does the work.
using System;
using Jitter2;
using Jitter2.Dynamics.Constraints;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;

namespace BEPUphysics.Constraints
{
    /// <summary>
    /// What a motor drives.
    /// </summary>
    public enum MotorMode
    {
        /// <summary>Drives a velocity (not available in this stand-in).</summary>
        VelocityMotor,
        /// <summary>Drives the entity toward a goal orientation.</summary>
        Servomechanism
    }

    /// <summary>
    /// A motor acting on one entity's rotation.
    /// </summary>
    public class SingleEntityAngularMotor
    {
        private readonly Entity m_Entity;
        private readonly AngularMotorSettings m_Settings;
        private AngularServo m_Servo;

        public SingleEntityAngularMotor(Entity entity)
        {
            m_Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            m_Settings = new AngularMotorSettings(this);
        }

        /// <summary>The motor's mode and goal.</summary>
        public AngularMotorSettings Settings
        {
            get { return m_Settings; }
        }

        internal void Attach(Space space, World world)
        {
            if (m_Servo != null)
                throw new InvalidOperationException("The motor is already in a space.");
            if (m_Entity.Space != space || m_Entity.Body == null)
                throw new InvalidOperationException("The motor's entity must be in the space first.");
            if (m_Settings.Mode != MotorMode.Servomechanism)
                throw new NotSupportedException("This stand-in only drives motors in Servomechanism mode.");
            // The world's static body has the identity orientation, so the goal is the world orientation.
            m_Servo = world.CreateConstraint<AngularServo>(world.NullBody, m_Entity.Body);
            m_Servo.Initialize(JitterConversions.ToJitter(Quaternion.Normalize(m_Settings.Servo.Goal)));
            m_Servo.MaximumTorque = float.PositiveInfinity;
        }

        internal void GoalChanged()
        {
            if (m_Servo != null)
                m_Servo.TargetRelativeOrientation = JitterConversions.ToJitter(Quaternion.Normalize(m_Settings.Servo.Goal));
        }
    }

    /// <summary>
    /// The settings of a single-entity angular motor.
    /// </summary>
    public class AngularMotorSettings
    {
        internal AngularMotorSettings(SingleEntityAngularMotor motor)
        {
            Servo = new AngularServoSettings(motor);
        }

        /// <summary>What the motor drives.</summary>
        public MotorMode Mode { get; set; } = MotorMode.VelocityMotor;

        /// <summary>The servo's goal, used in Servomechanism mode.</summary>
        public AngularServoSettings Servo { get; }
    }

    /// <summary>
    /// The goal of a motor in Servomechanism mode.
    /// </summary>
    public class AngularServoSettings
    {
        private readonly SingleEntityAngularMotor m_Motor;
        private Quaternion m_Goal = Quaternion.Identity;

        internal AngularServoSettings(SingleEntityAngularMotor motor)
        {
            m_Motor = motor;
        }

        /// <summary>The world orientation the servo drives the entity toward.</summary>
        public Quaternion Goal
        {
            get { return m_Goal; }
            set
            {
                m_Goal = value;
                m_Motor.GoalChanged();
            }
        }
    }
}
