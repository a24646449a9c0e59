/*
 * Declares a COM interface that returns the exclusion, background, default and current symbols,
 * each as XML plus a raw buffer pointer with its size, along with a legend symbol count.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("9245A9C2-44AB-43DF-AC95-0D1AB8EAB574")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IProportionalResultInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetExclusionSymbolXML();

		/// <summary>
		/// Read each buffer together with its size getter, because the IntPtr carries no length and
		/// reading past that size is undefined.
		/// </summary>
		IntPtr GetExclusionSymbolBuffer();

		int GetExclusionSymbolBufferSize();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBackgroundSymbolXML();

		IntPtr GetBackgroundSymbolBuffer();

		int GetBackgroundSymbolBufferSize();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDefaultSymbolXML();

		IntPtr GetDefaultSymbolBuffer();

		int GetDefaultSymbolBufferSize();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCurrentSymbolXML();

		IntPtr GetCurrentSymbolBuffer();

		int GetCurrentSymbolBufferSize();

		long GetLegendSymbolCount();
	}
}
