namespace org.renleza.lib3d2
{
	/// <summary>
	/// Holds resources of the renderer that dispose frees.
	/// </summary>
	public interface IC3DDisposable
	{
		void dispose();
	}
}
