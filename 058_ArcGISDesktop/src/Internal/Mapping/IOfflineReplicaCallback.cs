/*
 * Declares a COM callback interface through which a caller reports progress as a message string
 * and an integer value.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("E3086593-7796-43B8-B6DD-29AC8129745F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IOfflineReplicaCallback
	{
		void OnUpdateProgressor(
		[In][MarshalAs(UnmanagedType.BStr)]string message,
		[In]int value);

	}
}
