/*
 * Declares a COM interface that counts a raster band collection's bands and looks them up by int
 * index or by name, returning a band handle or an index.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("DFB9DDD4-F507-40F2-8FE7-2A13146E7106")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterBandCollectionIOP
	{
		int RasterBandCollection_GetBandCount(IntPtr rasterBandCollHandle);
		IntPtr RasterBandCollection_GetBand(IntPtr rasterBandCollHandle, int index);
		IntPtr RasterBandCollection_GetBandByName(IntPtr rasterBandCollHandle, string name);
		/// <summary>
		/// Maps a name to the same int index that RasterBandCollection_GetBand takes.
		/// </summary>
		int RasterBandCollection_GetBandIndex(IntPtr rasterBandCollHandle, string name);
	}
}
