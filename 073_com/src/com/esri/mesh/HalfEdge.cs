/*
 * Holds one directed side of an edge: its start vertex, its twin (pair), neighbors in the face
 * cycle, and its edge and face. Linking setters keep both ends in step: setNext also sets the back
 * link and setPair pairs both half-edges.
 */
namespace com.esri.mesh
{
	
	internal sealed class HalfEdge : java.lang.Object
	{
		private void  setPrev(HalfEdge he)
		{
			prevInFace = he;
		}
		private void  clearPairInt()
		{
			pair = null;
		}
		internal HalfEdge()
		{
			// Keys come from a shared static counter taken before the increment, so the first
			// half-edge gets key 0; label starts at −1.
			key = java.lang.Integer.valueOf(HalfEdge._currentKey);
			HalfEdge._currentKey++;
			label = - 1;
		}
		internal HalfEdge getNextInVertex()
		{
			if (pair == null)
				return null;
			
			// The pair runs the other way, so its successor in its own face leaves this
			// half-edge's start vertex; on a boundary with no pair this returns null.
			return pair.nextInFace;
		}
		internal void  setNext(HalfEdge he)
		{
			nextInFace = he;
			he.setPrev(this);
		}
		internal void  setPair(HalfEdge he)
		{
			pair = he;
			he.pair = this;
		}
		internal void  setEdge(Edge edge)
		{
			this.edge = edge;
		}
		internal void  setFace(Face face)
		{
			// Both the old and the new face lose their sorted state, since their cycles may now
			// start elsewhere.
			if (this.face != null)
				this.face._sorted = false;
			this.face = face;
			this.face._sorted = false;
		}
		internal void  setVertex(Vertex vertex)
		{
			this.vertex = vertex;
		}
		internal Vertex getEndVertex()
		{
			// Without a pair, the end vertex is found as the start of the next half-edge in the
			// face.
			if (pair != null)
				return pair.vertex;
			else
				return nextInFace.vertex;
		}
		internal void  clearPair()
		{
			// Clearing goes both ways so the former twin no longer points back here.
			if (pair != null)
				pair.clearPairInt();
			pair = null;
		}
		internal void  clearEdge()
		{
			edge = null;
		}
		
		protected internal readonly java.lang.Integer key;
		protected internal int label;
		internal Vertex vertex;
		internal HalfEdge pair;
		internal HalfEdge nextInFace;
		internal HalfEdge prevInFace;
		internal Edge edge;
		internal Face face;
		protected internal static int _currentKey = 0;
	}
}
