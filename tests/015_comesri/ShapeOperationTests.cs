/*
 * Covers editing operations on shapes: a push/pull on a cube and on a lone square through the com
 * push/pull state, including undo; merging two MeshWrappers; loop extraction and the crossing
 * search on small graphs; and reading rule file XML. The shapes are built as C3DGeometryData,
 * copied into a com shape with ComShapes.Copy, and checked by face count, length of the position
 * array and highest Y.
 */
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
using ComPushPull = com.procedural.ceshape.PushPullState;
using ComShape = com.procedural.ceshape.ToolShape;
using ComVector = org.renleza.math.Vector3Df;
using FastLoopExtractor = org.renleza.graph.utilities.FastLoopExtractor;

namespace Tests.ComEsri
{
    public class ShapeOperationTests
    {
        /// <summary>
        /// These are the eight corners of the unit cube: the four at y = 0 first, then the four at
        /// y = 1 in the same order.
        /// </summary>
        private static readonly float[] CubeCorners =
        {
            0, 0, 0, 1, 0, 0, 1, 0, 1, 0, 0, 1,
            0, 1, 0, 1, 1, 0, 1, 1, 1, 0, 1, 1,
        };

        // Bottom, top (+Y), front, back, left, right, each turning counter-clockwise seen from outside.
        private static C3DGeometryData Cube() => new C3DGeometryData((float[])CubeCorners.Clone(), null,
            new[] { 0, 1, 2, 3, 4, 7, 6, 5, 0, 4, 5, 1, 3, 2, 6, 7, 0, 3, 7, 4, 1, 5, 6, 2 }, null,
            new[] { 4, 4, 4, 4, 4, 4 }, null, null, null, false);

        /// <summary>
        /// A unit square lying in the y = 0 plane as one face of four corners.
        /// </summary>
        private static C3DGeometryData Square() => new C3DGeometryData(new float[] { 0, 0, 0, 0, 0, 1, 1, 0, 1, 1, 0, 0 }, null,
            new[] { 0, 1, 2, 3 }, null, new[] { 4 }, null, null, null, false);

        /// <summary>
        /// Every third float, starting at index 1, is a Y coordinate, so this gives the top of the
        /// shape.
        /// </summary>
        private static float MaxY(float[] positions) => positions.Where((_, i) => i % 3 == 1).Max();

        // The push/pull of 015's tool is com's (073): it runs on a copy of the shape in com's
        // geometry, made as the tool's push/pull state makes it, with the arguments its handle
        // passes while dragging.
        private static ComPushPull Pull(ComShape shape, int face, bool forceFaces, ComVector by)
        {
            var pull = new ComPushPull(ComShapes.Editor, shape, ComPushPull.ObjectType.FACE, face, 1, forceFaces,
                ComPushPull.ObjectType.FACE, -1, new IntList(), -1, false, true, false, null);
            // extrude takes the drag vector and dodo applies it, so on return the shape already
            // holds the result, and the caller can still call undo on the returned state.
            pull.setReverseInitialFaces(true);
            pull.extrude(by);
            pull.dodo();
            return pull;
        }

        [Fact]
        public void PullingTheTopOfABoxMakesItTaller()
        {
            ComShape cube = ComShapes.Copy(Cube());
            // The sides lie along the pull, so they slide with the top: no face or vertex is added.
            ComPushPull pull = Pull(cube, 1, false, new ComVector(0, 1, 0));
            // The pulled face keeps its index 1.
            Assert.Equal(1, pull.getRemappedIndex());
            Assert.Equal(6, cube.getFaceCount());
            // The array has 24 floats, which is 8 vertices of 3 floats, so no vertex was added.
            Assert.Equal(24, cube.getVertexAttr()[0].Length);
            // The top, which was at y = 1, pulled by 1 reaches y = 2; undo brings it back to 1.
            Assert.Equal(2f, MaxY(cube.getVertexAttr()[0]));
            pull.undo();
            Assert.Equal(1f, MaxY(cube.getVertexAttr()[0]));
        }

        [Fact]
        public void ForcedFacesOrAFreePolygonAreExtrudedWithSideFaces()
        {
            // The top moves onto four new vertices and a side joins each of its edges; the new
            // faces keep the box's material.
            C3DGeometryData box = Cube();
            // A single material, starting at face 0, covers every face of the box.
            box.SetMaterialsAndFaces(new[] { 0 }, new[] { new C3DMaterial(42) });
            ComShape cube = ComShapes.Copy(box);
            ComPushPull forced = Pull(cube, 1, true, new ComVector(0, 0.5f, 0));
            // One new side face joins each of the top's 4 edges, so the box has 6 + 4 = 10 faces
            // and 36 / 3 = 12 vertices, the 8 corners plus the 4 new ones.
            Assert.Equal(4, forced.getNewZeroFaces().size());
            Assert.Equal(10, cube.getFaceCount());
            Assert.Equal(36, cube.getVertexAttr()[0].Length);
            Assert.Equal(1.5f, MaxY(cube.getVertexAttr()[0]));
            // There is still only the one material, and its texture path reads "42", the id it was
            // built with.
            Assert.Equal("42", Assert.Single(cube.getMaterials()).getWSTexturePath());

            // A polygon alone becomes a closed box: its start stays as the base, turned over.
            ComShape square = ComShapes.Copy(Square());
            // The square starts with 1 face and 4 vertices; the pull of 2 along Y gives it a top
            // and four sides, which makes 6 faces and 8 vertices.
            Pull(square, 0, false, new ComVector(0, 2, 0));
            Assert.Equal(6, square.getFaceCount());
            Assert.Equal(8, square.getVertexCount());
            float[] normals = square.getNormals();
            // There are three normal floats per face, and exactly one face points up (+Y) and one
            // points down: the moved top and the base, turned over.
            Assert.Equal(1, Enumerable.Range(0, 6).Count(f => normals[3 * f + 1] > 0.99f));
            Assert.Equal(1, Enumerable.Range(0, 6).Count(f => normals[3 * f + 1] < -0.99f));
        }

        [Fact]
        public void MergedMeshesKeepTheFacesOfEachInTurn()
        {
            var a = new MeshWrapper(new C3DGeometryData(new float[] { 0, 0, 0, 1, 0, 0, 1, 0, 1 }, null, new[] { 0, 1, 2 }, null, new[] { 3 }, null, null, null, false));
            var b = new MeshWrapper(new C3DGeometryData(new float[] { 0, 0, 0, 1, 0, 1, 0, 0, 1, 5, 5, 5 }, null, new[] { 0, 1, 2, 0, 2, 3 }, null, new[] { 3, 3 }, null, null, null, false));
            MeshWrapper merged = MeshWrapper.MergeMeshWrappers("both", a, b);
            Assert.Equal("both", merged.Name);
            Assert.Equal(new[] { 3, 3, 3 }, merged.FaceCounts);
            // The indices of b are shifted by a's 3 vertices, so 0,1,2 becomes 3,4,5 and 0,2,3
            // becomes 3,5,6; b's (0,0,0) gets index 3, which shows that equal vertices are
            // appended and not shared.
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

            // The walk starts from edge 0, with the basis and the up vector both along +Y, the
            // normal of the square's plane.
            List<List<GraphNode>> loops = FastLoopExtractor.Extract(graph.Edges, CollectionUtilities.Singleton(edges[0]), 0,
                false, BasisUtilities.CreateBasisYUp(new Vector3Df(0, 1, 0)), new Vector3Df(0, 1, 0));
            Assert.Single(loops);
            // Distinct counts each corner once, whatever the length of the returned node list.
            Assert.Equal(4, loops[0].Distinct().Count());
            // Walked from the edge's other end it turns the other way round the square, whose area
            // then counts negative: that loop is left out.
            Assert.Empty(FastLoopExtractor.Extract(graph.Edges, CollectionUtilities.Singleton(edges[0]), 0,
                true, BasisUtilities.CreateBasisYUp(new Vector3Df(0, 1, 0)), new Vector3Df(0, 1, 0)));

            // A dangling edge closes no loop.
            var open = new GraphModel();
            var a = new GraphNode(new Vector3Df(0, 0, 0));
            var b = new GraphNode(new Vector3Df(1, 0, 0));
            open.AddNode(a);
            open.AddNode(b);
            open.AddEdges(new GraphEdge(a, b));
            // With null start edges, basis and up vector, the call still returns an empty list for
            // this open graph.
            Assert.Empty(FastLoopExtractor.Extract(open.Edges, null, 0, false, null, null));
        }

        [Fact]
        public void EachCrossingFoundOnTheGroundPlaneKeepsItsOwnPosition()
        {
            // One long edge crossed by two others at x = 1 and x = 2, tested with heights ignored.
            var graph = new GraphModel();
            GraphNode[] n =
            {
                new(new Vector3Df(0, 0, 0)), new(new Vector3Df(3, 0, 0)), new(new Vector3Df(1, 0, -1)),
                new(new Vector3Df(1, 0, 1)), new(new Vector3Df(2, 0, -1)), new(new Vector3Df(2, 0, 1)),
            };
            foreach (GraphNode node in n)
                graph.AddNode(node);
            var edges = new[] { new GraphEdge(n[0], n[1]), new GraphEdge(n[2], n[3]), new GraphEdge(n[4], n[5]) };
            graph.AddEdges(edges);

            // The result maps each edge to its crossings, sorted along that edge, so edge 0 lists
            // x = 1 before x = 2.
            var crossings = GraphUtilities.FindSelfIntersectionsSorted(graph, false);

            Assert.Equal(2, crossings[edges[0]].Count);
            Assert.Equal(1f, crossings[edges[0]][0].intersectionPosition.c[0], 3);
            Assert.Equal(2f, crossings[edges[0]][1].intersectionPosition.c[0], 3);
            Assert.Equal(1f, Assert.Single(crossings[edges[1]]).intersectionPosition.c[0], 3);
            // Each crossing edge meets the long edge once, and its crossing has the same x as the
            // matching entry on edge 0.
            Assert.Equal(2f, Assert.Single(crossings[edges[2]]).intersectionPosition.c[0], 3);
        }

        [Fact]
        public void RuleFileXmlFillsAttributesAndRules()
        {
            // The entry names carry a "Default$" prefix, which the parsed names drop:
            // "Default$height" becomes "height" and "Default$Lot" becomes "Lot".
            var info = new RuleFileInfo("rules.rpk",
                "<rulefileinfo><attributes><entry returntype=\"float\" name=\"Default$height\"><annotations/></entry></attributes>"
                + "<rules><entry returntype=\"shape\" name=\"Default$Lot\"><annotations/></entry></rules><annotations/></rulefileinfo>");
            Assert.Equal("height", Assert.Single(info.Attributes).Name);
            Assert.Equal("Lot", Assert.Single(info.Rules).Name);
        }
    }
}
