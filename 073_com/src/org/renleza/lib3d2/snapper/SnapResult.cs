/*
 * Carries the outcome of a snap: the position reached, the object hit and a Vertex, Edge or Face
 * tag. The setSnapVertex, setSnapEdge and setSnapFace setters, or the two-argument constructor,
 * set object and tag together. getSnapVertex, getSnapEdge and getSnapFace test the tag. The
 * get...Component methods and getSnappedContainer test the runtime type of the object instead, so
 * the two families can answer differently for the same result.
 */
#pragma warning disable 1591

namespace org.renleza.lib3d2.snapper{
using java.lang;
using org.renleza.lib3d2;
using org.renleza.math;
using Edge = org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge;
using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;
using Vertex = org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex;
using Component = org.renleza.lib3d2.buffers.C3DBufferGeometry.Component;
using IC3DSuperGeometryContainer = org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer;

using ikvm.@internal;

public sealed class SnapResult : Object{
	private Vector3Df snapPosition;

	private IC3DIntersectableObject snapObject;

	private SnapType snapType;

	public sealed class SnapType : Enum{
		static SnapType(){
			Vertex = new SnapResult.SnapType("Vertex", 0);
			Edge = new SnapResult.SnapType("Edge", 1);
			Face = new SnapResult.SnapType("Face", 2);
			allTypes = (new SnapResult.SnapType[] { Vertex, Edge, Face });
		}

		private SnapType(string str, int i) : base(str, i){
			global::System.GC.KeepAlive(this);
		}

		public static SnapType[] values(){
			return (SnapType[])allTypes.Clone();
		}

		public static SnapType valueOf(string name){
			return (SnapType)Enum.valueOf(ClassLiteral<SnapType>.Value, name);
		}

		public static SnapType Vertex;
		public static SnapType Edge;
		public static SnapType Face;
		private static SnapType[] allTypes;
	}

	
	
	
	
	/// <summary>
	/// Position starts null and is set separately through setSnapPosition.
	/// </summary>
	public SnapResult(IC3DIntersectableObject obj, SnapType t){
		snapPosition = null;
		snapObject = obj;
		snapType = t;
	}

	
	
	/// <summary>
	/// The first non-null call stores a copy of p. Later calls overwrite that same vector in place,
	/// so a vector obtained earlier from getSnapPosition changes along with it. A null argument
	/// drops the vector, and the next non-null call allocates a new one.
	/// </summary>
	public void setSnapPosition(Vector3Df p){
		if ((object)p == null){
			snapPosition = null;
		} else{if ((object)snapPosition == null){
			snapPosition = new Vector3Df(p);
		} else{
			snapPosition.set(p);
		}}
	}

	/// <summary>
	/// Returns the internal vector itself, not a copy.
	/// </summary>
	public Vector3Df getSnapPosition(){
		return snapPosition;
	}

	public Edge getSnapEdgeComponent(){
		// Chosen by the object's runtime type, not by snapType.
		return !((object)snapObject is Edge) ? null : (Edge)snapObject;
	}

	public Vertex getSnapVertexComponent(){
		return !((object)snapObject is Vertex) ? null : (Vertex)snapObject;
	}

	/// <summary>
	/// Null unless the snapped object is a geometry Component; only then is its container fetched.
	/// </summary>
	public IC3DSuperGeometryContainer getSnappedContainer(){
		IC3DIntersectableObject snapped = getSnapObject();
		if ((object)snapped is Component){
			return ((Component)snapped).getContainer();
		}

		return null;
	}

	public Face getSnapFaceComponent(){
		return !((object)snapObject is Face) ? null : (Face)snapObject;
	}

	
	public IC3DIntersectableObject getSnapFace(){
		// Compared by reference against the single Face constant; an unset tag (null) also gives
		// null.
		return (object)snapType != (object)SnapType.Face ? null : snapObject;
	}

	
	public IC3DIntersectableObject getSnapVertex(){
		return (object)snapType != (object)SnapType.Vertex ? null : snapObject;
	}

	
	public IC3DIntersectableObject getSnapEdge(){
		return (object)snapType != (object)SnapType.Edge ? null : snapObject;
	}

	public IC3DIntersectableObject getSnapObject(){
		return snapObject;
	}

	
	
	/// <summary>
	/// Everything null, so every getter returns null until a setter is called.
	/// </summary>
	public SnapResult(){
		snapPosition = null;
		snapObject = null;
		snapType = null;
	}

	
	/// <summary>
	/// Replaces any earlier object and tag.
	/// </summary>
	public void setSnapVertex(IC3DIntersectableObject v){
		snapObject = v;
		snapType = SnapResult.SnapType.Vertex;
	}

	
	public void setSnapEdge(IC3DIntersectableObject e){
		snapObject = e;
		snapType = SnapResult.SnapType.Edge;
	}

	
	public void setSnapFace(IC3DIntersectableObject f){
		snapObject = f;
		snapType = SnapResult.SnapType.Face;
	}
}

}
