/*
 * Declares a COM interface that reads a raster band's name, and its attribute table and colormap
 * as native handles, each paired with a bool member.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("C7D457FA-4A07-4505-8F26-BEDC3378C64C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterBandIOP
	{
		string RasterBand_GetName(IntPtr rasterBandHandle);
		bool RasterBand_HasTable(IntPtr rasterBandHandle);
		IntPtr RasterBand_GetAttributeTable(IntPtr rasterBandHandle);
		bool RasterBand_HasColormap(IntPtr rasterBandHandle);
		IntPtr RasterBand_GetColormap(IntPtr rasterBandHandle);
	}
}
