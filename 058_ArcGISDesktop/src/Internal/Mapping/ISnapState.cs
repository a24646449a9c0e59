/*
 * Declares a COM interface that describes a snap result: the snap type, map and screen points, the
 * snapped layer ID, path and feature ID, and an array of further snap states.
 */
using System;

using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("1D46D023-9B66-4B25-BB28-CFFFDC756B20")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface ISnapState
	{
		ArcGIS.Desktop.Mapping.SnapType get_Type();

		WKSPointZ get_PointInMap();

		WKSPoint get_PointInScreen();

		int get_SnappedLayerID();

		string get_SnappedLayerPath();

		long get_SnappedFeatureID();

		ISnapState[] get_Snapshot();
	}
}
