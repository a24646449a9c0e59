/*
 * Declares an internal COM callback interface that receives progress status messages as strings
 * during service sublayer selection list work.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("2B5BC5E5-3BD6-41B4-862A-B02433590A89")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface IServiceSublayerSelectionListCallback
	{
		void ProgressStatusMessage(string statusMessage);
	}
}
