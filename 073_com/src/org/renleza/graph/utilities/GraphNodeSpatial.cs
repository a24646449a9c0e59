/*
 * A graph node that holds one position vector, which the constructor builds afresh from the given
 * vector and which setPosition later updates.
 */
namespace org.renleza.graph.utilities
{
	using Vector3Df = org.renleza.math.Vector3Df;

	internal class GraphNodeSpatial : AbstractGraphNode
	{
		private Vector3Df position;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 140, 66, 105, 109 })]public GraphNodeSpatial(Vector3Df pos)
		{
			// Builds its own vector from pos instead of keeping the caller's object.
			this.position = new Vector3Df(pos);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(12)]public GraphNodeSpatial()
		{
		}

		[IKVM.Attributes.LineNumberTable(15)]public virtual Vector3Df getPosition()
		{
			return position;
		}

		/// <summary>
		/// The first call on a node without a position keeps the caller's object itself, so later
		/// changes to that object move the node; later calls update the stored vector through set.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[] { 159, 138, 162, 105, 138, 110 })]public virtual void setPosition(Vector3Df position)
		{
			if (this.position == null)
			{
				this.position = position;
			}
			else
			{
				this.position.set(position);
			}
		}
	}
}
