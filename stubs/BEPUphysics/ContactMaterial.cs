// Part of this project's BEPUphysics stand-in: adjusts the material of a new Jitter2 contact before
// Jitter2 solves it.
using System;
using Jitter2.Dynamics;
using Jitter2.LinearMath;

namespace BEPUphysics
{
    internal static class ContactMaterial
    {
        /// <summary>
        /// Sets up a contact pair Jitter2 has just created. Friction becomes the geometric mean of
        /// the two bodies' frictions, so a frictionless surface is frictionless against anything.
        /// Restitution stays Jitter2's (the bouncier body's), but Jitter2 only bounces approaches
        /// faster than 1 m/s; slower ones, down to minimumBounceSpeed, are given the same bounce here.
        /// </summary>
        public static void Apply(Arbiter arbiter, float minimumBounceSpeed)
        {
            ref ContactData data = ref arbiter.Handle.Data;
            data.Friction = MathF.Sqrt(arbiter.Body1.Friction * arbiter.Body2.Friction);
            if (data.Restitution <= 0)
                return;
            RigidBody body1 = arbiter.Body1;
            RigidBody body2 = arbiter.Body2;
            for (int i = 0; i < 4; i++)
            {
                if ((data.UsageMask & (ContactData.MaskContact0 << i)) == 0)
                    continue;
                ref ContactData.Contact contact = ref Slot(ref data, i);
                if (contact.Bias != 0 || (contact.Flag & ContactData.Contact.Flags.NewContact) == 0)
                    continue;
                // Jitter2's convention: the pair approaches when (v2 - v1) · n is negative.
                JVector velocity1 = body1.Velocity + JVector.Cross(body1.AngularVelocity, contact.RelativePosition1);
                JVector velocity2 = body2.Velocity + JVector.Cross(body2.AngularVelocity, contact.RelativePosition2);
                float normalSpeed = JVector.Dot(velocity2 - velocity1, contact.Normal);
                if (normalSpeed < -minimumBounceSpeed)
                    contact.Bias = -data.Restitution * normalSpeed;
            }
        }

        private static ref ContactData.Contact Slot(ref ContactData data, int index)
        {
            switch (index)
            {
                case 0: return ref data.Contact0;
                case 1: return ref data.Contact1;
                case 2: return ref data.Contact2;
                default: return ref data.Contact3;
            }
        }
    }
}
