/*
 * Tests low-level geometry helpers against small inputs with known answers, such as Euler angles
 * read back from a rotation matrix, a matrix inverse round trip, tesselator edge intersection and
 * side signs, the closest point on a segment, hole bookkeeping as faces are removed or split, and
 * triangulation of a face with a hole that carries texture coordinates. Float results are compared
 * within a tolerance.
 */
using System;
using com.esri.lib3d.buffers;
using com.esri.lib3d.tesselator;
using com.esri.math;
using com.esri.util;
using Matrix4x4f = org.renleza.math.Matrix4x4f;
using Xunit;

namespace Tests.ComEsri
{
    public class GeometryMathTests
    {
        /// <summary>
        /// Vectors are compared by distance, not component by component, so rounding in the matrix
        /// products below stays under the 1e-4 limit; the failure message prints both vectors.
        /// </summary>
        private static void Near(Vector3Df expected, Vector3Df actual)
        {
            Assert.True(expected.Distance(actual) < 1e-4f, $"{expected} != {actual}");
        }

        [Fact]
        public void AxesTurnedByEulerAnglesGiveTheAnglesBack()
        {
            // The rotated unit axes x, y and z are the matrix's columns of rotation, and feeding
            // them to ExtractEulerAngles must give back (0.3, -0.4, 1.1).
            var turn = new Matrix4x4f(0.3f, -0.4f, 1.1f);
            Vector3Df x = turn.Multiply3p(Vector3Df.C_X, null);
            Vector3Df y = turn.Multiply3p(Vector3Df.C_Y, null);
            Vector3Df z = turn.Multiply3p(Vector3Df.C_Z, null);

            Near(new Vector3Df(0.3f, -0.4f, 1.1f), MathUtilities.ExtractEulerAngles(x, y, z));

            // A turned and moved point comes back through the inverse.
            var m = new Matrix4x4f(turn);
            // The translation is set first and the rotation is then multiplied in, so m both turns
            // and moves; sending p through m and then through m's inverse must give back p.
            m.SetTranslate(1f, 2f, 3f).Multiply(turn);
            Vector3Df p = new Vector3Df(0.5f, -2f, 4f);
            Near(p, m.CreateInverse(null).Multiply3p(m.Multiply3p(p, null), null));
        }

        [Fact]
        public void CrossingEdgesMeetAtTheirIntersection()
        {
            // Only s and t are set, the two plane coordinates that these Geom functions read.
            GLUvertex V(double s, double t) => new GLUvertex { s = s, t = t };
            var hit = new GLUvertex();
            // The diagonals of the square from (0,0) to (2,2) cross at its centre, so hit is
            // written as (1, 1).
            Geom.EdgeIntersect(V(0, 0), V(2, 2), V(0, 2), V(2, 0), hit);
            Assert.Equal(1.0, hit.s, 6);
            Assert.Equal(1.0, hit.t, 6);

            // The sign tells on which side of the edge u-w the vertex v lies.
            Assert.True(Geom.EdgeSign(V(0, 0), V(1, 1), V(2, 0)) > 0);
            // Mirroring v below the edge, to (1,-1), flips the sign.
            Assert.True(Geom.EdgeSign(V(0, 0), V(1, -1), V(2, 0)) < 0);

            // A point beside an edge projects onto it; past its end there is no closest point.
            var end = new Vector3Df(2f, 0f, 0f);
            // The point (1.5,1,0) drops straight onto the segment from the origin to (2,0,0) at x
            // = 1.5, while (5,1,0) would land at x = 5, beyond the end at x = 2.
            Near(new Vector3Df(1.5f, 0f, 0f), GeometryUtilities.ClosestPointOnEdge(Vector3Df.C_ZERO, end, new Vector3Df(1.5f, 1f, 0f)));
            Assert.Null(GeometryUtilities.ClosestPointOnEdge(Vector3Df.C_ZERO, end, new Vector3Df(5f, 1f, 0f)));
        }

        [Fact]
        public void HolesFollowTheirFacesWhenFacesGo()
        {
            // Face 0 has the open hole 1 and the filled hole 2 (written -2 - 2); face 3 has none.
            var holes = new C3DGeometryContainerUtils.HoleHelper(new[] { 0, 1, -4, -1 });
            // Per the encoding above, entry 1 holds 1 for an open hole and entry 2 holds -4 for a
            // filled one; the parent of hole 2 is face 0, and face 3 is its own outer face.
            Assert.True(holes.IsUnfilledHole(1));
            Assert.True(holes.IsFilledHole(2));
            Assert.Equal(0, holes.GetParentOuter(2));
            Assert.Equal(3, holes.GetParentOuter(3));

            // The BitSet marks by index the faces to remove; here that is only the open hole 1.
            var gone = new BitSet();
            gone[1] = true;
            holes.RemoveFaces(gone);
            // With face 1 gone, the filled hole moves down to index 1, so its entry reads -2 - 1 =
            // -3.
            Assert.Equal(new[] { 0, -3, -1 }, holes.CreateArray());

            holes.SplitFace(0);
            // After the split, the hole's entry reads -4, which by the same encoding is -2 - 2.
            Assert.Equal(new[] { 0, -4, -1 }, holes.CreateArray());
            holes.RemoveHole(2);
            Assert.False(holes.FaceHasHoles(0));
            // Once no face has a hole, CreateArray returns an empty array rather than entries for
            // the faces.
            Assert.Empty(holes.CreateArray());
        }

        [Fact]
        public void AFaceWithAHoleIsDrawnAroundItWithEachCornersTextureCoordinate()
        {
            // A 4x4 square with a 2x2 hole (face 1); the texture coordinate of each corner is its
            // position / 4, indexed in reverse so that a vertex index taken for a corner shows.
            float[] positions = { 0, 0, 0, 4, 0, 0, 4, 4, 0, 0, 4, 0, 1, 1, 0, 3, 1, 0, 3, 3, 0, 1, 3, 0 };
            int[] corners = { 0, 1, 2, 3, 4, 5, 6, 7 };
            float[] uv = new float[16];
            int[] uvIndices = new int[8];
            for (int c = 0; c < 8; c++)
            {
                // Corner c takes the uv index 7 - c, and the uv stored at that slot is the
                // corner's own position / 4. A triangulator that looked up the uv with the vertex
                // index would get another corner's coordinate and fail the checks below.
                uvIndices[c] = 7 - c;
                uv[2 * (7 - c)] = positions[3 * c] / 4f;
                uv[2 * (7 - c) + 1] = positions[3 * c + 1] / 4f;
            }
            // There are two faces of four corners, and the hole array { 0, 1, -1 } marks face 1 as
            // an open hole of face 0, as in the test above.
            var data = new C3DGeometryData(positions, uv, corners, uvIndices, new[] { 4, 4 }, new[] { 0, 1, -1 }, null, null, false);

            // Each vertex in the output is five floats, x, y, z, u and v, so one triangle takes
            // 15; the result has one array per face.
            float[][] triangles = data.GetTriangles(false, true);

            // The hole face gives no triangles of its own; it is cut out of face 0.
            Assert.Empty(triangles[1]);
            float area = 0f;
            float[] t = triangles[0];
            for (int i = 0; i < t.Length; i += 15)
            {
                for (int k = 0; k < 15; k += 5)
                {
                    Assert.Equal(t[i + k] / 4f, t[i + k + 3], 5);
                    Assert.Equal(t[i + k + 1] / 4f, t[i + k + 4], 5);
                }
                // Half the absolute cross product of two edges taken from the triangle's first
                // vertex gives its area in the XY plane.
                area += Math.Abs((t[i + 5] - t[i]) * (t[i + 11] - t[i + 1]) - (t[i + 6] - t[i + 1]) * (t[i + 10] - t[i])) / 2f;
            }
            // The outer square is 16 and the hole is 4, so 12 means the triangles cover the ring
            // exactly, with neither the hole nor any overlap counted.
            Assert.Equal(12f, area, 3);
        }
    }
}
