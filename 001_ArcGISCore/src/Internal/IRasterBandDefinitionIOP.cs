/*
 * Declares a COM interface that reads a raster band definition's extent and spatial reference as
 * native handles. It also reads the integer flag, mean cell size, height, width, pixel type and
 * NoData value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("D5EA5783-94A8-459B-BCDE-1D923A532A0B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterBandDefinitionIOP
	{
		IntPtr RasterBandDefinition_GetExtent(IntPtr rasterBandDefinitionHandle);
		IntPtr RasterBandDefinition_GetSpatialReference(IntPtr rasterBandDefinitionHandle);
		bool RasterBandDefinition_IsInteger(IntPtr rasterBandDefinitionHandle);
		/// <summary>
		/// Both cell size components come back together through two double outs.
		/// </summary>
		void RasterBandDefinition_GetMeanCellSize(IntPtr rasterBandDefinitionHandle, out double x, out double y);
		int RasterBandDefinition_GetHeight(IntPtr rasterBandDefinitionHandle);
		int RasterBandDefinition_GetWidth(IntPtr rasterBandDefinitionHandle);
		/// <summary>
		/// RasterPixelType marshals as its underlying integer, so its numbers must match the native
		/// ones.
		/// </summary>
		RasterPixelType RasterBandDefinition_GetPixelType(IntPtr rasterBandDefinitionHandle);
		/// <summary>
		/// NoData comes back as object, marshaled from a VARIANT.
		/// </summary>
		object RasterBandDefinition_GetNoDataValue(IntPtr rasterBandDefinitionHandle);
	}
}
