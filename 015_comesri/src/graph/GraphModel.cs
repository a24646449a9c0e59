extern alias comlib;

using System.Collections.Generic;
using com.esri.math;
using comlib::org.renleza.graph;

namespace com.esri.graph
{
    /// <summary>
    /// A directed graph: its nodes and edges in insertion order. Adding an edge adds its end
    /// nodes and registers it with them; removing a node removes its edges too.
    /// </summary>
    internal class GraphModel
    {
        private readonly LinkedSet<GraphNode> nodes = new LinkedSet<GraphNode>();
        private readonly LinkedSet<GraphEdge> edges = new LinkedSet<GraphEdge>();

        internal IEnumerable<GraphNode> Nodes => nodes;

        internal IEnumerable<GraphEdge> Edges => edges;

        internal void AddNode(GraphNode node)
        {
            nodes.Add(node);
        }

        internal void AddEdges(params GraphEdge[] toAdd)
        {
            foreach (GraphEdge e in toAdd)
            {
                if (!edges.Add(e))
                    continue;
                nodes.Add(e.FromNode);
                nodes.Add(e.ToNode);
                e.FromNode.outEdges.Add(e);
                e.ToNode.inEdges.Add(e);
            }
        }

        internal void RemoveEdges(params GraphEdge[] toRemove)
        {
            foreach (GraphEdge e in toRemove)
            {
                if (edges.Remove(e))
                {
                    e.FromNode.outEdges.Remove(e);
                    e.ToNode.inEdges.Remove(e);
                }
            }
        }

        internal void RemoveNodes(params GraphNode[] toRemove)
        {
            foreach (GraphNode n in toRemove)
            {
                RemoveEdges(n.inEdges.ToArray());
                RemoveEdges(n.outEdges.ToArray());
                nodes.Remove(n);
            }
        }

        /// <summary>
        /// A set that enumerates in insertion order.
        /// </summary>
        private sealed class LinkedSet<T> : IEnumerable<T>
        {
            private readonly Dictionary<T, LinkedListNode<T>> index = new Dictionary<T, LinkedListNode<T>>();
            private readonly LinkedList<T> order = new LinkedList<T>();

            internal bool Add(T item)
            {
                if (index.ContainsKey(item))
                    return false;
                index[item] = order.AddLast(item);
                return true;
            }

            internal bool Remove(T item)
            {
                if (!index.Remove(item, out LinkedListNode<T> n))
                    return false;
                order.Remove(n);
                return true;
            }

            public IEnumerator<T> GetEnumerator() => order.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>
    /// A node at a position, with its incoming and outgoing edges; com's graph algorithms walk it
    /// as a node of theirs.
    /// </summary>
    internal class GraphNode : IGMNode
    {
        internal readonly List<GraphEdge> inEdges = new List<GraphEdge>();
        internal readonly List<GraphEdge> outEdges = new List<GraphEdge>();

        internal GraphNode()
        {
        }

        internal GraphNode(Vector3Df position)
        {
            Position = position;
        }

        internal Vector3Df Position { get; set; }

        IGMEdge[] IGMNode.getIn() => inEdges.ToArray();

        IGMEdge[] IGMNode.getOut() => outEdges.ToArray();

        void IGMNode.addIn(IGMEdge edge) => inEdges.Add((GraphEdge)edge);

        void IGMNode.addOut(IGMEdge edge) => outEdges.Add((GraphEdge)edge);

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
