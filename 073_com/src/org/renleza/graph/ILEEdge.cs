/*
 * Declares an edge that reports the nodes at its two ends.
 */
using System.Runtime.CompilerServices;

namespace org.renleza.graph
{
	internal interface ILEEdge
	{
		ILENode getToGMNode();

        ILENode getFromGMNode();
	}
}
