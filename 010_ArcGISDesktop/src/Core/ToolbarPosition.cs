namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// ToolbarPosition
	/// </summary>
	public enum ToolbarPosition
	{
		/// <summary>
		/// Left
		/// </summary>
		Left,
		/// <summary>
		/// Bottom
		/// </summary>
		Bottom,
		/// <summary>
		/// Right
		/// </summary>
		Right
	}
}
