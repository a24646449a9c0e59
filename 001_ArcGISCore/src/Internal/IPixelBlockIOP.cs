/*
 * Declares a COM interface for a native pixel block handle. It reads the block's size, bytes per
 * pixel and plane count, each plane's pixel type and NoData state, and single values at x and y.
 * It also gets and sets whole-plane pixel data and NoData masks as object. Values and arrays cross
 * as VARIANTs, so the native side decides their managed types.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Members map to vtable slots in declaration order, so the order must not change.
	/// </summary>
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("BC9A8967-E01C-4BBC-A62C-99D1CE84A95A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPixelBlockIOP
	{
		int PixelBlock_GetWidth(IntPtr pixelBlockHandle);
		int PixelBlock_GetHeight(IntPtr pixelBlockHandle);
		int PixelBlock_GetBytesPerPixel(IntPtr pixelBlockHandle);
		int PixelBlock_GetPlaneCount(IntPtr pixelBlockHandle);
		RasterPixelType PixelBlock_GetPixelType(IntPtr pixelBlockHandle, int plane);
		bool PixelBlock_GetHasData(IntPtr pixelBlockHandle);
		bool PixelBlock_GetHasNoData(IntPtr pixelBlockHandle, int plane);
		/// <summary>
		/// plane selects the band, x and y select the cell, and the value comes back as object.
		/// </summary>
		Object PixelBlock_GetValue(IntPtr pixelBlockHandle, int plane, int x, int y);
		Object PixelBlock_GetNoDataMaskValue(IntPtr pixelBlockHandle, int plane, int x, int y);
		Object PixelBlock_GetPixelDataByRef(IntPtr pixelBlockHandle, int plane);
		Object PixelBlock_GetNoDataMaskByRef(IntPtr pixelBlockHandle, int plane);
		Object PixelBlock_GetPixelData(IntPtr pixelBlockHandle, int planea);
		/// <summary>
		/// pixelData is passed as object and marshaled as a VARIANT.
		/// </summary>
		void PixelBlock_SetPixelData(IntPtr pixelBlockHandle, int plane, object pixelData);
		object PixelBlock_GetNoDataMask(IntPtr pixelBlockHandle, int plane);
		void PixelBlock_SetNoDataMask(IntPtr pixelBlockHandle, int plane, object noDataMask);
		void PixelBlock_Clear(IntPtr pixelBlockHandle, int plane);
		/// <summary>
		/// Takes no plane, unlike the other mask members, and the value is passed as object.
		/// </summary>
		void PixelBlock_GenerateMask(IntPtr pixelBlockHandle, object value);
	}
}
