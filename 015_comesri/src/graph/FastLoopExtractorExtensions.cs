extern alias comlib;

global using FastLoopExtractor = comlib::org.renleza.graph.utilities.FastLoopExtractor;

using System.Collections.Generic;
using com.esri.math;
using ComVector = comlib::org.renleza.math.Vector3Df;

namespace com.esri.graph
{
    /// <summary>
    /// com's (073) loop extraction in the call form this part's callers use. It finds the closed
    /// loops (faces) of a planar graph walking the graph's own nodes and edges: from a start edge
    /// node to node, at each node turning onto the next edge in angular order around it, until it
    /// is back on the start edge.
    /// </summary>
    internal static class FastLoopExtractorExtensions
    {
      extension(FastLoopExtractor)
      {
        /// <summary>
        /// The loops started from the edges of filter (all edges when null), each as its nodes in
        /// walking order. startRight picks the end a walk starts from, and so the turning side.
        /// planeTrafo maps positions into the plane's frame (normal as Y); loops with an area of
        /// minArea or less are dropped unless minArea is negative.
        /// </summary>
        internal static List<List<GraphNode>> Extract(IEnumerable<GraphEdge> edges, ICollection<GraphEdge> filter,
            float minArea, bool startRight, Matrix4x4f planeTrafo, Vector3Df normal)
        {
            var all = new java.util.ArrayList();
            foreach (GraphEdge e in edges)
                all.add(e);
            java.util.ArrayList starts = filter == null ? null : new java.util.ArrayList();
            foreach (GraphEdge e in filter ?? [])
                starts.add(e);
            java.util.ArrayList loops = FastLoopExtractor.extract(all, starts, minArea, startRight, new Positions(), planeTrafo,
                normal == null ? null : new ComVector(normal.c));
            var result = new List<List<GraphNode>>();
            for (int i = 0; i < loops.size(); i++)
            {
                var loop = (java.util.ArrayList)loops.get(i);
                var nodes = new List<GraphNode>();
                for (int k = 0; k < loop.size(); k++)
                    nodes.Add((GraphNode)loop.get(k));
                result.Add(nodes);
            }
            return result;
        }
      }

        /// <summary>
        /// The positions of the nodes, as com's vectors.
        /// </summary>
        private sealed class Positions : FastLoopExtractor.INodePositionDelegate
        {
            public ComVector getPosition(comlib::org.renleza.graph.IGMNode node) => new ComVector(((GraphNode)node).Position.c);

            public void setPosition(comlib::org.renleza.graph.IGMNode node, ComVector position) => ((GraphNode)node).Position = new Vector3Df(position.c);
        }
    }
}
