/*
 * Declares a COM callback through which query results are reported, with an integer query ID in
 * every method so each call can be matched to its query. A result arrives either as an identity
 * only or as a full object with attributes, and completion and failure each have their own method.
 */
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[ComImport]
	[Guid("EEFAD10B-7CDF-487C-8927-71A0D8BB28A6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IKnowledgeGraphPopupQueryCallback
	{
		// Query Callback methods
		void OnObjectIdentityReturned(int queryID,
										[MarshalAs(UnmanagedType.BStr)] string typeName, /* filled if known incase optimized */
										[MarshalAs(UnmanagedType.BStr)] string identifier);


		/// <summary>
		/// The attributes arrive as a SAFEARRAY of VARIANTs, so each element of the object array
		/// can hold a different runtime type.
		/// </summary>
		void OnFullObjectReturned(int queryID,
									[MarshalAs(UnmanagedType.BStr)] string typeName, /* filled if known incase optimized */
									[MarshalAs(UnmanagedType.BStr)] string identifier,
									[MarshalAs(UnmanagedType.BStr)] string globalid,
									[MarshalAs(UnmanagedType.VariantBool)] bool isEntity,
									[MarshalAs(UnmanagedType.BStr)] string shapeField,
									mitaDorType geomType,
									[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] attributes);

		void OnQueryDone(int queryID, long baseObjectOID);

		void OnQueryError(int queryID);

	}
}
