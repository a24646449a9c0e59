using System.Collections.Generic;
using System.Linq;
using com.esri.cga;
using com.esri.collections;
using com.esri.graph;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;
using Xunit;

namespace Tests.ComEsri
{
    public class ShapeOperationTests
    {
        private static readonly float[] CubeCorners =
        {
            0, 0, 0, 1, 0, 0, 1, 0, 1, 0, 0, 1,
            0, 1, 0, 1, 1, 0, 1, 1, 1, 0, 1, 1,
        };

        // Bottom, top (+Y), front, back, left, right, each turning counter-clockwise seen from outside.
        private static C3DGeometryData Cube() => new C3DGeometryData((float[])CubeCorners.Clone(), null,
            new[] { 0, 1, 2, 3, 4, 7, 6, 5, 0, 4, 5, 1, 3, 2, 6, 7, 0, 3, 7, 4, 1, 5, 6, 2 }, null,
            new[] { 4, 4, 4, 4, 4, 4 }, null, null, null, false);

        private static C3DGeometryData Square() => new C3DGeometryData(new float[] { 0, 0, 0, 0, 0, 1, 1, 0, 1, 1, 0, 0 }, null,
            new[] { 0, 1, 2, 3 }, null, new[] { 4 }, null, null, null, false);

        private static PushPullState.Connectivity Connectivity(C3DGeometryData data) =>
            new PushPullState.Connectivity(new C3DBufferGeometry(data).Components);

        private static float MaxY(C3DGeometryData data) => data.VertexAttr[0].Where((_, i) => i % 3 == 1).Max();

        private static readonly float OneDegree = (float)System.Math.Sin(System.Math.PI / 180);

        [Fact]
        public void PullingTheTopOfABoxMakesItTaller()
        {
            C3DGeometryData cube = Cube();
            var up = new Vector3Df(0, 1, 0);
            // The sides lie along the pull, so they slide with the top: no face or vertex is added.
            Assert.False(PushPullState.Extrudes(cube, Connectivity(cube), 1, up, OneDegree, false, out bool free));
            Assert.False(free);
            C3DGeometryData pulled = PushPullState.Pushed(cube, PushPullState.ObjectType.FACE, 1, up, false, false, out int top);
            Assert.Equal(1, top);
            Assert.Equal(6, pulled.FaceCount);
            Assert.Equal(24, pulled.VertexAttr[0].Length);
            Assert.Equal(2f, MaxY(pulled));
            Assert.Equal(1f, MaxY(cube));
        }

        [Fact]
        public void ForcedFacesOrAFreePolygonAreExtrudedWithSideFaces()
        {
            C3DGeometryData cube = Cube();
            var half = new Vector3Df(0, 0.5f, 0);
            Assert.True(PushPullState.Extrudes(cube, Connectivity(cube), 1, half, OneDegree, true, out _));
            // Sides leaning away from the pull make it extrude too.
            Assert.True(PushPullState.Extrudes(cube, Connectivity(cube), 1, new Vector3Df(0.5f, 1, 0), OneDegree, false, out _));
            C3DGeometryData forced = PushPullState.Pushed(cube, PushPullState.ObjectType.FACE, 1, half, true, false, out int top);
            // The top moves onto four new vertices and a side joins each of its edges.
            Assert.Equal(1, top);
            Assert.Equal(10, forced.FaceCount);
            Assert.Equal(36, forced.VertexAttr[0].Length);
            Assert.Equal(1.5f, MaxY(forced));

            // A polygon alone becomes a closed box: its start stays as the base, turned over.
            C3DGeometryData square = Square();
            Vector3Df up = C3DGeometryContainerUtils.CalcNormal(square, 0);
            Assert.True(PushPullState.Extrudes(square, Connectivity(square), 0, up, OneDegree, false, out bool free));
            Assert.True(free);
            var sides = new List<PushPullState.NewFaceDesc>();
            var planes = new SortedIntMap<Plane3D>();
            PushPullState.DescribeSides(square, 0, up, true, sides, planes);
            Assert.Equal(4, sides.Count);
            Assert.Equal(new[] { 2, 3, 4, 5 }, planes.Keys);
            C3DGeometryData box = PushPullState.Pushed(square, PushPullState.ObjectType.FACE, 0, up.Mul(2f), true, true, out int moved);
            Assert.Equal(6, box.FaceCount);
            Assert.Equal(1, moved);
            Assert.True(C3DGeometryContainerUtils.CalcNormal(box, 0).Dot(up) < -0.99f);
            Assert.True(C3DGeometryContainerUtils.CalcNormal(box, 1).Dot(up) > 0.99f);
            // Every side faces away from the box's middle.
            Vector3Df middle = new Vector3Df(0.5f, 0, 0.5f).Add(up);
            for (int f = 2; f < 6; f++)
            {
                var corner = new Vector3Df(box.VertexAttr[0], 3 * box.Indices[0][8 + 4 * (f - 2)]);
                Assert.True(C3DGeometryContainerUtils.CalcNormal(box, f).Dot(corner.Sub(middle)) > 0);
            }
        }

        [Fact]
        public void MergedMeshesKeepTheFacesOfEachInTurn()
        {
            var a = new MeshWrapper(new C3DGeometryData(new float[] { 0, 0, 0, 1, 0, 0, 1, 0, 1 }, null, new[] { 0, 1, 2 }, null, new[] { 3 }, null, null, null, false));
            var b = new MeshWrapper(new C3DGeometryData(new float[] { 0, 0, 0, 1, 0, 1, 0, 0, 1, 5, 5, 5 }, null, new[] { 0, 1, 2, 0, 2, 3 }, null, new[] { 3, 3 }, null, null, null, false));
            MeshWrapper merged = MeshWrapper.MergeMeshWrappers("both", a, b);
            Assert.Equal("both", merged.Name);
            Assert.Equal(new[] { 3, 3, 3 }, merged.FaceCounts);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 3, 5, 6 }, merged.Indices[0]);
        }

        [Fact]
        public void AClosedSquareOfEdgesGivesOneLoopThroughItsFourCorners()
        {
            var graph = new GraphModel();
            GraphNode[] n = { new(new Vector3Df(0, 0, 0)), new(new Vector3Df(1, 0, 0)), new(new Vector3Df(1, 0, 1)), new(new Vector3Df(0, 0, 1)) };
            foreach (GraphNode node in n)
                graph.AddNode(node);
            var edges = new[] { new GraphEdge(n[0], n[1]), new GraphEdge(n[1], n[2]), new GraphEdge(n[2], n[3]), new GraphEdge(n[3], n[0]) };
            graph.AddEdges(edges);

            List<List<GraphNode>> loops = FastLoopExtractor.Extract(graph.Edges, CollectionUtilities.Singleton(edges[0]), 0,
                false, BasisUtilities.CreateBasisYUp(new Vector3Df(0, 1, 0)), new Vector3Df(0, 1, 0));
            Assert.Single(loops);
            Assert.Equal(4, loops[0].Distinct().Count());

            // A dangling edge closes no loop.
            var open = new GraphModel();
            var a = new GraphNode(new Vector3Df(0, 0, 0));
            var b = new GraphNode(new Vector3Df(1, 0, 0));
            open.AddNode(a);
            open.AddNode(b);
            open.AddEdges(new GraphEdge(a, b));
            Assert.Empty(FastLoopExtractor.Extract(open.Edges, null, 0, false, null, null));
        }

        [Fact]
        public void RuleFileXmlFillsAttributesAndRules()
        {
            var info = new RuleFileInfo("rules.rpk",
                "<rulefileinfo><attributes><entry returntype=\"float\" name=\"Default$height\"><annotations/></entry></attributes>"
                + "<rules><entry returntype=\"shape\" name=\"Default$Lot\"><annotations/></entry></rules><annotations/></rulefileinfo>");
            Assert.Equal("height", Assert.Single(info.Attributes).Name);
            Assert.Equal("Lot", Assert.Single(info.Rules).Name);
        }
    }
}
