/*
 * COM interface, hidden from editor browsing, that reports a buffer count and returns each next
 * buffer as a byte array marshalled from a SAFEARRAY.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace ArcGIS.Core.Internal
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("145DD900-3625-4B37-98AD-8397069F9316")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IArrayOfBuffersIOP
	{
		int GetBufferCount();

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
		byte[] GetNextBuffer();
	}
}
