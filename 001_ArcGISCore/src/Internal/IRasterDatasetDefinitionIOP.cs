/*
 * Declares a COM interface that reads a raster dataset definition's extent and spatial reference
 * as native handles. It also reads the format, band count, compression type and sensor type.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("AA12096F-96E5-4E83-9D74-FFD2639FA512")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterDatasetDefinitionIOP
	{
		IntPtr RasterDatasetDefinition_GetExtent(IntPtr rasterDatasetDefinitionHandle);
		IntPtr RasterDatasetDefinition_GetSpatialReference(IntPtr rasterDatasetDefinitionHandle);
		/// <summary>
		/// Format, compression type and sensor type all come back as strings, not enums.
		/// </summary>
		string RasterDatasetDefinition_GetFormat(IntPtr rasterDatasetDefinitionHandle);
		int RasterDatasetDefinition_GetBandCount(IntPtr rasterDatasetDefinitionHandle);
		string RasterDatasetDefinition_GetCompressionType(IntPtr rasterDatasetDefinitionHandle);
		string RasterDatasetDefinition_GetSensorType(IntPtr rasterDatasetDefinitionHandle);
	}
}
