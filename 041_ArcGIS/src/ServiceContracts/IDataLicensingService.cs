/*
 * Declares a COM service that takes a dataset string to refresh or test a cache, and a companion
 * callback interface that receives a SAFEARRAY of strings; both bind by IID and by declaration
 * order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[
		ComImport,
		Guid("9A96BC97-D7C0-4501-A9B7-5C9BF59E1FE4"),
		EditorBrowsableAttribute(EditorBrowsableState.Never),
		System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)
	]
	internal interface IDataLicensingService
	{
		void UpdateCache(string dataset);
		bool IsCacheValid(string dataset);
	}

	[ComImport, Guid("05BEFD06-58CB-4B33-843C-28093A025BC3"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataLicensingServiceSync
	{
		void OnContentsUpdated([MarshalAs(UnmanagedType.SafeArray)] string[] strAry);
	}
}
