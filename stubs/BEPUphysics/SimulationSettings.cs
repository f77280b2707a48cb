// Stand-in for BEPUphysics' simulation settings, written from this project's callers; they set up the
// space's Jitter2 world.
using Microsoft.Xna.Framework;

namespace BEPUphysics
{
    /// <summary>
    /// How a space finds contacts.
    /// </summary>
    public enum CollisionDetectionType
    {
        /// <summary>Contacts are found at the bodies' positions after each step.</summary>
        Discrete,
        /// <summary>Dynamic bodies also get Jitter2's continuous detection, so fast ones do not tunnel.</summary>
        FullyContinuous
    }

    /// <summary>
    /// The settings of one space.
    /// </summary>
    public class SimulationSettings
    {
        internal SimulationSettings(Space space)
        {
            MotionUpdate = new MotionUpdateSettings(space);
            CollisionDetection = new CollisionDetectionSettings(space);
        }

        /// <summary>Settings of the bodies' motion.</summary>
        public MotionUpdateSettings MotionUpdate { get; }

        /// <summary>Settings of contact detection.</summary>
        public CollisionDetectionSettings CollisionDetection { get; }
    }

    /// <summary>
    /// Settings of the bodies' motion.
    /// </summary>
    public class MotionUpdateSettings
    {
        private readonly Space m_Space;

        internal MotionUpdateSettings(Space space)
        {
            m_Space = space;
        }

        /// <summary>Gravity acceleration; changing it wakes the sleeping bodies.</summary>
        public Vector3 Gravity
        {
            get { return m_Space.Gravity; }
            set { m_Space.Gravity = value; }
        }
    }

    /// <summary>
    /// Settings of contact detection.
    /// </summary>
    public class CollisionDetectionSettings
    {
        private readonly Space m_Space;

        internal CollisionDetectionSettings(Space space)
        {
            m_Space = space;
        }

        /// <summary>
        /// Kept for the callers; Jitter2's shapes have no collision margin, so it changes nothing.
        /// </summary>
        public float DefaultMargin { get; set; }

        /// <summary>FullyContinuous turns on Jitter2's continuous detection for dynamic bodies.</summary>
        public CollisionDetectionType CollisionDetectionType
        {
            get { return m_Space.IsContinuous ? CollisionDetectionType.FullyContinuous : CollisionDetectionType.Discrete; }
            set { m_Space.IsContinuous = value == CollisionDetectionType.FullyContinuous; }
        }
    }
}
