using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.math;

namespace com.esri.graph
{
    /// <summary>
    /// Finds the closed loops (faces) of a planar graph: from a start edge it walks node to node,
    /// at each node turning onto the next edge in angular order around it, until it is back on
    /// the start edge at the start node. Each side of an edge takes part in one loop at most.
    /// </summary>
    internal static class FastLoopExtractor
    {
        /// <summary>
        /// Walks stop after this many nodes and give no loop.
        /// </summary>
        private const int MaxLoopNodes = 1000;

        /// <summary>
        /// Edges leaving the plane steeper than this (absolute dot of their direction with the
        /// normal) are not followed.
        /// </summary>
        private const float FoldThreshold = 0.5f;

        /// <summary>
        /// The loops started from the edges of filter (all edges when null), each as its nodes in
        /// walking order. startRight picks the end a walk starts from, and so the turning side.
        /// planeTrafo maps positions into the plane's frame (normal as Y); loops with an area of
        /// minArea or less are dropped unless minArea is negative.
        /// </summary>
        internal static List<List<GraphNode>> Extract(IEnumerable<GraphEdge> edges, ICollection<GraphEdge> filter,
            float minArea, bool startRight, Matrix4x4f planeTrafo, Vector3Df normal)
        {
            var result = new List<List<GraphNode>>();
            var markedLeft = new IdentityHashSet<GraphEdge>();
            var markedRight = new IdentityHashSet<GraphEdge>();
            foreach (GraphEdge e in edges)
            {
                if (filter != null && !filter.Contains(e))
                    continue;
                List<GraphNode> loop = ExtractLoop(e, markedLeft, markedRight, startRight, minArea, planeTrafo, normal);
                if (loop != null)
                    result.Add(loop);
            }
            return result;
        }

        private static List<GraphNode> ExtractLoop(GraphEdge edge, ISet<GraphEdge> markedLeft, ISet<GraphEdge> markedRight,
            bool startRight, float minArea, Matrix4x4f planeTrafo, Vector3Df normal)
        {
            bool toFirst = CompareNodes(edge.ToNode, edge.FromNode) == 1;
            GraphNode n0 = toFirst == startRight ? edge.ToNode : edge.FromNode;
            GraphNode startNode = n0;
            var result = new List<GraphNode>();
            GraphEdge current = edge;
            while (result.Count < MaxLoopNodes)
            {
                ISet<GraphEdge> marked = n0 != current.ToNode ? markedRight : markedLeft;
                if (!marked.Add(current))
                    return null;
                result.Add(n0);
                current = NextEdge(current, n0, planeTrafo, normal);
                if (current == null)
                    return null;
                n0 = OtherNode(current, n0);
                if (current == edge && n0 == startNode)
                {
                    if (minArea < 0)
                        return result;
                    var coords = new float[result.Count * 3];
                    for (int i = 0; i < result.Count; i++)
                        Array.Copy(InPlane(result[i].Position, planeTrafo).c, 0, coords, i * 3, 3);
                    return Math.Abs(GeometryUtilities.Area3D(coords, coords.Length)) > minArea ? result : null;
                }
            }
            return null;
        }

        private static Vector3Df InPlane(Vector3Df p, Matrix4x4f planeTrafo)
        {
            return planeTrafo != null ? planeTrafo.Multiply3v(p, null) : p;
        }

        private static GraphNode OtherNode(GraphEdge e, GraphNode n)
        {
            return e.FromNode == n ? e.ToNode : e.ToNode == n ? e.FromNode : null;
        }

        /// <summary>
        /// Orders by x, then y, then z; 0 only for the same node.
        /// </summary>
        private static int CompareNodes(GraphNode n1, GraphNode n2)
        {
            if (n1 == n2)
                return 0;
            Vector3Df p1 = n1.Position, p2 = n2.Position;
            for (int i = 0; i < 3; i++)
            {
                if (p1.c[i] < p2.c[i])
                    return -1;
                if (p1.c[i] != p2.c[i])
                    return 1;
            }
            return 1;
        }

        /// <summary>
        /// The edge just before the incoming one in angular order around the node (wrapping
        /// around); null at a dead end.
        /// </summary>
        private static GraphEdge NextEdge(GraphEdge incoming, GraphNode node, Matrix4x4f planeTrafo, Vector3Df normal)
        {
            List<GraphEdge> sorted = SortedEdges(node, planeTrafo, normal);
            if (sorted.Count == 0)
                return null;
            int index = sorted.IndexOf(incoming);
            GraphEdge next = sorted[MathUtilities.ModuloSymmetric(index - 1, sorted.Count)];
            return sorted.Count == 2 && next == incoming ? null : next;
        }

        /// <summary>
        /// The edges at the node by the angle of their far end in the plane (x to -z), those
        /// leaving the plane too steeply left out.
        /// </summary>
        private static List<GraphEdge> SortedEdges(GraphNode n, Matrix4x4f planeTrafo, Vector3Df normal)
        {
            var edges = new List<GraphEdge>(n.inEdges);
            edges.AddRange(n.outEdges);
            Vector3Df source = InPlane(n.Position, planeTrafo);
            var angles = new Dictionary<GraphEdge, double>();
            foreach (GraphEdge e in edges)
            {
                Vector3Df target = InPlane(OtherNode(e, n).Position, planeTrafo);
                angles[e] = Atan2(-(target.c[2] - source.c[2]), target.c[0] - source.c[0]);
            }
            edges.Sort((a, b) => angles[a].CompareTo(angles[b]));
            if (planeTrafo != null && normal != null)
                edges.RemoveAll(e => Math.Abs(OtherNode(e, n).Position.Sub(n.Position).Normalize().Dot(normal)) > FoldThreshold);
            return edges;
        }

        /// <summary>
        /// Angles at +pi are folded to -pi, so a direction along negative x sorts first.
        /// </summary>
        private static double Atan2(double z, double x)
        {
            double a = Math.Atan2(z, x);
            return a >= Math.PI ? -Math.PI : a;
        }
    }
}
