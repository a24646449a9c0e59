namespace org.renleza.lib3d2
{
	/// <summary>
	/// An object whose vertices a tool can move: it hands out its positions and takes changed ones
	/// back through updateVertices, in the same x,y,z layout.
	/// </summary>
	public interface IC3DMutableObject : IC3DObject, IC3DVertexProvider, trans.IC3DBasisProvider
	{
		void updateVertices(float[] vertices, int offset);
	}
}
