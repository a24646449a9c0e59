/*
 * Declares an internal COM interface that looks up the group layer update callback for a given map
 * path and layer path.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("892DFD04-C526-47A8-BB3C-C86075C766F5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISldUICallbackFinder
	{
		ISldUIGroupLayerUpdatedCallback GetCallbackForGroupLayer(string mapPath, string layerPath);
	}
}
