/*
 * Declares an internal COM interface that exposes current and updated payloads for the renderer,
 * Sld and group layer, plus a current symbol layer masking payload, a symbol preview buffer with
 * its size, and supported statistics.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("9978BF6F-A46E-405E-8D02-0DFFDA759B01")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISimpleRendererInterop
	{
		ICIMPayload GetCurrentRendererPayload();

		ICIMPayload GetUpdatedRendererPayload();

		ICIMPayload GetCurrentSldPayload();

		ICIMPayload GetUpdatedSldPayload();

		ICIMPayload GetCurrentGroupLayerPayload();

		ICIMPayload GetUpdatedGroupLayerPayload();

		IntPtr GetSymbolPreviewBuffer();

		int GetSymbolPreviewBufferSize();

		/// <summary>
		/// Statistics come back as one 64-bit value.
		/// </summary>
		long GetSupportedStatistics();

		ICIMPayload GetCurrentSymbolLayerMaskingPayload();
	}
}
