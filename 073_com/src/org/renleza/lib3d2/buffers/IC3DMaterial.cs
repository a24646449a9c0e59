namespace org.renleza.lib3d2.buffers
{
	/// <summary>
	/// A material of a shape: its texture path in the workspace (empty when untextured), also in a
	/// shortened form for display.
	/// </summary>
	public interface IC3DMaterial : IC3DDisposable
	{
		string getWSTexturePath();

		string getWSTexturePathShortened();
	}
}
