/*
 * Declares a COM callback that takes a string array marshaled as a SAFEARRAY, bound by IID and
 * slot order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("065A78DD-B298-43AD-AC3A-71B945F5804B"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStandardGeographiesServiceSync
	{
		void OnContentsUpdated([MarshalAs(UnmanagedType.SafeArray)] string[] strAry);
	}
}
