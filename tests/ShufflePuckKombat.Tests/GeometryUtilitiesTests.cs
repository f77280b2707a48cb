/*
 * Checks the static GeometryUtilities helpers against values worked out by hand: recovering camera
 * planes, finding the largest distance among points, hitting a box with a ray, clipping a frustum
 * to a box, overlapping two boxes, extruding points to a box face, and finding the extents of the
 * paddles in a started match. Most tests call the helpers directly on boxes built here. Only the
 * extents test needs a running match, which it gets from the shared GameFixture inside m_Game.Run.
 * The "Game" collection makes xUnit run these classes one after another, because they share that
 * fixture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// The values GeometryUtilities' comments give.
    /// </summary>
    [Collection("Game")]
    public class GeometryUtilitiesTests
    {
        /// <summary>
        /// A cube from -1 to 1 on each axis, so each of its faces lies at ±1. The expected ray and
        /// extrusion points are read straight off these faces.
        /// </summary>
        private static readonly BoundingBox s_UnitCube = new BoundingBox(new Vector3(-1), new Vector3(1));

        private readonly GameFixture m_Game;

        public GeometryUtilitiesTests(GameFixture game)
        {
            m_Game = game;
        }

        /// <summary>
        /// A point counts as inside when the box contains it, or when clamping it into the box
        /// moves it less than 1e-4. For example, (3.00001, 0, 0) against the ±3 box clamps to (3,
        /// 0, 0), which is 1e-5 away, so a point a rounding step past a face still passes.
        /// </summary>
        private static bool Inside(BoundingBox box, Vector3 point)
        {
            return box.Contains(point) != ContainmentType.Disjoint
                || Vector3.Distance(Vector3.Clamp(point, box.Min, box.Max), point) < 1e-4f;
        }

        [Fact]
        public void CameraPlanesAndTheLargestDistance()
        {
            // The camera's position and aim do not set the plane distances. Those come from the
            // projection, which is built with near 1 and far 100.
            Matrix view = Matrix.CreateLookAt(new Vector3(1, 2, 3), new Vector3(4, 2, -5), Vector3.Up);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 16 / 9f, 1, 100);
            float near, far;
            // GetCameraPlanes must give back the distances the projection was built with. Near is
            // checked to 2 decimal places, far only to 1.
            GeometryUtilities.GetCameraPlanes(view, projection, out near, out far);
            Assert.Equal(1, near, 2);
            Assert.Equal(100, far, 1);

            BoundingBox unit = new BoundingBox(Vector3.Zero, Vector3.One);
            // The unit box's largest distance is its main diagonal, from (0,0,0) to (1,1,1), which
            // is √3 ≈ 1.7321.
            Assert.Equal((float)Math.Sqrt(3), GeometryUtilities.GetMaximumDistance(unit.GetCorners()), 4);
            // A single point gives 0, and a null sequence gives 0 instead of throwing.
            Assert.Equal(0, GeometryUtilities.GetMaximumDistance(new[] { Vector3.One }));
            Assert.Equal(0, GeometryUtilities.GetMaximumDistance(null));
        }

        [Fact]
        public void ARayMeetsTheNearestBoxFaceAhead()
        {
            // Starting at z = 5 and heading -Z, the first face met is z = 1, at (0, 0, 1).
            Assert.Equal(new Vector3(0, 0, 1), GeometryUtilities.FindIntersection(new Ray(new Vector3(0, 0, 5), Vector3.Forward), s_UnitCube));
            // The ray starts inside the cube at (0, 0.5, 0), so the hit is the exit face x = 1,
            // still ahead of the start.
            Assert.Equal(new Vector3(1, 0.5f, 0), GeometryUtilities.FindIntersection(new Ray(new Vector3(0, 0.5f, 0), Vector3.Right), s_UnitCube));
            // Heading +Z from z = 5 moves away from the cube, so nothing lies ahead and the result
            // is null.
            Assert.Null(GeometryUtilities.FindIntersection(new Ray(new Vector3(0, 0, 5), Vector3.Backward), s_UnitCube));
            // A face plane's extension beyond the box is no hit: the ray enters through a side face, or misses.
            Assert.Equal(new Vector3(1, 0, 0), GeometryUtilities.FindIntersection(new Ray(new Vector3(4, 0, 3), new Vector3(-1, 0, -1)), s_UnitCube));
            // The diagonal ray above crosses the plane z = 1 at (2, 0, 1), beyond the box, and
            // only enters at x = 1 when t = 3, giving (1, 0, 0). This ray keeps y at 5, outside
            // ±1, so it meets no face at all.
            Assert.Null(GeometryUtilities.FindIntersection(new Ray(new Vector3(0, 5, 5), Vector3.Forward), s_UnitCube));
        }

        [Fact]
        public void AFrustumIsClippedToABox()
        {
            // The frustum looks down -Z from the origin with a 90° field of view, aspect 1, near
            // 0.5 and far 10. At depth d its half-width is d, so the side edges run along |x| =
            // |y| = -z. The near corners (±0.5, ±0.5, -0.5) lie inside the ±3 box; the far corners
            // (±10, ±10, -10) lie outside it.
            BoundingFrustum frustum = new BoundingFrustum(Matrix.CreateLookAt(Vector3.Zero, Vector3.Forward, Vector3.Up)
                * Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 1, 0.5f, 10));
            BoundingBox box = new BoundingBox(new Vector3(-3), new Vector3(3));

            // As the count of 16 implies, the four near edges give 8 end points and the four
            // clipped side edges give 8 more. The far face's edges lie wholly beyond z = -3 and
            // add none.
            List<Vector3> clipped = GeometryUtilities.ClipFrustumToBoundingBox(frustum, box);

            // The near face's four edges stay whole, and the four side edges end on the box.
            Assert.Equal(16, clipped.Count);
            Assert.All(clipped, point => Assert.True(Inside(box, point), point + " is outside"));
            // A side edge leaves the ±3 box where -z reaches 3, at (±3, ±3, -3), so exactly four
            // points touch a box face. The near-face points at ±0.5 touch none.
            Assert.Equal(4, clipped.Count(point => Math.Abs(Math.Abs(point.X) - 3) < 1e-3f || Math.Abs(Math.Abs(point.Y) - 3) < 1e-3f || Math.Abs(point.Z + 3) < 1e-3f));
            // A box from 20 to 21 on every axis holds no part of the frustum, so the list is
            // empty.
            Assert.Empty(GeometryUtilities.ClipFrustumToBoundingBox(frustum, new BoundingBox(new Vector3(20), new Vector3(21))));

            // The four side edges cross a slab with both ends outside it: each keeps its part inside.
            List<Vector3> slab = GeometryUtilities.ClipFrustumToBoundingBox(frustum, new BoundingBox(new Vector3(-20, -20, -5), new Vector3(20, 20, -3)));
            // The slab spans z from -5 to -3. Each side edge enters it at z = -3 and leaves at z =
            // -5, giving 2 points each, 8 in all. The near face at -0.5 and the far face at -10
            // both lie outside the slab.
            Assert.Equal(8, slab.Count);
            // Every point lies on a side edge, where |x| = -z and |y| = -z.
            Assert.All(slab, point => Assert.True(Math.Abs(Math.Abs(point.X) + point.Z) < 1e-3f && Math.Abs(Math.Abs(point.Y) + point.Z) < 1e-3f, point + " is off the edges"));
            // Half of the points sit where the edges enter the slab, at z = -3; the other four sit
            // at z = -5.
            Assert.Equal(4, slab.Count(point => Math.Abs(point.Z + 3) < 1e-3f));
        }

        [Fact]
        public void TheOverlapOfTwoBoxesAndPointsExtrudedToTheFaces()
        {
            BoundingBox a = new BoundingBox(Vector3.Zero, new Vector3(2));
            // Together with a, this box overlaps in the cube from (1,1,1) to (2,2,2). The corners
            // checked below come from that cube; (2,1,1) is matched within 1e-4.
            BoundingBox b = new BoundingBox(Vector3.One, new Vector3(3));

            IList<Vector3> overlap = GeometryUtilities.GetOverlapArea(a, b);
            Assert.All(overlap, point => Assert.True(Inside(a, point) && Inside(b, point), point + " is outside"));
            Assert.Contains(new Vector3(1), overlap);
            Assert.Contains(new Vector3(2), overlap);
            Assert.Contains(overlap, point => Vector3.Distance(point, new Vector3(2, 1, 1)) < 1e-4f);

            IList<Vector3> points = new List<Vector3> { new Vector3(0, 0.25f, 0.5f) };
            // Extruding along +X onto the unit cube keeps the original point first. It is followed
            // by copies pushed to the face x = 1, so only the distinct values after it are
            // compared.
            IList<Vector3> extruded = GeometryUtilities.ExtrudePointsToBoundaries(points, Vector3.Right, s_UnitCube);
            Assert.Equal(points[0], extruded[0]);
            Assert.Equal(new[] { new Vector3(1, 0.25f, 0.5f) }, extruded.Skip(1).Distinct());
            // Given a string in place of a shape, the helper returns the very same list instance.
            Assert.Same(points, GeometryUtilities.ExtrudePointsToBoundaries(points, Vector3.Right, "not a shape"));
            // An object that is neither box nor frustum contains no point.
            Assert.False(GeometryUtilities.BoxOrFrustumContains("not a shape", Vector3.Zero));
            // A Ray gives null rather than a triangle list.
            Assert.Null(GeometryUtilities.GetTriangles(new Ray()));
        }

        [Fact]
        public void TheExtentsOfModelObjectsHoldTheirEntities()
        {
            // Only this test needs a running match, because the paddles' physics entities exist
            // only once a match has started.
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                List<GameObject> paddles = new List<GameObject> { match.Descendants<MagnetPaddle>().Single(), match.Descendants<VoodooPaddle>().Single() };

                BoundingBox extents = GeometryUtilities.GetExtents(paddles);

                foreach (GameObject paddle in paddles)
                    Assert.Equal(ContainmentType.Contains, extents.Contains(paddle.Find<EntityComponent>().Entity.BoundingBox));
                // An empty list gives the default BoundingBox, whose corners are both at zero.
                Assert.Equal(new BoundingBox(), GeometryUtilities.GetExtents(new List<GameObject>()));
            });
        }
    }
}
