using com.esri.collections;
using com.esri.mesh;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using Xunit;

namespace Tests.Com
{
    public class ShapeTests
    {
        // A unit cube: faces bottom (z=0), top (z=1), y=0, x=1, y=1, x=0, each wound outwards.
        private static readonly float[] CubePositions = { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0, 0, 0, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1 };
        private static readonly int[][] CubeFaces = { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };

        [Fact]
        public void CubeCutByAPlaneKeepsTheHalfInFrontAndReturnsTheCut()
        {
            var points = new java.util.ArrayList();
            for (int i = 0; i < 8; i++)
            {
                points.add(new Vertex(i, CubePositions[3 * i], CubePositions[3 * i + 1], CubePositions[3 * i + 2], 0f, 0f));
            }
            var mesh = new Mesh();
            mesh.create(points, CubeFaces, null);

            Mesh cut = new Split().setPlane(new Plane(new Vector(0, 0, 0.5), new Vector(0, 0, 1))).apply(mesh);

            // The top and the upper halves of the four sides remain, every corner at z >= 0.5.
            Assert.Equal(5, mesh.numberOfFaces());
            foreach (Face face in mesh.getFacesAsArray())
            {
                for (java.util.Iterator v = face.getFaceVertices().iterator(); v.hasNext();)
                {
                    Assert.True(((Vertex)v.next()).z >= 0.5 - 1e-9);
                }
            }
            // The cut runs once around the cube at z = 0.5.
            int edges = 0;
            for (java.util.Iterator e = cut.eItr(); e.hasNext(); edges++)
            {
                Edge edge = (Edge)e.next();
                Assert.Equal(0.5, edge.getStartVertex().z, 6);
                Assert.Equal(0.5, edge.getEndVertex().z, 6);
            }
            Assert.Equal(4, edges);
        }
    }
}
