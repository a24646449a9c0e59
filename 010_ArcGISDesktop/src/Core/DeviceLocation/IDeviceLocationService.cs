namespace ArcGIS.Desktop.Core.DeviceLocation
{
    /// <summary>
    /// Service instance used to communicate with a device capable of providing it's current location
    /// </summary>
	public interface IDeviceLocationService
	{
		/// <summary>
		/// Open communications with the provide device
		/// </summary>
		void Open(DeviceLocationSource source, DeviceLocationProperties props = null);

		/// <summary>
		/// Close communications with the device
		/// </summary>
		void Close();

        /// <summary>
        /// Changes the source after Open, which takes the source and optional properties together.
        /// </summary>
        void UpdateSource(DeviceLocationSource source);

        /// <summary>
        /// Open's props defaults to null, so properties can be set later through this.
        /// </summary>
        void UpdateProperties(DeviceLocationProperties props);

		/// <summary>
		/// Query whether the service can connect with the location device.
		/// </summary>
		/// <returns></returns>
		bool IsDeviceConnected();

		DeviceLocationProperties GetProperties();
		DeviceLocationSource GetSource();

		Snapshot GetCurrentSnapshot();
	}
}
