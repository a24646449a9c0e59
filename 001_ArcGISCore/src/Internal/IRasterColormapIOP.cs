/*
 * Declares a COM interface that reads a raster colormap's colors and values from a native handle,
 * each as one object marshaled from a VARIANT.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A7FCF0D2-7F72-49E0-8BFB-76097E379735")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterColormapIOP
	{
		object RasterColormap_GetColors(IntPtr rasterColormapHandle);
		object RasterColormap_GetValues(IntPtr rasterColormapHandle);
	}
}
