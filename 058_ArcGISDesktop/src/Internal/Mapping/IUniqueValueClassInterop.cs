/*
 * Declares a COM interface for one unique value class: label, symbol XML, values, count, image
 * buffer with its size, patch shape and visibility, plus a call that regenerates the image buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("8BC319B4-A6E9-49BB-9649-CF9A42727A73")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IUniqueValueClassInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLabel();

		void SetLabel([In][MarshalAs(UnmanagedType.BStr)] string label);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSymbolXML();

		void SetSymbolXML([In][MarshalAs(UnmanagedType.BStr)] string symbolXML);

		IUniqueValueInterop[] GetValue();

		void SetValue([In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IUniqueValueInterop[] value);

		long GetCount();

		void SetCount([In] long count);

		IntPtr GetBuffer();

		int GetBufferSize();

		PatchShape GetPatchShape();

		/// <summary>
		/// The getter uses default bool marshaling, while SetIsVisible marshals explicitly as
		/// VARIANT_BOOL.
		/// </summary>
		bool GetIsVisible();

		void SetIsVisible([In][MarshalAs(UnmanagedType.VariantBool)] bool isVisible);

		/// <summary>
		/// Regeneration takes a repository ID, a transparency value and a VARIANT_BOOL flag for
		/// real-world symbol sizes.
		/// </summary>
		void RegenerateImageBuffer(
			[In] int repositoryID,
			[In] double transparency,
			[In][MarshalAs(UnmanagedType.VariantBool)] bool bUseRealWorldSymbolSizes);
	}

}
