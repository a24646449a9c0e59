/*
 * Declares a COM interface of getter methods that a native object implements to describe one
 * table's schema. The methods cover the table name, OID size, geometry, Z-awareness, field names
 * and types, subtypes and time zone values. Strings come back as BSTR, bools as one byte, and
 * lists as SAFEARRAYs.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("93175CFB-141E-442E-A9DC-D14D3B715F6D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INDSchemaSourceInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTableName();
		int GetOIDBytes();
		int GetSchemaSourceAuxiliaryTypesEnumFlag();
		int GetNetworkElementType();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetOtherControllerNetworkName();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetOtherControllerNetworkTypeName();
		int GetGeometryType();
		/// <summary>
		/// Both bool getters return a single byte (I1), not a VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsSimpleFeatureType();
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsZAware();
		/// <summary>
		/// Names come back as a SAFEARRAY of BSTR and types as a separate SAFEARRAY of VT_I4. The
		/// SafeArraySubType must match what the native side builds, or marshaling fails.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetFieldNames();
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetFieldTypes();
		int GetSubtypeFieldIndex();
		int GetDefaultSubtypeCodeIndex();
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetSubtypeNames();
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetSubtypeCodes();
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetTimeZoneEncodedValues();
	}
}
