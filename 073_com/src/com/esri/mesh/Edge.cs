/*
 * Describes an edge through one of its half-edges. The start vertex and first face come from that
 * half-edge and the end vertex and second face from its pair. Equality and hashing ignore
 * direction.
 */
namespace com.esri.mesh
{
	
	internal sealed class Edge : java.lang.Object
	{
		internal Vertex getStartVertex()
		{
			return halfedge.vertex;
		}
		internal Vertex getEndVertex()
		{
			return halfedge.pair.vertex;
		}
		internal Edge()
		{
			// Each edge takes the next value of a shared static counter, so keys are distinct and
			// rise in creation order.
			key = java.lang.Integer.valueOf(_currentKey++);
		}
		internal void  setHalfedge(HalfEdge halfedge)
		{
			this.halfedge = halfedge;
		}
		internal Face getFirstFace()
		{
			return halfedge.face;
		}
		internal Face getSecondFace()
		{
			return halfedge.pair.face;
		}
		public  override int hashCode()
		{
			// XOR is symmetric, so an edge and its reverse hash alike; an edge without a pair
			// hashes only by its start vertex.
			return (halfedge.pair != null)?getStartVertex().hashCode() ^ getEndVertex().hashCode():getStartVertex().hashCode();
		}
		public  override string toString()
		{
			return new java.lang.StringBuilder().append("<").append(getStartVertex()).append((halfedge.pair != null)?getEndVertex().toString():"").append(">").toString();
		}
		public  override bool equals(object obj)
		{
			if (!(obj is Edge))
				return false;
			
			Edge e = (Edge) obj;
			// Edges without a paired half-edge never compare equal, not even to themselves.
			if (halfedge.pair == null || e.halfedge.pair == null)
				return false;
			
			return !(
					        (MeshUtilities.eq(getStartVertex(), e.getStartVertex()) && MeshUtilities.eq(getEndVertex(), e.getEndVertex()) || MeshUtilities.eq(getStartVertex(), e.getEndVertex()) && MeshUtilities.eq(getEndVertex(), e.getStartVertex()))==false);
		}
		
		protected internal static int _currentKey = 0;
		protected internal readonly java.lang.Integer key;
		internal HalfEdge halfedge;
	}
}
