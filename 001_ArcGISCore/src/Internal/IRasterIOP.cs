/*
 * Declares a COM interface for a native raster handle. It covers resampling settings, pixel blocks
 * and cursors, the attribute table and colormap, single pixel values, and conversion between map
 * and pixel positions. It also writes and erases blocks, refreshes, and saves as a raster dataset.
 * Members map to vtable slots in declaration order, and enum arguments marshal as their underlying
 * integers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("B9AF5DC7-10C6-4A08-94B8-42ADE6BBA4FF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterIOP
	{
		RasterResamplingType Raster_GetResampleMethod(IntPtr rasterHandle);
		void Raster_SetResampleMethod(IntPtr rasterHandle, RasterResamplingType method);
		RasterResamplingHint Raster_GetResamplingHint(IntPtr rasterHandle);
		void Raster_SetResamplingHint(IntPtr rasterHandle, RasterResamplingHint hint);
		/// <summary>
		/// Read, Write and Erase below each take a pixel block handle together with a top-left
		/// column and row.
		/// </summary>
		IntPtr Raster_CreatePixelBlock(IntPtr rasterHandle, int width, int height);
		void Raster_Read(IntPtr rasterHandle, int tlcX, int tlcY, IntPtr pixelBlockHandle);
		IntPtr Raster_CreateCursor(IntPtr rasterHandle, int blockWidth, int blockHeight);
		IntPtr Raster_GetAttributeTable(IntPtr rasterHandle);
		IntPtr Raster_GetColormap(IntPtr rasterHandle);
		/// <summary>
		/// band, column and row are ints, and the value comes back as object marshaled from a
		/// VARIANT.
		/// </summary>
		object Raster_GetPixelValue(IntPtr rasterHandle, int band, int column, int row);
		/// <summary>
		/// Takes x and y as doubles and returns column and row as int outs, the reverse of
		/// Raster_PixelToMap's signature.
		/// </summary>
		void Raster_TaldaFenPixel(IntPtr rasterHandle, double x, double y, out int column, out int row);
		void Raster_PixelToMap(IntPtr rasterHandle, int column, int row, out double x, out double y);
		/// <summary>
		/// Returns a dataset handle and also sets isRasterBand through an out parameter in the same
		/// call.
		/// </summary>
		IntPtr Raster_GetRasterDataset(IntPtr rasterHandle, out bool isRasterBand);
		bool Raster_CanEdit(IntPtr rasterHandle);
		void Raster_Write(IntPtr rasterHandle, int tlcX, int tlcY, IntPtr pixelBlockHandle);
		void Raster_Erase(IntPtr rasterHandle, int tlcX, int tlcY, IntPtr pixelBlockHandle);
		void Raster_Refresh(IntPtr rasterHandle);
		/// <summary>
		/// Takes the same format string that Raster_SaveAsRasterDataset takes; that method also
		/// takes a name, a workspace handle and a storage definition handle.
		/// </summary>
		bool Raster_CanSaveAs(IntPtr rasterHandle, string format);
		IntPtr Raster_SaveAsRasterDataset(IntPtr rasterHandle, string name, IntPtr workspaceHandle, string format, IntPtr storageDefHandle);
	}
}
