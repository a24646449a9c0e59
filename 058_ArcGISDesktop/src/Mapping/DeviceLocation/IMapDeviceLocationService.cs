namespace ArcGIS.Desktop.Mapping.DeviceLocation
{
	/// <summary>
	/// Interface for accessing the the map level device location options.
	/// The purpose of this interface is to share device location options across multiple places i.e.
	/// add-in extensions, add-ins, etc and have a common API to access the device location options.
	/// </summary>
    public interface IMapDeviceLocationService
	{
		/// <summary>
		/// Returns the device location options for the current map.
		/// These options are shared across multiple places i.e. add-in extensions, add-ins, etc.
		/// </summary>
		MapDeviceLocationOptions GetDeviceLocationOptions();

		/// <summary>
		/// Sets all the device location options on the current map.
		/// </summary>
		void SetDeviceLocationOptions(MapDeviceLocationOptions options);

		/// <summary>
		/// Zooms the map (keeping scale) to the device location. 
		/// </summary>
		/// <param name="zoom">if <c>true</c>, zoom to device location.</param>
		void ZoomOrPanToCurrentLocation(bool zoom);

		/// <summary>
		/// Set if device location should be enabled or disabled. If enabled, the MapDeviceLocationOptions are used.
		/// </summary>
		/// <param name="enable">if <c>true</c> enable the device location feature on the map.</param>
		void SetDeviceLocationEnabled(bool enable);

		/// <summary>
		/// Gets a value indicating whether device location is enabled on the map
		/// </summary>
		bool IsDeviceLocationEnabled { get; }
	}
}
