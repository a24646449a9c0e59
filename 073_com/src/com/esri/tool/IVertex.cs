namespace com.esri.tool
{
	/// <summary>
	/// A vertex of a shape, as the tools see it.
	/// </summary>
	public interface IVertex : IComponent
	{
	}
}
