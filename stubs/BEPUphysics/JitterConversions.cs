// Stand-in helper for this project's BEPUphysics stand-in: converts between XNA's math types and
// Jitter2's, which does the simulation.
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;

namespace BEPUphysics
{
    internal static class JitterConversions
    {
        public static JVector ToJitter(Vector3 v)
        {
            return new JVector(v.X, v.Y, v.Z);
        }

        public static Vector3 ToXna(JVector v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static JQuaternion ToJitter(Quaternion q)
        {
            return new JQuaternion(q.X, q.Y, q.Z, q.W);
        }

        public static Quaternion ToXna(JQuaternion q)
        {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }
    }
}
