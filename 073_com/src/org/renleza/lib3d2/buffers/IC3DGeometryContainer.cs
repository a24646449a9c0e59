namespace org.renleza.lib3d2.buffers
{
	/// <summary>
	/// Polygon geometry as arrays: getVertexAttr holds the attribute arrays (positions x,y,z first,
	/// then texture coordinates), getIndices the per-attribute vertex indices, and getFaces the
	/// per-face vertex counts (row 0), with one material per face.
	/// </summary>
	public interface IC3DGeometryContainer
	{
		string getName();

		float[][] getVertexAttr();

		int[][] getIndices();

		int[][] getFaces();

		IC3DMaterial[] getMaterials();

		bool hasHoles();

		bool hasTextures();
	}
}
