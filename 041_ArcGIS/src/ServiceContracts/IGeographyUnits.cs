/*
 * Exposes GeographyUnit values by index alongside a Count, as a COM interface bound by IID and
 * slot order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("C855B379-CA7F-459B-A607-AF9FC2F1C5B1"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGeographyUnits
	{
		long Count { get; }
		GeographyUnit GetUnit(long index);
	}
}
