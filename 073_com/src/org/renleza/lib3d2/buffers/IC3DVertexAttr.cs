namespace org.renleza.lib3d2.buffers
{
	/// <summary>
	/// Marks an object that holds per-vertex attribute arrays.
	/// </summary>
	public interface IC3DVertexAttr
	{
	}
}
