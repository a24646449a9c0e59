/*
 * Holds a directed graph as two insertion-ordered sets of nodes and edges, while each node keeps
 * its own lists of incoming and outgoing edges. addEdges fills both sides: it records the edge,
 * adds its end nodes and registers the edge with them. removeEdges and removeNodes undo this,
 * taking a node's edges out before the node itself. Only nodes of type AbstractGraphNode have
 * their edge lists shrunk on removal, since the removal methods belong to that class.
 */
namespace org.renleza.graph
{
	/// <summary>
	/// A directed graph: its nodes and edges in insertion order. Adding an edge registers it with
	/// its end nodes; removing a node removes its edges too.
	/// </summary>
	public class GraphModel : global::java.lang.Object
	{
		private readonly global::java.util.LinkedHashSet nodeSet = new global::java.util.LinkedHashSet();

		private readonly global::java.util.LinkedHashSet edgeSet = new global::java.util.LinkedHashSet();

		public virtual global::java.util.Set nodes()
		{
			// Returns the live set, so nodes or edges added through it skip the registration that
			// addEdges performs.
			return this.nodeSet;
		}

		public virtual global::java.util.Set edges()
		{
			return this.edgeSet;
		}

		public virtual void addNode(IGMNode node)
		{
			this.nodeSet.add(node);
		}

		public virtual void addEdges(IGMEdge[] edges)
		{
			foreach (IGMEdge e in edges)
			{
				// An edge already in the set is skipped, so its end nodes never list it twice.
				if (!this.edgeSet.add(e))
				{
					continue;
				}
				this.nodeSet.add(e.getFromGMNode());
				this.nodeSet.add(e.getToGMNode());
				e.getFromGMNode().addOut(e);
				e.getToGMNode().addIn(e);
			}
		}

		public virtual void removeEdges(IGMEdge[] edges)
		{
			foreach (IGMEdge e in edges)
			{
				// Adjacency is undone only for an edge the graph actually held.
				if (this.edgeSet.remove(e))
				{
					(e.getFromGMNode() as AbstractGraphNode)?.removeOut(e);
					(e.getToGMNode() as AbstractGraphNode)?.removeIn(e);
				}
			}
		}

		public virtual void removeNodes(IGMNode[] nodes)
		{
			foreach (IGMNode n in nodes)
			{
				// AbstractGraphNode hands out copies of its lists, so removeEdges can shrink them
				// while this walks them.
				this.removeEdges(n.getIn());
				this.removeEdges(n.getOut());
				this.nodeSet.remove(n);
			}
		}
	}

	/// <summary>
	/// Node that keeps its incoming and outgoing edges in lists.
	/// </summary>
	public abstract class AbstractGraphNode : global::java.lang.Object, IGMNode
	{
		private readonly global::System.Collections.Generic.List<IGMEdge> inEdges = new global::System.Collections.Generic.List<IGMEdge>();

		private readonly global::System.Collections.Generic.List<IGMEdge> outEdges = new global::System.Collections.Generic.List<IGMEdge>();

		public virtual IGMEdge[] getIn()
		{
			return this.inEdges.ToArray();
		}

		public virtual IGMEdge[] getOut()
		{
			return this.outEdges.ToArray();
		}

		public virtual void addIn(IGMEdge edge)
		{
			this.inEdges.Add(edge);
		}

		public virtual void addOut(IGMEdge edge)
		{
			this.outEdges.Add(edge);
		}

		internal void removeIn(IGMEdge edge)
		{
			this.inEdges.Remove(edge);
		}

		internal void removeOut(IGMEdge edge)
		{
			this.outEdges.Remove(edge);
		}
	}
}
