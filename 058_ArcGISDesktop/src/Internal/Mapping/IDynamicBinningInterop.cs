/*
 * COM interface, bound by its Guid to a native IUnknown object, that returns dynamic binning bin
 * sizes as a double array.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("0D6A5E01-4882-45E7-80DB-A8C5E7BB2BE4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDynamicBinningInterop
	{
		double[] GetBinSizes();
	}
}
