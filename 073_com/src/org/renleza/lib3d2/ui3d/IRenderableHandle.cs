namespace org.renleza.lib3d2.ui3d
{
	/// <summary>
	/// A handle that draws itself; dispose frees what it drew.
	/// </summary>
	public interface IRenderableHandle : IC3DDisposable
	{
		void render();
	}
}
