using com.esri.filegdb;

namespace com.esri.tool
{
	/// <summary>
	/// A shape as the host sees it: its mesh as flat arrays (vertices, per-face vertex counts,
	/// indices, holes), its multipatch materials and selection, and its conversion to a multipatch
	/// shape buffer.
	/// </summary>
	public abstract class Shape : java.lang.Object, IGeometryAcceess
	{
		public abstract string getName();

		public abstract int getFaceCount();

		public abstract int getEdgeCount();

		public abstract int[] getEdges(int faceIndex);

		public abstract float[] getVertices();

		public abstract int[] getVertexCounts();

		public abstract int[] getVertexIndices();

		public abstract int[] getHoles();

		public abstract bool hasHoles();

		public abstract bool isClosedPolygon();

		public abstract float[][] getTriangles(bool normals, bool uvs);

		public abstract MultipatchMaterial[] getMultipatchMaterials();

		public abstract int getMultipatchMaterialIndex(MultipatchMaterial mm, bool add);

		public abstract int[] getFaceToMaterialIdx();

		public abstract long[] getFaceToMaterialId();

		public abstract string[] getMaterialNames();

		public abstract bool hasTextures();

		/// <summary>True when the shape carries at least one multipatch material.</summary>
		public virtual bool hasMultipatchMaterials()
		{
			MultipatchMaterial[] materials = getMultipatchMaterials();
			return materials != null && materials.Length > 0;
		}

		public abstract int[] getSelectedVertexIndices();

		public abstract int[] getSelectedEdgeIndices();

		public abstract int[] getSelectedFaceIndices();

		public abstract ShapeBufferWrapper getInitialShapeBuffer();

		public abstract ShapeBufferWrapper fillMultipatchShapeBuffer(ShapeBufferWrapper buffer);

		public abstract ShapeBufferWrapper fillMultipatchShapeBuffer(ShapeBufferWrapper buffer, bool cropTextures);
	}
}
