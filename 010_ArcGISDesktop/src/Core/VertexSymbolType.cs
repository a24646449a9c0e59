namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The predefined vertex symbol types
	/// </summary>
	public enum VertexSymbolType
	{
		/// <summary>
		/// The regular vertex unselected symbol
		/// </summary>
		RegularUnselected,

		/// <summary>
		/// The regular vertex selected symbol
		/// </summary>
		RegularSelected,

		/// <summary>
		/// The current vertex unselected symbol
		/// </summary>
		CurrentUnselected,

		/// <summary>
		/// The current vertex selected symbol
		/// </summary>
		CurrentSelected,

		/// <summary>
		/// The control point vertex unselected symbol
		/// </summary>
		ControlpointUnselected,

		/// <summary>
		/// The control point vertex selected symbol
		/// </summary>
		ControlpointSelected
	}
}
