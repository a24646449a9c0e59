/*
 * Lays out a COM-visible struct for passing territory records to unmanaged code, with strings as
 * BSTRs, IDs as VARIANTs and integers as 32-bit values.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.TerritoryDesign {
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	internal struct TerritoryInfo {
		[MarshalAs(UnmanagedType.BStr)]
		public string Name;
		/// <summary>
		/// Struct marshaling turns this object into a VARIANT.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public object ID;
		[MarshalAs(UnmanagedType.Struct)]
		public object ParentID;
		[MarshalAs(UnmanagedType.I4)]
		public int PrimaryOID;
		[MarshalAs(UnmanagedType.U4)]
		public int TerritoryLockedStates;
		[MarshalAs(UnmanagedType.BStr)]
		public string ValidationErrors;
		[MarshalAs(UnmanagedType.BStr)]
		public string FeatureErrors;
	}
}
