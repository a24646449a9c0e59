/*
 * Declares an internal COM callback interface that reports symbol patch updates as legend group
 * and legend class index arrays, marshaled as SAFEARRAYs of 32-bit integers, plus an identifier
 * string.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("B0AEE5EB-2D0E-4B00-807D-38FA94CCDFE0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISymbolPatchUpdatedCallback
	{
		void OnUpdated([In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] legendGroupIndexes,
			[In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] legendClassIndexes,
			[In][MarshalAs(UnmanagedType.BStr)] string identifier);
	}

}
