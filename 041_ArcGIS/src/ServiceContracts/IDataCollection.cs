/*
 * Declares COM views of a data collection. IDataCollection hands out its description, categories,
 * filters and an IDCFields list, and IDCFields yields IDCField items by index, each pairing field
 * info with tags and a similarity score.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("DF9E0428-575F-4EF1-9C7B-010EF2F6EF8D"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDCField
	{
		DataCollectionField FieldInfo { get; }
		ITags Tags { get; }
		double Similarity { get; }
	}
	[ComImport, Guid("744E79E8-E409-4FC4-BB31-BF093EACDD17"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDCFields
	{
		IDCField GetField(long index);
		long Count { get; }
	}
	[ComImport, Guid("D79A2178-482E-4626-BF61-EBE16BC46CC7"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataCollection
	{
		TDataCollection Description { get; }

		ICategories Categories { get; }

		IFilters Filters { get; }

		IDCFields Fields { get; }
		/// <summary>
		/// Returns its own IDCFields result, and similarityDetails is a flag sent with the search
		/// term.
		/// </summary>
		IDCFields GetRelatedFields(string searchTerm, bool similarityDetails);
	}
}
