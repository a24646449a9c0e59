/*
 * Declares the COM interface for device location display in map viewers: enabling it per map,
 * moving the view to the current location, toggling its visibility and accuracy buffer, and
 * updating the navigation mode.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Mapping.DeviceLocation;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("3C1B6BB3-5095-4108-A2AD-4E6A5D374A2B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IMappingDeviceLocationService
	{
		void SetDeviceLocationEnabled(int repositoryID, string mapPath, bool enable);
		void ZoomOrPanToCurrentLocation(int viewerID, bool zoom);
		/// <summary>
		/// The result is read as a 16-bit VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool ToggleAccuracyBufferVisibility(int viewerID);
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool ToggleDeviceLocationVisibility(int viewerID);
		void UpdateDeviceLocation(int viewerID, MappingDeviceLocationNavigationMode mode, bool bTrackUpOrientation);
		void ResetDeviceLocationLayers(long repositoryID);
	}
}
