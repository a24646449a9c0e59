/*
 * Represents a polygon as a cycle of half-edges linked by nextInFace, starting from halfedge. sort
 * rotates that start to the half-edge whose vertex compares smallest, so walks start at a fixed
 * vertex. The _sorted flag avoids repeating that work; setHalfedge and HalfEdge.setFace reset it.
 * Vertex and edge lists, the polygon copy and the face order all walk the same cycle.
 */
namespace com.esri.mesh
{
	
	internal sealed class Face : java.lang.Object
	{
		internal Vector[] toPolygon()
		{
			int count = getFaceOrder();
			// A face with no half-edge has order 0 and yields null rather than an empty array.
			if (count == 0)
				return null;
			
			Vector[] polygon = new Vector[count];
			
			if (_sorted == false)
				sort();
			
			int i = 0;
			HalfEdge dHE = halfedge;
			do 
			{
				// Each corner is a new Vertex built from the stored one, so changing the array
				// leaves the mesh as it is.
				polygon[i] = new Vertex(dHE.vertex);
				dHE = dHE.nextInFace;
				i++;
			}
			while (dHE != halfedge);
			
			return polygon;
		}
		private void  sort()
		{
			// With no half-edge, _sorted stays false and later calls try again.
			if (halfedge != null)
			{
				HalfEdge he = halfedge;
				HalfEdge startHE = he;
				do 
				{
					he = he.nextInFace;
					// Only a strictly smaller vertex replaces the start, so among equal vertices
					// the first one met after halfedge wins.
					if (he.vertex.compareTo(startHE.vertex) < 0)
					{
						startHE = he;
					}
				}
				while (he != halfedge);
				
				halfedge = startHE;
				_sorted = true;
			}
		}
		internal int getFaceOrder()
		{
			int result = 0;
			if (halfedge == null)
				return 0;
			
			HalfEdge dHE = halfedge;
			do 
			{
				// The loop counts half-edges until it returns to the start; a triangle gives 3.
				result++;
				dHE = dHE.nextInFace;
			}
			while (dHE != halfedge);
			
			return result;
		}
		internal Face(int label, int materialIdx)
		{
			key = java.lang.Integer.valueOf(_currentKey++);
			this.label = label;
			this.materialIdx = materialIdx;
		}
		internal java.util.List getFaceVertices()
		{
			if (_sorted == false)
				sort();
			
			java.util.ArrayList ret = new java.util.ArrayList();
			if (halfedge == null)
				return ret;
			
			HalfEdge dHE = halfedge;
			do 
			{
				// The contains check drops repeats, so a vertex visited twice in the cycle appears
				// once.
				if (ret.contains(dHE.vertex) == false)
					ret.add(dHE.vertex);
				dHE = dHE.nextInFace;
			}
			while (dHE != halfedge);
			
			return ret;
		}
		internal java.util.List getFaceEdges()
		{
			if (_sorted == false)
				sort();
			
			java.util.ArrayList ret = new java.util.ArrayList();
			if (halfedge == null)
				return ret;
			
			HalfEdge dHE = halfedge;
			do 
			{
				if (ret.contains(dHE.edge) == false)
					ret.add(dHE.edge);
				dHE = dHE.nextInFace;
			}
			while (dHE != halfedge);
			
			return ret;
		}
		internal void  setHalfedge(HalfEdge halfedge)
		{
			this.halfedge = halfedge;
			_sorted = false;
		}
		internal HalfEdge halfedge;
		internal bool _sorted = false;
		
		
		private static int _currentKey = 0;
		internal readonly java.lang.Integer key;
		internal readonly int label;
		internal readonly int materialIdx;
	}
}
