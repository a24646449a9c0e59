/*
 * Tests a graph self-intersection search, a 2D collinear segment overlap check, and how an octree
 * node stores objects. The crossing test builds two far-apart crosses as GraphModel edges and
 * checks that each edge's crossing keeps its own x. The octree test uses Box objects whose
 * hashCode is fixed, which forces slot collisions and node growth. Stored counts by reference how
 * often an object appears among the node's objects.
 */
using org.renleza.graph;
using org.renleza.graph.utilities;
using org.renleza.lib3d2;
using org.renleza.math;
using Xunit;

namespace Tests.Com
{
    public class IntersectionAndIndexTests
    {
        [Fact]
        public void TwoSeparateCrossingsKeepTheirOwnPositions()
        {
            // Two crosses in the ground plane, one about x = 0 and one about x = 5.
            var model = new GraphModel();
            var factory = new GraphFactory();
            // Creates an edge between two new spatial nodes at y = 0, adds it to the model
            // immediately, and returns it so that its crossings can be looked up.
            IGMEdge Edge(float x0, float z0, float x1, float z1)
            {
                IGMEdge e = factory.createEdge(new GraphNodeSpatial(new Vector3Df(x0, 0f, z0)), new GraphNodeSpatial(new Vector3Df(x1, 0f, z1)));
                model.addEdges(new[] { e });
                return e;
            }
            IGMEdge a = Edge(0f, -1f, 0f, 1f);
            // The horizontal partner of a, crossing it at the origin; it is not kept, because only
            // a is looked up.
            Edge(-1f, 0f, 1f, 0f);
            IGMEdge b = Edge(5f, -1f, 5f, 1f);
            Edge(4f, 0f, 6f, 0f);

            // The map is keyed by edge, and each value is a list of crossings. Each edge here
            // crosses exactly one other, so index 0 is its only entry.
            java.util.Map found = GraphUtilities.findSelfIntersectionsSorted(model, GraphUtilities.graphNodePositionDelegate, false);

            var atA = (GraphUtilities.IntersectionDescriptionEdge)((java.util.List)found.get(a)).get(0);
            var atB = (GraphUtilities.IntersectionDescriptionEdge)((java.util.List)found.get(b)).get(0);
            // If the two crossings got mixed up, a would report x = 5 or b would report x = 0.
            Assert.Equal(0f, atA.intersectionPosition.x(), 4);
            Assert.Equal(5f, atB.intersectionPosition.x(), 4);
        }

        [Fact]
        public void ASegmentLyingWithinALongerOneOnTheSameLineMeetsIt()
        {
            // (0,0)-(1,0) lies inside (-1,0)-(2,0); so does a vertical pair.
            Assert.True(OverlapUtilities.lineLine2D(0, 0, 1, 0, -1, 0, 2, 0));
            Assert.True(OverlapUtilities.lineLine2D(3, 0, 3, 1, 3, -1, 3, 2));
            // The segments lie on the same line but are disjoint: (0,0)-(1,0) ends before (2,0)
            // begins.
            Assert.False(OverlapUtilities.lineLine2D(0, 0, 1, 0, 2, 0, 3, 0));
        }

        [Fact]
        public void AnOctreeNodeHoldsAnObjectOnceAfterARemovalOrAGrowth()
        {
            // Objects with hash 7 share a slot, so the second sits one slot further on.
            var node = new C3DObjectOctreeNode();
            var first = new Box(7);
            var second = new Box(7);
            node.add(first);
            node.add(second);
            // Removing first leaves second one slot past its hash slot. Adding second again must
            // find that copy rather than fill the freed slot with a duplicate.
            node.remove(first);
            node.add(second);
            Assert.Equal(1, Stored(node, second));

            // 512 objects fill the node; the next one makes it grow, after which an object
            // stored before is added again.
            var full = new C3DObjectOctreeNode();
            var boxes = new Box[513];
            for (int i = 0; i < boxes.Length; i++)
            {
                // Hashes run from 512 to 1024 and are all distinct, so the fill does not depend on
                // collisions. Box 512 is the one added past full.
                boxes[i] = new Box(i + 512);
                full.add(boxes[i]);
            }
            // boxes[0] was stored before the growth; adding it again must find it in the grown
            // node instead of storing it twice.
            full.add(boxes[0]);
            Assert.Equal(1, Stored(full, boxes[0]));
        }

        private static int Stored(C3DObjectOctreeNode node, object o)
        {
            int n = 0;
            // The comparison is by reference, so two Boxes with the same hash never count as each
            // other.
            foreach (IC3DIntersectableObject slot in node.getObjects())
            {
                if (ReferenceEquals(slot, o))
                {
                    n++;
                }
            }
            return n;
        }

        private sealed class Box : java.lang.Object, IC3DIntersectableObject
        {
            private readonly int hash;

            public Box(int hash)
            {
                this.hash = hash;
            }

            /// <summary>
            /// A fixed hash lets the tests decide which objects share a slot.
            /// </summary>
            public override int hashCode() => hash;

            /// <summary>
            /// The intersection members return empty results; the octree tests need only identity
            /// and hash.
            /// </summary>
            public C3DBoundingBox getBoundingBox() => new C3DBoundingBox();

            public int getFaceCount() => 0;

            public bool getRayIntersection(float[] farr, IC3DIntersectableObject.IntersectionModeRay icdioimr, Vector3Df vd1, Vector3Df vd2, IC3DIntersectableObject.RayIntersectionResult icdiorir) => false;

            public bool getIntersection(float[] farr, IC3DIntersectableObject.IntersectionMode icdioim, java.util.Collection c) => false;
        }
    }
}
