/*
 * Declares a shape that merges the lib3d2 roles of buffer object, intersectable, mutable object,
 * vertex provider, basis provider and geometry container. It adds indexed access to the faces,
 * edges, vertices, materials and normals of its buffer geometry. The geometry is replaced through
 * set overloads that take either geometry data or nested point, polygon and hole arrays,
 * optionally together with materials. It also exposes a native handle and a closed-polygon flag.
 */
namespace com.procedural.cemodel
{
	using global::org.renleza.lib3d2.buffers;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	[global::IKVM.Attributes.Implements(new string[]
	{
		"org.renleza.lib3d2.buffers.IC3DBufferObject",
		"org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer"
	})]
	public interface IShape : org.renleza.lib3d2.buffers.IC3DBufferObject, org.renleza.lib3d2.IC3DIntersectableObject, org.renleza.lib3d2.IC3DObject, org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer, org.renleza.lib3d2.IC3DMutableObject, org.renleza.lib3d2.IC3DVertexProvider, org.renleza.lib3d2.trans.IC3DBasisProvider, org.renleza.lib3d2.buffers.IC3DGeometryContainer
	{
		int getMaterialIndex(int i);
		
		// The wildcard in the Signature means that any type parameter of the geometry data is
		// accepted.
		[global::IKVM.Attributes.Signature("(Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;)V")]
		void set(global::org.renleza.lib3d2.buffers.C3DGeometryData cdgd);
		
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex getVertex(int i);
		
		int getEdgeCount();
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face getFace(int faceIndex);
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge getEdge(int edgeIndex);
		// This two-argument overload takes a face index and an edge index within that face, unlike
		// the single-index overload above.
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge getEdge(int faceIndex, int edgeIndex);
		
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Components getComponents();
		
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex getVertex(int i1, int i2);
		
		global::org.renleza.math.Vector3Df getVertexPosition(int i, global::org.renleza.math.Vector3Df vd);
		
		global::org.renleza.lib3d2.buffers.C3DBufferGeometry getGeometry();
		
		void setIsClosedPolygon(bool b);
		
		[global::IKVM.Attributes.Signature("(Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;[Lorg/renleza/lib3d2/buffers/IC3DMaterial;)V")]
		void set(global::org.renleza.lib3d2.buffers.C3DGeometryData cdgd, global::org.renleza.lib3d2.buffers.IC3DMaterial[] icdms);
		
		void set(float[][] pts, int[][] polys, int[][] holes, global::org.renleza.lib3d2.buffers.IC3DMaterial[] icdms);
		
		void setMaterialsNoRefresh(global::org.renleza.lib3d2.buffers.IC3DMaterial[] icdms);
		
		bool checkIndexRanges(bool b);
		
		bool getIsClosedPolygon();
		
		float[] getNormals();
		
		void createHoleArray();
		
		void disposeMaterials();
		
		global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer getGeometryContainer();
		
		bool getRayIntersectionComponent(float[] farr, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay imr, org.renleza.math.Vector3Df vd, org.renleza.math.Vector3Df vd2, org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir);
		
		void setName(string name);
		
		// Returns the native handle as a long, with no meaning given to the value at this level.
		long getNativeHandle();
	}
}
