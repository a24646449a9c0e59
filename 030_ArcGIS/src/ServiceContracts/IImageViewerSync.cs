/*
 * COM callback interface identified by its GUID and based on IUnknown. Its single notification
 * method, OnSelectionComplete, takes no arguments and returns nothing.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NationalImagery.ImageUX;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("a006240f-2fe2-404e-af9b-83683304dcc2")]
	internal interface IImageViewerSync
	{
		void OnSelectionComplete();
	}
}
