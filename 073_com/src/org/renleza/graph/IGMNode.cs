namespace org.renleza.graph
{
	/// <summary>
	/// A node of a directed graph model with its incoming and outgoing edges.
	/// </summary>
	public interface IGMNode
	{
		IGMEdge[] getIn();

		IGMEdge[] getOut();

		void addIn(IGMEdge edge);

		void addOut(IGMEdge edge);
	}

	/// <summary>
	/// A directed edge of a graph model, from one node to another.
	/// </summary>
	public interface IGMEdge
	{
		IGMNode getFromGMNode();

		IGMNode getToGMNode();
	}
}
