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
        private static void Near(Vector3Df expected, Vector3Df actual)
        {
            Assert.True(expected.Distance(actual) < 1e-4f, $"{expected} != {actual}");
        }

        [Fact]
        public void AxesTurnedByEulerAnglesGiveTheAnglesBack()
        {
            var turn = new Matrix4x4f(0.3f, -0.4f, 1.1f);
            Vector3Df x = turn.Multiply3p(Vector3Df.C_X, null);
            Vector3Df y = turn.Multiply3p(Vector3Df.C_Y, null);
            Vector3Df z = turn.Multiply3p(Vector3Df.C_Z, null);

            Near(new Vector3Df(0.3f, -0.4f, 1.1f), MathUtilities.ExtractEulerAngles(x, y, z));

            // A turned and moved point comes back through the inverse.
            var m = new Matrix4x4f(turn);
            m.SetTranslate(1f, 2f, 3f).Multiply(turn);
            Vector3Df p = new Vector3Df(0.5f, -2f, 4f);
            Near(p, m.CreateInverse(null).Multiply3p(m.Multiply3p(p, null), null));
        }

        [Fact]
        public void CrossingEdgesMeetAtTheirIntersection()
        {
            GLUvertex V(double s, double t) => new GLUvertex { s = s, t = t };
            var hit = new GLUvertex();
            Geom.EdgeIntersect(V(0, 0), V(2, 2), V(0, 2), V(2, 0), hit);
            Assert.Equal(1.0, hit.s, 6);
            Assert.Equal(1.0, hit.t, 6);

            // The sign tells on which side of the edge u-w the vertex v lies.
            Assert.True(Geom.EdgeSign(V(0, 0), V(1, 1), V(2, 0)) > 0);
            Assert.True(Geom.EdgeSign(V(0, 0), V(1, -1), V(2, 0)) < 0);

            // A point beside an edge projects onto it; past its end there is no closest point.
            var end = new Vector3Df(2f, 0f, 0f);
            Near(new Vector3Df(1.5f, 0f, 0f), GeometryUtilities.ClosestPointOnEdge(Vector3Df.C_ZERO, end, new Vector3Df(1.5f, 1f, 0f)));
            Assert.Null(GeometryUtilities.ClosestPointOnEdge(Vector3Df.C_ZERO, end, new Vector3Df(5f, 1f, 0f)));
        }
    }
}
