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

            var hit = IntersectionUtilities.rayPlane(new Vector3Df(2f, 5f, 3f), new Vector3Df(0f, -1f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING, hit.type);
            Assert.Equal(new Vector3Df(2f, 0f, 3f), hit.point);

            var behind = IntersectionUtilities.rayPlane(new Vector3Df(0f, 5f, 0f), new Vector3Df(0f, 1f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.BACK, behind.type);

            var parallel = IntersectionUtilities.rayPlane(new Vector3Df(0f, 5f, 0f), new Vector3Df(1f, 0f, 0f), up, 0f, null);
            Assert.Same(IntersectionUtilities.RayPlane3DResult.Type.PARALLEL, parallel.type);
        }

        [Fact]
        public void PlaneTransformationPutsThePlaneAtHeightZero()
        {
            var normal = new Vector3Df(0f, 0f, 1f);
            Matrix4x4f t = BasisUtilities.createPlaneTransformation(normal.vec(), new Vector3Df(0f, 0f, 4f));
            float[] p = { 7f, -2f, 4f };
            // Row 1 of the matrix gives the height above the plane: dot(p, normal) - 4.
            float height = t.m10 * p[0] + t.m11 * p[1] + t.m12 * p[2] + t.m13;
            Assert.Equal(0f, height, 4);
        }
    }
}
