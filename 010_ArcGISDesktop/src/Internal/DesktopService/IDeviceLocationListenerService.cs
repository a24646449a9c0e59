/*
 * Declares two internal COM interfaces. The first, a service, takes a url and
 * InitDeviceLocationArgs, reports its connection state and starts and stops logging. The second, a
 * callback, receives NMEA snapshots and connection states. Both use esriStreamingConnectionState,
 * so the state the service returns and the state the callback reports share one type.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [Guid("36604949-3734-4B79-A373-ECDD773D6C5A")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IDeviceLocationListenerService
    {
		[return: MarshalAs(UnmanagedType.VariantBool)]
        bool InitDeviceLocationProvider(string url, InitDeviceLocationArgs initArgs);

		string QueryDeviceLocationProviderUrl();

        esriStreamingConnectionState QueryLocationProviderConnectionState();

        string ValidateLoggingDestination(ref ItemInfoValue iiv);

        /// <summary>
        /// Returns a raw IntPtr, which the marshaler passes through without releasing anything.
        /// </summary>
        IntPtr QueryLoggingDestinationHandle(ref ItemInfoValue iiv);
        
		string StartLogging(ref ItemInfoValue iiv, double value, int unitWKID);

		void StopLogging();

		INativePropertySet QuerySerialPortDefaultConfigs(string[] comPorts);
	}
        
    [Guid("2F91D806-75B4-4451-A938-8F4B4D9E2823")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IDeviceLocationListenerServiceCallback
    {
        void OnDeviceLocationFieldChange(INMEASnapshotInterop snapshot);

        void OnDeviceLocationConnectionState(esriStreamingConnectionState state);
    }
}
