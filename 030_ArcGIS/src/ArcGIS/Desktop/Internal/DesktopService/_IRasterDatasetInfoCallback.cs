/*
 * Declares a COM callback with one method that receives a single string; IRasterService passes it
 * to its uploader query and staging methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Internal.DesktopService
{
[ComImport]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
[Guid("C7F7146A-8320-4891-9CC0-210875817939")]
[InterfaceType((short)ComInterfaceType.InterfaceIsIUnknown)]
internal interface _IRasterDatasetInfoCallback
{
	void OnRequestedInfo(string joStr);
}
}
