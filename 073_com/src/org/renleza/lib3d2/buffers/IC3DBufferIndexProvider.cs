namespace org.renleza.lib3d2.buffers
{
	/// <summary>An object drawn from a range of a shared buffer; picking prefers the lowest start.</summary>
	public interface IC3DBufferIndexProvider
	{
		int beginIdx();
	}
}
