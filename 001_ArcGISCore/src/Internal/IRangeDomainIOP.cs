/*
 * Declares a COM interface that reads a range domain's minimum and maximum from a native handle,
 * each as an object marshaled from a VARIANT.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A3180008-BAB2-426D-98AF-5778BAFB3919")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRangeDomainIOP
	{
		object RangeDomain_GetMinValue(IntPtr rangeDomainHandle);
		object RangeDomain_GetMaxValue(IntPtr rangeDomainHandle);
	}
}
