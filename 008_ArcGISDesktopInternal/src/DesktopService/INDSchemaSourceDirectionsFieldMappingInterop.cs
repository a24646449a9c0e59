/*
 * Read-only COM view of a source directions field mapping: a key, three display names, a paired
 * flag and two VT_I4 arrays of field and source types. Members are read by vtable slot, so their
 * order matters.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("28A5C3A5-A605-4601-BCAC-BA5A76EC5291")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INDSchemaSourceDirectionsFieldMappingInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetKeyName();

		/// <summary>
		/// The flag crosses as a one-byte I1 value, not the 16-bit VARIANT_BOOL used elsewhere.
		/// Dropping the attribute would misread the native result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsPairedType();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBasicDisplayName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFromDisplayName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetToDisplayName();

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetFieldTypes();

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetSourceTypes();
	}
}
