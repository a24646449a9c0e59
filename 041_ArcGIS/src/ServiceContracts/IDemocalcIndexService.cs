/*
 * Declares one COM call that takes a file path and returns an index status enumeration value.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("48EE0D24-AC4F-4397-931C-5A35907DB4C6"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDemocalcIndexService
	{
		esriDemocalcIndexStatus GetSdcxIndexStatus(string sdcxPath);
	}
}
