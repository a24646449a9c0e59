/*
 * Declares a COM interface with three methods that unpack project, map and layer package files
 * into a target path.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("26888FA9-88C2-444A-ABB0-801C7B721F0A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPackagingService
	{
		string UnpackProjectPackage(string pkPath, string targetPath);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] UnpackMapPackage(string pkPath, string targetPath = null);
		string UnpackLayerPackage(string pkPath, string targetPath);
	}
}
