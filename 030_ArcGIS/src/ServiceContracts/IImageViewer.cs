/*
 * COM interface bound by its GUID and derived from IUnknown. Its one method opens an image given a
 * repository ID and path, at an extent given by minimum and maximum x and y.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("F93A8D95-4C6B-457B-9BA8-132B20B05754")]
	internal interface IImageViewer
	{
		void OpenImage(int repositoryId, string imagePath, double xMin, double yMin, double xMax, double yMax);
	}
}
