extern alias comlib;

using System.Collections.Generic;
using System.Linq;
using com.esri.math;
using comlib::org.renleza.graph;

namespace com.esri.graph
{
    /// <summary>
    /// com's (073) graph model (nodes and edges in insertion order, edges registered with their end
    /// nodes) in the form this part's callers use.
    /// </summary>
    internal class GraphModel : comlib::org.renleza.graph.GraphModel
    {
        internal IEnumerable<GraphNode> Nodes => nodes().Cast<GraphNode>();

        internal IEnumerable<GraphEdge> Edges => edges().Cast<GraphEdge>();

        internal void AddNode(GraphNode node) => addNode(node);

        internal void AddEdges(params GraphEdge[] toAdd) => addEdges(toAdd);

        internal void RemoveEdges(params GraphEdge[] toRemove) => removeEdges(toRemove);

        internal void RemoveNodes(params GraphNode[] toRemove) => removeNodes(toRemove);
    }

    /// <summary>
    /// A node at a position, with its incoming and outgoing edges; com's graph algorithms walk it
    /// as a node of theirs.
    /// </summary>
    internal class GraphNode : AbstractGraphNode
    {
        internal GraphNode()
        {
        }

        internal GraphNode(Vector3Df position)
        {
            Position = position;
        }

        internal Vector3Df Position { get; set; }

        public override string ToString() => "GraphNode " + Position;
    }

    /// <summary>
    /// A directed edge from one node to another: com's (073) graph edge between two nodes of this
    /// part.
    /// </summary>
    internal class GraphEdge : comlib::org.renleza.graph.utilities.GraphEdge
    {
        internal GraphEdge(GraphNode from, GraphNode to) : base(from, to)
        {
        }

        internal GraphNode FromNode => (GraphNode)getFromGMNode();

        internal GraphNode ToNode => (GraphNode)getToGMNode();

        public override string ToString() => "GraphEdge " + FromNode + " -> " + ToNode;
    }
}
