// Stand-in for BEPUphysics' Toolbox, written from this project's callers (GeometryUtilities): plain
// segment, plane and triangle math.
using Microsoft.Xna.Framework;

namespace BEPUphysics
{
    /// <summary>
    /// Geometry helpers.
    /// </summary>
    public static class Toolbox
    {
        /// <summary>
        /// Finds where the segment from a to b crosses a plane.
        /// </summary>
        /// <returns>True when the segment touches or crosses the plane; q is then the crossing point.
        /// False for a segment entirely on one side or lying in the plane.</returns>
        public static bool GetSegmentPlaneIntersection(Vector3 a, Vector3 b, Plane plane, out Vector3 q)
        {
            float distanceA = Vector3.Dot(plane.Normal, a) + plane.D;
            float distanceB = Vector3.Dot(plane.Normal, b) + plane.D;
            q = Vector3.Zero;
            if ((distanceA > 0 && distanceB > 0) || (distanceA < 0 && distanceB < 0) || distanceA == distanceB)
                return false;
            float t = distanceA / (distanceA - distanceB);
            q = a + t * (b - a);
            return true;
        }

        /// <summary>
        /// Casts a ray against a triangle from either side.
        /// </summary>
        /// <param name="maximumLength">Largest t accepted, in units of the direction's length.</param>
        /// <param name="hitLocation">origin + t * direction when hit.</param>
        /// <param name="t">Ray parameter of the hit, from 0 to maximumLength.</param>
        /// <returns>True when the ray hits the triangle within maximumLength.</returns>
        public static bool FindRayTriangleIntersection(Vector3 origin, Vector3 direction, float maximumLength,
            Vector3 a, Vector3 b, Vector3 c, out Vector3 hitLocation, out float t)
        {
            // Möller–Trumbore.
            hitLocation = Vector3.Zero;
            t = 0;
            Vector3 ab = b - a;
            Vector3 ac = c - a;
            Vector3 p = Vector3.Cross(direction, ac);
            float determinant = Vector3.Dot(ab, p);
            float scale = ab.LengthSquared() * ac.LengthSquared() * direction.LengthSquared();
            // The ray runs parallel to the triangle's plane, or the triangle is degenerate.
            if (determinant * determinant <= 1e-12f * scale || scale == 0)
                return false;
            float inverse = 1.0f / determinant;
            Vector3 ao = origin - a;
            float u = Vector3.Dot(ao, p) * inverse;
            if (u < 0 || u > 1)
                return false;
            Vector3 qv = Vector3.Cross(ao, ab);
            float v = Vector3.Dot(direction, qv) * inverse;
            if (v < 0 || u + v > 1)
                return false;
            float hit = Vector3.Dot(ac, qv) * inverse;
            if (hit < 0 || hit > maximumLength)
                return false;
            t = hit;
            hitLocation = origin + hit * direction;
            return true;
        }
    }
}
