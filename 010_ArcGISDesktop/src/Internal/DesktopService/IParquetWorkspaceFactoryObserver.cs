/*
 * Declares a one-method COM callback that receives a 64-bit row count and returns a VARIANT_BOOL
 * answer.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("1B3AF125-3CBB-4DEE-97E4-7B6C8D371023")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IParquetWorkspaceFactoryObserver
	{
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool ContinueOpeningWorkspace(long rowCount);
	}
}
