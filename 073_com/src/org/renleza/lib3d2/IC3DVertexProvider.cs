namespace org.renleza.lib3d2
{
	/// <summary>
	/// Holds vertex positions as x,y,z triples; copyVertices writes all of them into vertices from
	/// offset on.
	/// </summary>
	public interface IC3DVertexProvider
	{
		int getVertexCount();

		void copyVertices(float[] vertices, int offset);
	}
}
