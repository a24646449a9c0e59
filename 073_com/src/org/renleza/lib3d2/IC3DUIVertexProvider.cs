namespace org.renleza.lib3d2
{
	/// <summary>
	/// Marks a vertex provider whose vertices the user interface may show as handles.
	/// </summary>
	public interface IC3DUIVertexProvider : IC3DVertexProvider
	{
	}
}
