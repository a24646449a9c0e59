using static System.Runtime.CompilerServices.RuntimeHelpers;

namespace ArcGIS.Desktop.Mapping.Events
{
	/// <summary>
	/// Denotes what has changed.
	/// </summary>
	public enum SnappingChangeType
	{
		/// <summary>
		/// Global snapping state in the map has changed:<br />
		/// - True -> False<br />
		/// or
		/// - False -> True
		/// </summary>
		MapIsEnabled,

		/// <summary>
		/// Snapping modes in the map have changed.
		/// </summary>
		MapSnapModes,

		/// <summary>
		/// Global snapping state in the layout has changed:<br />
		/// - True -> False<br />
		/// or
		/// - False -> True
		/// </summary>
		LayoutIsEnabled,

		/// <summary>
		/// Snapping modes in the layout have changed.
		/// </summary>
		LayoutSnapModes,

        /// <summary>
        /// The Snapping modes has been enabled/disabled from the snapping chip.
        /// </summary>
        MapSnapChipEnabled,
    }
}
