/*
 * Exercises the geometry helpers: ray–plane and segment–sphere classification, a plane
 * transformation matrix, tessellation of a face with a hole, and the hole-relation array that
 * HoleHelper reads and rewrites. Hole relations are built with HoleBuilder or given as a raw int
 * array and wrapped in HoleHelper, whose hole ranges feed C3DGLUTessellator.tessellate. Results
 * are checked by geometry (points, signed area) rather than by exact index lists.
 */
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.tesselator;
using org.renleza.math;
using Xunit;

namespace Tests.Com
{
    public class GeometryTests
    {
        [Fact]
        public void RayMeetsPlaneInFrontBehindOrNever()
        {
            var up = new Vector3Df(0f, 1f, 0f);

            // A ray from (2,5,3) pointing straight down at the plane y = 0 (normal up, offset 0)
            // meets it 5 units on, at (2,0,3).
            var hit = IntersectionUtilities.rayPlane(new Vector3Df(2f, 5f, 3f), new Vector3Df(0f, -1f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING, hit.type);
            Assert.Equal(new Vector3Df(2f, 0f, 3f), hit.point);

            // The ray points up from above the plane and so moves away from it, which the test
            // expects as BACK rather than as a hit.
            var behind = IntersectionUtilities.rayPlane(new Vector3Df(0f, 5f, 0f), new Vector3Df(0f, 1f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.BACK, behind.type);

            // A direction along x has a zero dot product with the normal, so the ray never reaches
            // the plane.
            var parallel = IntersectionUtilities.rayPlane(new Vector3Df(0f, 5f, 0f), new Vector3Df(1f, 0f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.PARALLEL, parallel.type);
        }

        [Fact]
        public void SegmentOutsideASphereDoesNotMeetIt()
        {
            // The segment runs from x = 1.2 to 3.2; its line meets the unit sphere at x = 1.
            var result = IntersectionUtilities.segmentSphere3D(new Vector3Df(1.2f, 0f, 0f), new Vector3Df(3.2f, 0f, 0f), new Vector3Df(0f, 0f, 0f), 1f);
            Assert.Same(IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING, result.type);
            // A miss also carries no intersection points in its list.
            Assert.Equal(0, result.intersecions.size());
        }

        [Fact]
        public void PlaneTransformationPutsThePlaneAtHeightZero()
        {
            var normal = new Vector3Df(0f, 0f, 1f);
            // The normal is +z and the point is (0,0,4), so the plane is z = 4.
            Matrix4x4f t = BasisUtilities.createPlaneTransformation(normal.vec(), new Vector3Df(0f, 0f, 4f));
            float[] p = { 7f, -2f, 4f };
            // Row 1 of the matrix gives the height above the plane: dot(p, normal) - 4.
            float height = t.m10 * p[0] + t.m11 * p[1] + t.m12 * p[2] + t.m13;
            // For p = (7,-2,4) that is 4 - 4 = 0, because p lies on the plane.
            Assert.Equal(0f, height, 4);
        }

        [Fact]
        public void FaceWithHoleIsTriangulatedAroundTheHole()
        {
            // Face 0: a 4x4 square; face 1: a 2x2 square hole inside it, both in the z = 0 plane.
            float[] vertices =
            {
                0, 0, 0, 4, 0, 0, 4, 4, 0, 0, 4, 0,
                1, 1, 0, 3, 1, 0, 3, 3, 0, 1, 3, 0,
            };
            // Face 0 uses vertices 0–3 and face 1 uses 4–7, one index each; counts gives each
            // face's vertex count.
            int[] indices = { 0, 1, 2, 3, 4, 5, 6, 7 };
            int[] counts = { 4, 4 };
            var builder = new IC3DGeometryContainerUtils.HoleBuilder();
            // Makes face 1 a hole of face 0; the checks below expect it unfilled, with face 0 as
            // its outer parent.
            builder.addHole(0, 1);
            var holes = new IC3DGeometryContainerUtils.HoleHelper(builder.createArray());
            Assert.True(holes.hasHoles(0));
            Assert.True(holes.isUnfilledHole(1));
            Assert.Equal(0, holes.getParentOuter(1));

            // Tessellates face 0's outer indices together with the hole ranges that
            // calcHolesStartEnd derives for face 0 from counts, taking +z as the normal.
            var result = C3DGLUTessellator.tessellate(vertices, indices, 0, 4, holes.calcHolesStartEnd(0, counts), new[] { 0f, 0f, 1f });

            Assert.Equal(0, result.indices.Length % 3);
            float area = 0f;
            var corner = new float[3][];
            for (int t = 0; t < result.indices.Length; t += 3)
            {
                for (int k = 0; k < 3; k++)
                {
                    corner[k] = new float[3];
                    // Each corner's position is looked up from the input vertices or from the
                    // vertices the tessellator added.
                    C3DGLUTessellator.getTessVertex(result.indices[t + k], vertices, result.addVertices, corner[k]);
                }
                // Half the z component of the cross product of two edges, positive for
                // counter-clockwise corners seen from +z. For example, (0,0), (4,0), (4,4) gives
                // (4·4 − 0·4)/2 = 8.
                float signed = ((corner[1][0] - corner[0][0]) * (corner[2][1] - corner[0][1]) - (corner[1][1] - corner[0][1]) * (corner[2][0] - corner[0][0])) / 2f;
                Assert.True(signed > 0f, "triangles keep the face's counter-clockwise winding");
                area += signed;
            }
            // The sum must equal the square minus the hole, 16 − 4 = 12, so no triangle covers the
            // hole and none is missing.
            Assert.Equal(16f - 4f, area, 3);
        }

        [Fact]
        public void AHoleTakenOutAndSetAgainIsAsItsNewRelationSays()
        {
            // Face 0 holds the filled hole 1 (written -1 - 2); the hole is taken out, then set
            // again as an open hole.
            var holes = new IC3DGeometryContainerUtils.HoleHelper(new[] { 0, -3, -1 });
            Assert.True(holes.isFilledHole(1));
            holes.removeHole(0, 1);
            holes.setHoleRelation(0, 1, false);
            Assert.True(holes.isUnfilledHole(1));
            // Only face 1's entry changes, from -3 to 1, so removing the hole and setting it again
            // leaves no trace of the filled relation.
            Assert.Equal(new[] { 0, 1, -1 }, holes.createArray());
        }
    }
}
