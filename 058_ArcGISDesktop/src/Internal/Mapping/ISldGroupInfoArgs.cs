/*
 * Declares an internal COM interface that describes an Sld group by its old and new names, its
 * child entries and a remove flag.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("449A6085-BB61-4BF5-891B-277D8942ED79")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISldGroupInfoArgs
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetOldName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetNewName();

		/// <summary>
		/// Children are returned as a SAFEARRAY of IUnknown pointers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		ISldInfoArgs[] GetChildren();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool RemoveGroup();
	}
}
