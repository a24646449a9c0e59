using com.esri.collections;
using com.esri.mesh;
using com.procedural.ceshape;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.math;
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

        [Fact]
        public void CubeCutByAReversedPlaneKeepsTheHalfBehindAtTheSameHeight()
        {
            var points = new java.util.ArrayList();
            for (int i = 0; i < 8; i++)
            {
                points.add(new Vertex(i, CubePositions[3 * i], CubePositions[3 * i + 1], CubePositions[3 * i + 2], 0f, 0f));
            }
            var mesh = new Mesh();
            mesh.create(points, CubeFaces, null);

            new Split().setPlane(new Plane(new Vector(0, 0, 0.5), new Vector(0, 0, 1))).setReverse(true).apply(mesh);

            // The bottom and the lower halves of the four sides remain, every corner at z <= 0.5.
            Assert.Equal(5, mesh.numberOfFaces());
            foreach (Face face in mesh.getFacesAsArray())
            {
                for (java.util.Iterator v = face.getFaceVertices().iterator(); v.hasNext();)
                {
                    Assert.True(((Vertex)v.next()).z <= 0.5 + 1e-9);
                }
            }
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

        // A unit square cut along its diagonal into the faces (0, 1, 2) and (0, 2, 3).
        private static ToolShape Halves(int[] materialStarts) =>
            new ToolShape(com.esri.shape.ComShapes.Editor, 1, "halves", new[] { new float[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 } },
                new[] { new[] { 0, 1, 2, 0, 2, 3 } }, new[] { new[] { 3, 3 }, materialStarts }, new IC3DMaterial[materialStarts.Length]);

        [Fact]
        public void AMaterialWithoutFacesIsSkipped()
        {
            // Material 1 starts and ends at face 1, so face 1 has material 2.
            Assert.Equal(new[] { 0, 2 }, Halves(new[] { 0, 1, 1 }).getFaceToMaterialIdx());
        }

        [Fact]
        public void CleanupOfAShapeWithAFilledHoleRunsItsLaterSteps()
        {
            // Face 0 is a square with face 1 as a filled hole; face 2 has no area.
            var shape = new ToolShape(com.esri.shape.ComShapes.Editor, 1, "holed",
                new[] { new float[] { 0, 0, 0, 4, 0, 0, 4, 4, 0, 0, 4, 0, 1, 1, 0, 1, 3, 0, 3, 3, 0, 3, 1, 0, 2, 0, 0 } },
                new[] { new[] { 0, 1, 2, 3, 4, 5, 6, 7, 0, 1, 8 } }, new[] { new[] { 4, 4, 3 }, new[] { 0 }, new[] { 0, -3, -1 } }, new IC3DMaterial[1]);
            var cleanup = new com.procedural.ceshape.algos.ShapeCleanup(com.esri.shape.ComShapes.Editor);

            cleanup.cleanupShape(shape, null, null, null, true);

            // The hole's copy is appended as a face of its own, and the face without area is removed.
            Assert.Equal(new[] { 0, 1, -1 }, cleanup.getFaceMappingOut());
            Assert.Equal(new[] { 4, 4, 4 }, shape.getFaces()[0]);
        }

        [Fact]
        public void PointsInsertedIntoTheDiagonalFollowEachFacesWinding()
        {
            ToolShape shape = Halves(new[] { 0 });
            // Two points on the diagonal go into its edge in face 1 (0 to 2, index 3) and, the
            // other way round, into its edge in face 0 (2 to 0, index 2); the edges are given
            // with face 1's first.
            var points = new java.util.ArrayList();
            points.add(new Vector3Df(0.25f, 0.25f, 0f));
            points.add(new Vector3Df(0.75f, 0.75f, 0f));
            var reverse = new java.util.ArrayList();
            reverse.add(java.lang.Boolean.FALSE);
            reverse.add(java.lang.Boolean.TRUE);

            InsertVerticesState.insertVertices(shape, new IntList(new[] { 1, 0 }), new IntList(new[] { 3, 2 }), points, reverse, null, false);

            // The new points are vertices 4 and 5: face 0 runs 2, 5, 4, 0 and face 1 runs 0, 4, 5, 2.
            Assert.Equal(new[] { 5, 5 }, shape.getFaces()[0]);
            Assert.Equal(new[] { 0, 1, 2, 5, 4, 0, 4, 5, 2, 3 }, shape.getIndices()[0]);
        }
    }
}
