/*
 * Declares the COM entry point for data collections. IDataCollectionService returns
 * IDataCollections sets by dataset ID, or by country and hierarchy, some also as JSON strings,
 * along with cache-clearing calls and the report template and item ID helpers. IDataCollections
 * then exposes its members by index or ID, and IDataCollectionServiceSync receives string-array
 * notifications.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("FDDF701A-6F73-44D4-ACC7-E0FDB6DC88BB"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataCollectionService
	{
		IDataCollections GetStandardCollections(string datasetID);
		string GetStandardCollectionsJson(string datasetID);

		IDataCollections GetCustomCollections(string datasetID);

		IDataCollections GetGeoenrichmentCollections(string country, string countryHierarchy);
		string GetGeoenrichmentCollectionsJson(string country, string countryHierarchy);

		IDataCollections GetPortalCollections(string country);

		void ClearCustomDCCache();
		void ClearGeoenrichmentDCCache();

		IReportTemplates GetReportTemplates();

		IItemIdManager GetItemIdManager();
	}

	[ComImport, Guid("DBF7E19B-B0F3-456C-9E64-0645D4A401A4"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataCollectionServiceSync
	{
		/// <summary>
		/// The string array is marshaled as a COM SAFEARRAY, so it must arrive as one and not as a
		/// raw C array.
		/// </summary>
		void OnContentsUpdated([MarshalAs(UnmanagedType.SafeArray)] string[] strAry);
	}

	[ComImport, Guid("820EB202-89B4-4C7C-8604-27C95A3D161D"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataCollections
	{
		long Count { get; }
		string[] Names { get; }

		IDataCollection GetDataCollection(long index);

		IDataCollection GetDataCollectionById(string id);

		IDCField GetVariableByFullName(string fullName);

		void Cancel();
	}
}
