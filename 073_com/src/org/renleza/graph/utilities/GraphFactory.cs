/*
 * Creates the graph's default node and edge types: nodes start with no position, and edges run
 * from n1 to n2 in argument order.
 */
using System;

namespace org.renleza.graph.utilities
{
	internal class GraphFactory : java.lang.Object
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(6)]public GraphFactory()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(9)]public virtual IGMNode createNode()
		{
			// The parameterless constructor leaves the position null until setPosition is called.
			return new GraphNodeSpatial();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(13)]public virtual IGMEdge createEdge(IGMNode n1, IGMNode n2)
		{
			return new GraphEdge(n1, n2);
		}
	}
}
