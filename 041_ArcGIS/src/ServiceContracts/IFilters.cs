/*
 * Exposes enumeration filters and range filters as two separate index-based lists, each with its
 * own count property and getter.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("E241330A-D32B-473C-B5B1-1CA3A4D958FA"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFilters
	{
		EnumFilter GetEnumFilter(long index);
		RangeFilter GetRangeFilter(long index);

		long EnumFilterCount { get; }
		long RangeFilterCount { get; }
	}
}
