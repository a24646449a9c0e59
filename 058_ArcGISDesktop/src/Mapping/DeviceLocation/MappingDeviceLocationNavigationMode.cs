namespace ArcGIS.Desktop.Mapping.DeviceLocation
{
	/// <summary>
	/// Specifies how the map zooms automatically to a new device location. For example,
	/// as a user walks around the map the map may update either by keeping the device
	/// location centered or keeping it within the edge of the view.
	/// </summary>
    public enum MappingDeviceLocationNavigationMode
    {
		/// <summary>
		/// The map is zoomed to the device location only once - when the map view loads.
		/// The map does not change as the locator moves.
		/// </summary>
		None,

		/// <summary>
		/// The map is triggered to refresh the view so the moving location is always in center.
		/// </summary>
		KeepAtCenter,

		/// <summary>
		/// The map is triggered to refresh the view if the location gets to the edge of the view.
		/// </summary>
		KeepWithinView,
	}
}
