/*
 * Declares a COM interface that gets, sets and removes named key properties on a native handle,
 * both for the whole raster and for a band chosen by index. Values are passed as object and
 * marshaled as VARIANTs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("ADB1737F-DF50-4AB2-911E-51ECC1728FC2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterKeyPropertiesIOP
	{
		object RasterKeyProperties_GetProperty(IntPtr rasterKeyPropsHandle, string name);
		void RasterKeyProperties_SetProperty(IntPtr rasterKeyPropsHandle, string name, object value);
		void RasterKeyProperties_RemoveProperty(IntPtr rasterKeyPropsHandle, string name);
		/// <summary>
		/// The band members put bandIndex ahead of the property name and otherwise match the three
		/// raster-wide members.
		/// </summary>
		object RasterKeyProperties_GetBandProperty(IntPtr rasterKeyPropsHandle, int bandIndex, string name);
		void RasterKeyProperties_SetBandProperty(IntPtr rasterKeyPropsHandle, int bandIndex, string name, object value);
		void RasterKeyProperties_RemoveBandProperty(IntPtr rasterKeyPropsHandle, int bandIndex, string name);

	}
}
