/*
 * Declares a COM callback interface for operation status, computed download lists, per-item
 * download progress, history item status and a raster optimization options prompt. Every method
 * returns void, and OnShowRasterDataOptimizationOptions takes its structure by ref, so values
 * written into it go back to the native caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Internal.DesktopService
{
[ComImport]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
[Guid("A43534CF-A66D-4341-B1D8-CE406F7ECFFB")]
[InterfaceType((short)ComInterfaceType.InterfaceIsIUnknown)]
internal interface _IRasterServiceCallback
{
	void OnOperationStatusChanged(string operation, string status);

	void OnDownloadListComputed([MarshalAs(UnmanagedType.Interface)] INativePropertySet pItemInfos, int hr, bool isClippingResult);

	void OnReportDownloadStatus(string taskLookupKey, string uri, int completionValue, int hr);

	void OnNotifyHistoryItemStatus(string itemID, string name, esriHistoryItemType type, esriHistoryItemStatus status, bool refresh);

	void OnShowRasterDataOptimizationOptions(ref RasterDataOptimizationParams @params);
}
}
