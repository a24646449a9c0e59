/*
 * Declares a two-value ResourceLocation enum and a COM interface, identified by its GUID and
 * hidden from editor browsing, whose methods report a layer ID, indexed sources, a destination
 * layer ID, two flags and indexed field and value pairs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Editing
{
	internal enum ResourceLocation
	{
		Editing,
		ArcGIS
	};
}

namespace ServiceContracts
{
	[ComImport, Guid("0CB683D0-5C4B-4C58-8CB2-38D1479E100B"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	EditorBrowsable (EditorBrowsableState.Never)]
	interface IParcelAddToActiveRecord
	{
		Int32 LayerID ();
		Int32 SourceCount ();
		void Source (Int32 index, out Int32 layerID, out Int64[] oid);
		Int32 DestinationLayerID ();
		bool MarkParentsAsHistoric ();
		bool UseSourceAttributes ();
		Int32 ValueCount ();
		String Field (Int32 index);
		Object Value (Int32 index);
	};
}
