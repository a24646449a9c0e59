using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// This interface is implemented by objects that need to receive device location change notifications.
	/// </summary>
	public interface IDeviceLocationServiceListener
	{
		/// <summary>
		/// Receives each new NMEA snapshot.
		/// </summary>
		void OnDeviceLocationFieldChange(NMEASnapshot snapshot);
		/// <summary>
		/// Called when the streaming connection state changes.
		/// </summary>
		void OnDeviceLocationConnectionStateChange(esriStreamingConnectionState state);
	}
}
