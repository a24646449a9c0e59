/*
 * Declares COM interfaces for reading results row by row. Next yields IResultsRow objects, while
 * the field count, field info and existence checks describe the columns that GetValue indexes.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	// This interface represents a table of results

	[ComImport, Guid("E53DB249-7978-4D19-8E1A-EDEC98BA50BC"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IResultsEnumerator
	{
		IResultsRow Next();

		int GetFieldCount();

		ResultsFieldInfo GetFieldInfo(long fieldIdx);

		bool FieldExist(string name);
	}

	[ComImport, Guid("C3EC4CF7-EF08-40EF-AEF9-E3B1A4BCD670"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IResultsRow
	{
		long GetOID();

		/// <summary>
		/// Values come back typed as object and need a cast.
		/// </summary>
		object GetValue(long fieldIdx);
	}
}
