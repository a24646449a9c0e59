/*
 * Declares two COM interfaces, each bound by its IID and the order of its IUnknown slots.
 * ICountries exposes a count, a name list and lookups by index or string ID, and each lookup
 * returns an ICountry that leads to descriptions, extents, datasets and IHierarchies.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("4C21AC67-AF23-4D95-9767-5857C232434E"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ICountries
	{
		long Count { get; }

		string[] Names { get; }

		ICountry GetCountry(long index);

		ICountry GetCountryById(string id);
	}

	[ComImport, Guid("F421BBC4-9782-4C80-A4FA-7D67CBAA522A"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ICountry
	{
		CountryDescription Description { get; }
		string[] Datasets { get; }
		CountryExtent Extent { get; }

		IHierarchies Hierarchies { get; }

		string ID { get; }

		bool IsRegion { get; }
	}
}
