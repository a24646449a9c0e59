/*
 * Declares a graph node that takes incoming and outgoing edges and returns each kind as an array.
 */
using System.Runtime.CompilerServices;

namespace org.renleza.graph
{
	internal interface ILENode
	{
        void addOut(ILEEdge ilee);

        void addIn(ILEEdge ilee);

        ILEEdge[] getIn();

        ILEEdge[] getOut();
	}
}
