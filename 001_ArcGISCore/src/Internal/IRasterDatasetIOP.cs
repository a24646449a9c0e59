/*
 * Declares a COM interface that reads a raster dataset's name, format, emptiness, sensor type and
 * compression type. It also creates raster handles from the dataset through three members.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A8E29FAF-6B75-4951-A381-9C734BE45D96")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterDatasetIOP
	{
		string RasterDataset_GetCompleteName(IntPtr rasterDatasetHandle);
		string RasterDataset_GetFormat(IntPtr rasterDatasetHandle);
		bool RasterDataset_IsEmpty(IntPtr rasterDatasetHandle);
		string RasterDataset_GetSensorType(IntPtr rasterDatasetHandle);
		string RasterDataset_GetCompressionType(IntPtr rasterDatasetHandle);
		IntPtr RasterDataset_CreateDefaultRaster(IntPtr rasterDatasetHandle);
		IntPtr RasterDataset_CreateFullRaster(IntPtr rasterDatasetHandle);
		/// <summary>
		/// bandIds is an int array marshaled as a SAFEARRAY, while the other two create members
		/// take no band list.
		/// </summary>
		IntPtr RasterDataset_CreateRaster(IntPtr rasterDatasetHandle, int[] bandIds);
	}
}
