using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BEPUphysics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Helpers for BoundingBox and BoundingFrustum, often passed as object. Methods that accept
    /// object return null or false for any other type. Corners follow GetCorners order: 0-3 form
    /// one face, 4-7 the opposite face, and corner i joins corner i+4.
    /// </summary>
    public class GeometryUtilities
    {
        /// <summary>
        /// Clip the edges of a frustum by a bounding box.
        /// </summary>
        /// <param name="frustum"></param>
        /// <param name="box"></param>
        /// <returns></returns>
        public static List<Vector3> ClipFrustumToBoundingBox(
            BoundingFrustum frustum,
            BoundingBox box)
        {
            // Obtain a list of line segments from the frustum's faces
            var corners = frustum.GetCorners();
            // The twelve frustum edges stored as consecutive pairs, 24 points in all. The loop
            // below needs an even count.
            var points = new List<Vector3>(new Vector3[]
            {
                corners[0],corners[1],
                corners[1],corners[2],
                corners[2],corners[3],
                corners[3],corners[0],
                corners[4],corners[5],
                corners[5],corners[6],
                corners[6],corners[7],
                corners[7],corners[4],
                corners[0],corners[4],
                corners[1],corners[5],
                corners[2],corners[6],
                corners[3],corners[7]
            });

            // Obtain the planes of the box.
            var boxPlanes = GetBoxPlanes(box);

            // Iterate through points, extending or clipping the line segments as they cross the planes of the box
            var newFrustumPoints = new List<Vector3>();
            // Each pass consumes exactly two points, one segment, from the front of the list.
            while (points.Count > 0)
            {
                var a = points[0];
                points.RemoveAt(0);
                var b = points[0];
                points.RemoveAt(0);

                // Determine containment
                bool aContained = box.Contains(a) != ContainmentType.Disjoint;
                // Contains returns Intersects for points on the surface, so boundary points count
                // as inside.
                bool bContained = box.Contains(b) != ContainmentType.Disjoint;
                if (!aContained && !bContained)
                {
                    // Both ends outside: the segment can still pass through the box. Keep the part
                    // between the points where it enters from either end.
                    float? enterFromA = new Ray(a, b - a).Intersects(box);
                    float? enterFromB = new Ray(b, a - b).Intersects(box);
                    if (enterFromA == null || enterFromB == null || enterFromA.Value > 1.0f)
                        continue;
                    newFrustumPoints.Add(a + (b - a) * enterFromA.Value);
                    newFrustumPoints.Add(b + (a - b) * enterFromB.Value);
                }
                else if (aContained && bContained)
                {
                    newFrustumPoints.Add(a);
                    newFrustumPoints.Add(b);
                }
                else // one point is interior to the box, the other one isn't
                {
                    // Every plane the segment crosses moves the outside end onto that plane. Later
                    // planes then test the shortened segment.
                    foreach (var plane in boxPlanes)
                    {
                        Vector3 pointOnPlane;
                        bool pointFound = Toolbox.GetSegmentPlaneIntersection(a, b, plane, out pointOnPlane);
                        if (pointFound)
                        {
                            if (aContained)
                                b = pointOnPlane;
                            else
                                a = pointOnPlane;
                        }
                    }

                    // A or B at this point should now be "interior" to the box
                    newFrustumPoints.Add(a);
                    newFrustumPoints.Add(b);
                }
            }

            // Holds pairs of points, one pair per kept segment, so at most 24 points. It is empty
            // when no frustum edge reaches the box.
            return newFrustumPoints;
        }

        /// <summary>
        /// Helper method to determine if an object is a BoundingFrustum or BoundingBox,
        /// and if so, test if the point passed lies within it.
        /// </summary>
        /// <param name="boxOrFrustum"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool BoxOrFrustumContains(
            object boxOrFrustum,
            Vector3 point)
        {
            ContainmentType containment = ContainmentType.Disjoint;
            // Compares exact runtime types, so a subclass of BoundingFrustum is not recognised. A
            // null argument throws on GetType.
            if (boxOrFrustum.GetType() == typeof(BoundingBox))
                containment = ((BoundingBox)boxOrFrustum).Contains(point);
            else if (boxOrFrustum.GetType() == typeof(BoundingFrustum))
                containment = ((BoundingFrustum)boxOrFrustum).Contains(point);
            else
                return false;

            // Surface points (Intersects) count as contained.
            return (containment != ContainmentType.Disjoint);
        }

        public static void DebugTransform(
            IEnumerable<Vector3> points,
            Matrix view,
            Matrix projection)
        {
            foreach (var p in points)
                DebugTransform(p, view, projection);
        }

        /// <summary>
        /// Helper to transform point into view / projection space.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        public static void DebugTransform(
            Vector3 point,
            Matrix view,
            Matrix projection)
        {
            string output = "";
            // W = 1 so that the view translation applies.
            Vector4 p4 = new Vector4(point, 1);

            output += "Orig: " + p4.ToString() + "\n";
            p4 = Vector4.Transform(p4, view);
            output += "View: " + p4.ToString() + "\n";
            p4 = Vector4.Transform(p4, projection);
            output += "Proj: " + p4.ToString() + "\n";
            // Perspective divide. For a point inside the frustum, X and Y land in -1..1 and Z in
            // 0..1. A W of zero gives infinities or NaN.
            p4 /= p4.W;
            output += "/W: " + p4.ToString() + "\n";

            output += "-------------------\n";
            System.Diagnostics.Debug.WriteLine(output);
        }

        /// <summary>
        /// Find intersection of ray and box.
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="box"></param>
        /// <returns></returns>
        public static Vector3? FindIntersection(
            Ray ray,
            BoundingBox box)
        {
            // Stays null when no plane is hit ahead of the ray.
            Vector3? retval = null;
            float nearest = float.PositiveInfinity;

            Plane[] planes = GetBoxPlanes(box);
            // A hit on a plane counts only where it lies on the box; the slack absorbs rounding.
            BoundingBox onBox = new BoundingBox(box.Min - new Vector3(0.001f), box.Max + new Vector3(0.001f));
            foreach (Plane plane in planes)
            {
                float? isect = ray.Intersects(plane);
                // The smallest distance above float.Epsilon wins, which skips hits at or behind the
                // ray origin.
                if (isect != null && isect.Value < nearest && isect.Value > float.Epsilon
                    && onBox.Contains(ray.Position + (ray.Direction * isect.Value)) != ContainmentType.Disjoint)
                {
                    retval = ray.Position + (ray.Direction * isect.Value);
                    nearest = isect.Value;
                }
            }

            return retval;
        }

        /// <summary>
        /// For each input point, outputs the point itself, then every hit along extrudeDirection
        /// against the shape's faces. An unsupported shape returns the same list instance
        /// unchanged.
        /// </summary>
        public static IList<Vector3> ExtrudePointsToBoundaries(
            IList<Vector3> points,
            Vector3 extrudeDirection,
            object boundingBoxOrFrustum)
        {
            var triangles = GetTriangles(boundingBoxOrFrustum);
            if (triangles == null)
                return points;

            // The largest corner-to-corner distance, so a ray from inside the shape can reach any
            // face.
            var maxDist = GetMaximumDistance(GeometryUtilities.GetPoints(boundingBoxOrFrustum));

            var newPoints = new List<Vector3>();
            Vector3 outGeom;
            float outT;
            foreach (var p in points)
            {
                newPoints.Add(p);
                foreach (var triangle in triangles)
                    if (Toolbox.FindRayTriangleIntersection(
                            p, extrudeDirection, maxDist,
                            triangle[0], triangle[1], triangle[2],
                            out outGeom, out outT))
                        newPoints.Add(outGeom);
            }
            return newPoints;
        }

        /// <summary>
        /// Given two shapes, find all points that form the outermost points
        /// of their overlap.
        /// </summary>
        /// <param name="boxOrFrustumA"></param>
        /// <param name="boxOrFrustumB"></param>
        /// <returns></returns>
        public static IList<Vector3> GetOverlapArea(
            object boxOrFrustumA,
            object boxOrFrustumB)
        {
            // Create helper objects to simplify our test.
            var shape1 = new { Original = boxOrFrustumA, Points = GetPoints(boxOrFrustumA), LineSegments = GetLineSegments(boxOrFrustumA), Triangles = GetTriangles(boxOrFrustumA) };
            // Both arguments must be a BoundingBox or BoundingFrustum. Otherwise the null lists
            // make the loops below throw.
            var shape2 = new { Original = boxOrFrustumB, Points = GetPoints(boxOrFrustumB), LineSegments = GetLineSegments(boxOrFrustumB), Triangles = GetTriangles(boxOrFrustumB) };

            var outputPoints = new List<Vector3>();

            // Two passes with the roles swapped. Output is unordered and can hold duplicates, for
            // example a corner lying on the other shape's face.
            for (int i = 0; i < 2; i++)
            {
                // On first iteration of the loop, we'll test points from shape1 to see if they lie in shape2.
                // On the second iteration, we'll reverse the roles.
                var testShape = shape1;
                var otherShape = shape2;
                if (i == 1)
                {
                    testShape = shape2;
                    otherShape = shape1;
                }

                // Look for points and rays in shape1 that are contained in shape2.
                foreach (var point in testShape.Points)
                    if (BoxOrFrustumContains(otherShape.Original, point))
                        outputPoints.Add(point);

                foreach (var line in testShape.LineSegments)
                {
                    // The edge length limits the ray, so only hits within the edge itself count.
                    var length = Vector3.Distance(line[0], line[1]);
                    var direction = line[1] - line[0];
                    direction.Normalize();
                    foreach (var triangle in otherShape.Triangles)
                    {
                        Vector3 geom;
                        float t;
                        if (Toolbox.FindRayTriangleIntersection(line[0], direction, length, triangle[0], triangle[1], triangle[2], out geom, out t))
                            outputPoints.Add(geom);
                    }
                }
            }

            return outputPoints;
        }

        /// <summary>
        /// The same twelve edges as in ClipFrustumToBoundingBox: one face, the opposite face, then
        /// the four joining edges. Null for unsupported types.
        /// </summary>
        public static IList<Vector3[]> GetLineSegments(object boxOrFrustum)
        {
            var points = GetPoints(boxOrFrustum);
            if (points == null)
                return null;

            var lineSegments = new List<Vector3[]>();
            lineSegments.Add(new Vector3[] { points[0], points[1] });
            lineSegments.Add(new Vector3[] { points[1], points[2] });
            lineSegments.Add(new Vector3[] { points[2], points[3] });
            lineSegments.Add(new Vector3[] { points[3], points[0] });

            lineSegments.Add(new Vector3[] { points[4], points[5] });
            lineSegments.Add(new Vector3[] { points[5], points[6] });
            lineSegments.Add(new Vector3[] { points[6], points[7] });
            lineSegments.Add(new Vector3[] { points[7], points[4] });

            lineSegments.Add(new Vector3[] { points[0], points[4] });
            lineSegments.Add(new Vector3[] { points[1], points[5] });
            lineSegments.Add(new Vector3[] { points[2], points[6] });
            lineSegments.Add(new Vector3[] { points[3], points[7] });

            return lineSegments;
        }

        public static float GetMaximumDistance(IList<Vector3> points)
        {
            // Returns 0 for null or single-point input.
            if (points == null || points.Count < 2)
                return 0;

            float maxDist = 0;
            // Checks every pair, O(n²). The corners of a unit cube give sqrt(3) ≈ 1.732.
            for (int i = 0; i < points.Count - 1; i++)
                for (int j = i + 1; j < points.Count; j++)
                {
                    var dist = Vector3.Distance(points[i], points[j]);
                    if (dist > maxDist)
                        maxDist = dist;
                }

            return maxDist;
        }

        /// <summary>
        /// Returns null for any other type. Throws for a null argument.
        /// </summary>
        public static Vector3[] GetPoints(object boxOrFrustum)
        {
            if (boxOrFrustum.GetType() == typeof(BoundingBox))
                return ((BoundingBox)boxOrFrustum).GetCorners();
            else if (boxOrFrustum.GetType() == typeof(BoundingFrustum))
                return ((BoundingFrustum)boxOrFrustum).GetCorners();
            else
                return null;
        }

        /// <summary>
        /// Two triangles per face, one consecutive pair per face, giving 12 triangles. Null for
        /// unsupported types.
        /// </summary>
        public static IList<Vector3[]> GetTriangles(object boxOrFrustum)
        {
            var points = GetPoints(boxOrFrustum);
            if (points == null)
                return null;

            var triangles = new List<Vector3[]>();
            triangles.Add(new Vector3[] { points[0], points[1], points[2] });
            triangles.Add(new Vector3[] { points[2], points[3], points[0] });

            triangles.Add(new Vector3[] { points[0], points[4], points[5] });
            triangles.Add(new Vector3[] { points[5], points[1], points[0] });

            triangles.Add(new Vector3[] { points[6], points[5], points[1] });
            triangles.Add(new Vector3[] { points[1], points[2], points[6] });

            triangles.Add(new Vector3[] { points[3], points[2], points[6] });
            triangles.Add(new Vector3[] { points[6], points[7], points[3] });

            triangles.Add(new Vector3[] { points[4], points[0], points[3] });
            triangles.Add(new Vector3[] { points[3], points[7], points[4] });

            triangles.Add(new Vector3[] { points[5], points[4], points[7] });
            triangles.Add(new Vector3[] { points[7], points[6], points[5] });

            return triangles;
        }

        /// <summary>
        /// Retrieve an array of planes representing the box
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        public static Plane[] GetBoxPlanes(BoundingBox box)
        {
            // Each Plane normal follows the winding of its three corners. Swapping two corners
            // flips that normal.
            Vector3[] corners = box.GetCorners();

            var planes = new Plane[]
            {
                new Plane (corners[2], corners[1], corners[0]), // Near
                new Plane (corners[1], corners[5], corners[4]), // Top
                new Plane (corners[2], corners[6], corners[5]), // Right
                new Plane (corners[3], corners[7], corners[6]), // Bottom
                new Plane (corners[0], corners[4], corners[7]), // Left
                new Plane (corners[7], corners[4], corners[5]), // Far
            };

            return planes;
        }

        /// <summary>
        /// Retrieve bounding box enclosing a list of game objects.
        /// </summary>
        /// <param name="renderables"></param>
        public static BoundingBox GetExtents(IList<GameObject> renderables)
        {
            // Starts from the first mesh's box. An empty list yields the zero-size box at the
            // origin.
            BoundingBox? aggregateBounds = null;

            foreach (var renderable in renderables)
            {
                var mc = renderable.Find<ModelComponent>();
                if (mc == null)
                    continue;

                // Absolute bone transforms place each mesh's bounding sphere in model space.
                var boneTransforms = new Matrix[mc.Model.Bones.Count];
                mc.Model.CopyAbsoluteBoneTransformsTo(boneTransforms);

                Matrix worldTransform = Matrix.Identity;
                var entityComponent = renderable.Find<EntityComponent>();
                if (entityComponent != null)
                    worldTransform = entityComponent.Entity.WorldTransform;

                foreach (ModelMesh mesh in mc.Model.Meshes)
                {
                    var ms = mesh.BoundingSphere;
                    // Bone transform first, then the entity's world transform. Objects without an
                    // EntityComponent use identity.
                    ms = ms.Transform(boneTransforms[mesh.ParentBone.Index] * worldTransform);

                    // The box around a sphere is looser than the mesh itself.
                    var mb = BoundingBox.CreateFromSphere(ms);

                    aggregateBounds = aggregateBounds == null ? mb : BoundingBox.CreateMerged(aggregateBounds.Value, mb);
                }
            }

            return aggregateBounds ?? new BoundingBox();
        }

        /// <summary>
        /// Obtain the near and far planes of the camera in world space.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        /// <param name="near"></param>
        /// <param name="far"></param>
        public static void GetCameraPlanes(
            Matrix view,
            Matrix projection,
            out float near,
            out float far)
        {
            // Frustum corners 0-3 lie on the near face and 4-7 on the far face. Averaging each
            // group gives the face centre.
            var f = new BoundingFrustum(view * projection);
            var vrt = f.GetCorners();

            var world = Matrix.Invert(view);
            var pos = world.Translation;
            var nearPlane = (vrt[0] + vrt[1] + vrt[2] + vrt[3]) / 4;
            var farPlane = (vrt[4] + vrt[5] + vrt[6] + vrt[7]) / 4;

            // These are distances from the camera position to the face centres. A projection with
            // near 1 and far 100 returns 1 and 100, because the centres lie on the view axis.
            near = Vector3.Distance(pos, nearPlane);
            far = Vector3.Distance(pos, farPlane);
        }
    }
}
