namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// ToolbarSize
	/// </summary>
	public enum ToolbarSize
	{
		/// <summary>
		/// Small
		/// </summary>
		Small,
		/// <summary>
		/// Medium
		/// </summary>
		Medium,
		/// <summary>
		/// Large
		/// </summary>
		Large
	}
}
