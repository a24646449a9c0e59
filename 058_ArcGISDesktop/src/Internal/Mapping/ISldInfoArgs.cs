/*
 * Declares an internal COM interface that identifies one symbol layer entry by its layer URI and
 * four integer indexes: the symbol layer within its reference, the legend group, the legend class
 * and the alternate symbol reference.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("D9D51FB5-5D64-42C4-B9B2-2D43A752290E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISldInfoArgs
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();

		int GetIndexOfSymbolLayerInSymbolReference();

		int GetLegendGroupIndex();

		int GetLegendClassIndex();

		int GetIndexOfAlternateSymbolReference();
	}

}
