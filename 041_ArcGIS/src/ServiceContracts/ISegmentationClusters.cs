/*
 * Lists SegmentationClusterInfo values through a Count and an index getter, as a COM interface
 * bound by IID and slot order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("7F397A7A-4774-41FE-9F82-7FA6CE53073A"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISegmentationClusters
	{
		long Count { get; }

		SegmentationClusterInfo GetClusterInfo(long index);
	}
}
