/*
 * Declares a COM interface that holds one unique value as an array of strings, read and written as
 * a whole and set as a SAFEARRAY of BSTRs.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("13743CD9-D47F-47E6-AD7F-FA662A097E22")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IUniqueValueInterop
	{
		string[] GetValues();

		void SetValues([In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] values);

	}

}
