/*
 * Declares a COM interface that reads a parcel fabric definition's name, schema version and
 * topology setting from a native handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Interface used to support definition of a parcel fabric
	/// </summary>
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("D3AE5A3D-48B6-4339-9C60-60A07340AFC1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IParcelFabricDefinitionIOP
	{
		string ParcelFabricDefinition_GetName(IntPtr parcelFabricDefinitionHandle);
		string ParcelFabricDefinition_GetSchemaVersion(IntPtr parcelFabricDefinitionHandle);
		/// <summary>
		/// By default COM interop marshals the bool result from a VARIANT_BOOL.
		/// </summary>
		bool ParcelFabricDefinition_GetTopologyEnabled(IntPtr parcelFabricDefinitionHandle);
	}
}
