/*
 * Declares a COM helper that supplies two splitter strings and builds combined IDs from a
 * collection or SDC ID and a field ID.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("41480C1A-86ED-4BEC-A95A-1F7CD46EADF4"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IItemIdManager
	{
		string GetIdSplitter();
		string GetSuffixSplitter();

		string CreateStandardId(string collectionId, string fieldId);

		string CreateSDCXId(string sdcId, string fieldId);
	}
}
