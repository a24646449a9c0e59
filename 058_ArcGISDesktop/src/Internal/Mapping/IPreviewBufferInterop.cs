/*
 * Declares a COM interface that exposes a preview as a raw buffer pointer with its size, plus XML
 * text and a patch type code.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("E778DE45-1E0D-46F7-B89E-09839C6FF081")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IPreviewBufferInterop
	{
		int GetSize();

		IntPtr GetBuffer();

		string GetXml();

		int GetPatchType();
	}
}
