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

        private static C3DBufferGeometry Cube()
        {
            var indices = new IntList();
            var counts = new int[CubeFaces.Length];
            for (int f = 0; f < CubeFaces.Length; f++)
            {
                indices.addAll(CubeFaces[f]);
                counts[f] = CubeFaces[f].Length;
            }
            var data = new C3DGeometryData((float[])CubePositions.Clone(), indices.toSimpleArray(), counts, null, null);
            return new C3DBufferGeometry(data);
        }

        [Fact]
        public void TwoSnapTargetsShareOnlyTheFacesThatHoldBoth()
        {
            C3DBufferGeometry cube = Cube();

            // Corner 1 (x=1, y=0, z=0) and corner 6 (x=1, y=1, z=1) both lie only on the x = 1 face.
            IntList common = PushPullSnapper.findCommonFaces(null, cube.getVertex(1), null, null, cube.getVertex(6), null);
            Assert.Equal(new[] { 3 }, common.toSimpleArray());

            // A snapped face and a vertex on it share that face; a vertex off it shares none.
            Assert.Equal(new[] { 1 }, PushPullSnapper.findCommonFaces(null, null, cube.getFace(1), null, cube.getVertex(6), null).toSimpleArray());
            Assert.Empty(PushPullSnapper.findCommonFaces(null, null, cube.getFace(1), null, cube.getVertex(0), null).toSimpleArray());
        }

        [Fact]
        public void RemovingAFaceRenumbersMaterialRangesAndHoles()
        {
            // Three faces; material 1 starts at face 2; face 2 is a hole of face 0.
            var data = new C3DGeometryData(new float[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 }, null, new[] { 0, 1, 2, 0, 2, 3, 1, 2, 3 }, null, new[] { 3, 3, 3 }, new[] { 0, 2, -1 }, new[] { 0, 2 }, new IC3DMaterial[2]);

            IC3DGeometryContainerUtils.removeFace(1, data);

            Assert.Equal(new[] { 3, 3 }, data.getFaces()[0]);
            Assert.Equal(new[] { 0, 1, 2, 1, 2, 3 }, data.getIndices()[0]);
            Assert.Equal(new[] { 0, 1 }, data.getFaces()[1]);
            Assert.Equal(new[] { 0, 1, -1 }, data.getFaces()[2]);
        }
    }
}
