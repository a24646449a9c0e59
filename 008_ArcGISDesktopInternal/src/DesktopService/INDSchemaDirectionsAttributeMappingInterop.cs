/*
 * Read-only COM view of one directions attribute mapping. It returns a key name and a display name
 * as BSTRs, and the data and usage types as plain ints rather than enums.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("EB54E9BE-0630-48F9-B694-8B07C719F1B0")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INDSchemaDirectionsAttributeMappingInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetKeyName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayName();

		int GetDataType();

		int GetUsageType();
	}
}
