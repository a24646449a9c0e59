/*
 * Declares a COM interface of get and set pairs for a native raster properties handle: pixel type,
 * height, width, extent, spatial reference and NoData value. It also offers a read-only integer
 * flag and mean cell size. Extent and spatial reference pass as native handles, and NoData passes
 * as object.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("FA61E45E-1F86-4071-AB9F-D7EC7D2C6169")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterPropsIOP
	{
		/// <summary>
		/// RasterPixelType marshals as its underlying integer, so its numbers must match the native
		/// ones.
		/// </summary>
		RasterPixelType RasterProps_GetPixelType(IntPtr rasterPropsHandle);
		void RasterProps_SetPixelType(IntPtr rasterPropsHandle, RasterPixelType type);
		int RasterProps_GetHeight(IntPtr rasterPropsHandle);
		void RasterProps_SetHeight(IntPtr rasterPropsHandle, int height);
		int RasterProps_GetWidth(IntPtr rasterPropsHandle);
		void RasterProps_SetWidth(IntPtr rasterPropsHandle, int width);
		IntPtr RasterProps_GetExtent(IntPtr rasterPropsHandle);
		/// <summary>
		/// Takes an envelope handle, the same kind of handle the getter above returns.
		/// </summary>
		void RasterProps_SetExtent(IntPtr rasterPropsHandle, IntPtr envelopeHandle);
		IntPtr RasterProps_GetSpatialReference(IntPtr rasterPropsHandle);
		void RasterProps_SetSpatialReference(IntPtr rasterPropsHandle, IntPtr spatialRefHandle);
		object RasterProps_GetNoDataValue(IntPtr rasterPropsHandle);
		/// <summary>
		/// value is passed as object and marshaled as a VARIANT.
		/// </summary>
		void RasterProps_SetNoDataValue(IntPtr rasterPropsHandle, object value);
		bool RasterProps_IsInteger(IntPtr rasterPropsHandle);
		/// <summary>
		/// Cell size has no setter here and comes back through two double outs.
		/// </summary>
		void RasterProps_GetMeanCellSize(IntPtr rasterPropsHandle, out double x, out double y);
	}
}
