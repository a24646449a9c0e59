using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Define spatial and temporal constraints for selecting LAS points.
	/// </summary>
	public class LasPointSelectionFilter
	{
		/// <inheritdoc/>
		public LasPointSelectionFilter()
		{
		}

		/// <summary>
		/// Defines the visibility of points.
		/// Set this to <c>true</c> to select only visible points.
		/// <c>False</c> to select only not visible points.
		/// Set to <c>null</c> in order to select visible and non visible points.
		/// </summary>
		public bool? VisiblePoints { get; set; }

		/// <summary>
		/// The geometry to apply the selection in.
		/// </summary>
		public Geometry FilterGeometry { get; set; }

		/// <summary>
		/// Null or empty list: select all classes.
		/// </summary>
		public List<int> ClassCodes { get; set; }

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal virtual bool IsValid()
		{
			// Only the geometry is checked: a null or IsEmpty geometry rejects the filter.
			// VisiblePoints and ClassCodes may be null, which leaves that constraint off.
			return (FilterGeometry != null && !FilterGeometry.IsEmpty);
		}

		/// <summary>
		/// Check if any of the filter properties has a update.
		/// </summary>
		internal bool HasSelectionPropertyUpdates => VisiblePoints.HasValue || ClassCodes != null;
	}
}
