namespace com.esri.tool
{
	/// <summary>
	/// Marks a tool during which the hover highlight of the previous tool stays.
	/// </summary>
	public interface IPreserveHover
	{
	}
}
