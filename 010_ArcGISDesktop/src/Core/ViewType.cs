using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The available pane view modes
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// The list view type
		/// </summary>
		List,

		/// <summary>
		/// The tiles view type
		/// </summary>
		Tiles
	}
}
