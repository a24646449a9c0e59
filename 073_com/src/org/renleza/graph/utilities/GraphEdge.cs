/*
 * A plain directed edge that holds its from-node and to-node and returns them unchanged.
 */
using System;

namespace org.renleza.graph.utilities
{

	internal class GraphEdge : java.lang.Object, IGMEdge
	{
		private IGMNode from;
		private IGMNode to;

		[IKVM.Attributes.LineNumberTable(new byte[] { 159, 140, 130, 105, 104, 104 })]public GraphEdge(IGMNode from, IGMNode to)
		{
			this.from = from;
			this.to = to;
		}

		[IKVM.Attributes.LineNumberTable(17)]public virtual IGMNode getFromGMNode()
		{
			return from;
		}

		[IKVM.Attributes.LineNumberTable(22)]public virtual IGMNode getToGMNode()
		{
			return to;
		}
	}

}
