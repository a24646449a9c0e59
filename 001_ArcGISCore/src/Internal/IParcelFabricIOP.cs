/*
 * Declares a COM interface that hands out native handles for a parcel fabric's definition, its
 * tables, its parcel types and its topology. Each one is reached from the fabric's handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Interface used to support a parcel fabric
	/// </summary>
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("705BF075-747E-4CE9-9F18-504C140C493D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IParcelFabricIOP
	{
		IntPtr ParcelFabric_GetDefinition(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetRecordsTable(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetConnectionsTable(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetPointsTable(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetAdjustmentPointsTable(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetAdjustmentLinesTable(IntPtr parcelFabricHandle);
		IntPtr ParcelFabric_GetAdjustmentVectorsTable(IntPtr parcelFabricHandle);
		/// <summary>
		/// Returns the parcel type handles and, in the same call, fills three out arrays with
		/// names, administration flags and line handles.
		/// </summary>
		IntPtr[] ParcelFabric_GetParcelTypes(IntPtr parcelFabricHandle, out string[] names, out bool[] isAdministrations, out IntPtr[] lines);
		IntPtr ParcelFabric_GetParcelTopology(IntPtr parcelFabricHandle);
	}
}
