/*
 * Declares a COM interface of get and set pairs for a native raster storage definition:
 * compression quality and type, cell size, origin, pyramid level and resampling type, and tile
 * width and height. Enums marshal as their underlying integers, the origin passes as a point
 * handle, and cell size passes as two doubles in each direction.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("E0EAF145-DCBC-46E8-B376-9ED64B894EAA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterStorageDefIOP
	{
		/// <summary>
		/// Quality is a plain int, and the signature states no range.
		/// </summary>
		int RasterStorageDef_GetCompressionQuality(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetCompressionQuality(IntPtr rasterStorageDefHandle, int quality);
		RasterCompressionType RasterStorageDef_GetCompressionType(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetCompressionType(IntPtr rasterStorageDefHandle, RasterCompressionType compression);
		/// <summary>
		/// x and y come back through outs here, while the setter below takes them by value.
		/// </summary>
		void RasterStorageDef_GetCellSize(IntPtr rasterStorageDefHandle, out double x, out double y);
		void RasterStorageDef_SetCellSize(IntPtr rasterStorageDefHandle, double x, double y);
		/// <summary>
		/// The origin is a native point handle, which the setter takes back as pointHandle.
		/// </summary>
		IntPtr RasterStorageDef_GetOrigin(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetOrigin(IntPtr rasterStorageDefHandle, IntPtr pointHandle);
		int RasterStorageDef_GetPyramidLevel(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetPyramidLevel(IntPtr rasterStorageDefHandle, int level);
		/// <summary>
		/// Uses RasterResamplingType, the same enum that IRasterIOP uses for its resample method.
		/// </summary>
		RasterResamplingType RasterStorageDef_GetPyramidResampleType(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetPyramidResampleType(IntPtr rasterStorageDefHandle, RasterResamplingType resampling);
		/// <summary>
		/// Tile width and height are separate calls, each taking a plain int.
		/// </summary>
		int RasterStorageDef_GetTileWidth(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetTileWidth(IntPtr rasterStorageDefHandle, int width);
		int RasterStorageDef_GetTileHeight(IntPtr rasterStorageDefHandle);
		void RasterStorageDef_SetTileHeight(IntPtr rasterStorageDefHandle, int height);
	}
}
