/*
 * Minimal COM record exposing a name and an ID, both returned as BSTR. ITrafficConfigService
 * returns arrays of it for feeds and services.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("88F60044-6063-4D10-B19B-B71E08530488")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INDTrafficFeedRecordInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetID();
	}
}
