/*
 * Declares a COM interface for number formatting. RegisterNumericFormat returns an int handle for
 * an XML format, which FormatNumber and TranslateNumber take and UnregisterNumericFormat releases.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("515FFFB0-57CF-40E9-BA52-6FB41BBB09F0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INativeNumericFormatService
	{
		int RegisterNumericFormat(string numericFormatXml);
		void UnregisterNumericFormat(int formatHandle);
		[return: MarshalAs(UnmanagedType.BStr)]
		string FormatNumber(double numberValue, int formatHandle);
		/// <summary>
		/// ok is a VARIANT_BOOL out parameter, separate from the double result.
		/// </summary>
		double TranslateNumber(string numberValue, int formatHandle, out bool ok);
	}
}
