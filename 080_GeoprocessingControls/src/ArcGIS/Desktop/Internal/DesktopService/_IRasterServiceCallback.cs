/*
 * Declares a COM callback interface that native code calls to report raster service events back to
 * managed code: operation status text, a computed download list, per-download progress, history
 * item status, and a request to show raster optimization options. Strings cross as BSTR and flags
 * as VARIANT_BOOL.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Hosting;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("A43534CF-A66D-4341-B1D8-CE406F7ECFFB")]
    internal interface _IRasterServiceCallback
    {
        /// <summary>
        /// Method order defines the IUnknown vtable slots, so reordering or inserting members
        /// breaks native calls.
        /// </summary>
        void OnOperationStatusChanged([In, MarshalAs(UnmanagedType.BStr)] string operation, [In, MarshalAs(UnmanagedType.BStr)] string status);

        void OnDownloadListComputed([In] INativePropertySet pItemInfos, [In] int hr, [In, MarshalAs(UnmanagedType.VariantBool)] bool isClippingResult);

        void OnReportDownloadStatus([In, MarshalAs(UnmanagedType.BStr)] string taskLookupKey, [In, MarshalAs(UnmanagedType.BStr)] string uri, [In] int completionValue, [In] int hr);

        void OnNotifyHistoryItemStatus([In, MarshalAs(UnmanagedType.BStr)] string itemID, [In, MarshalAs(UnmanagedType.BStr)] string name, [In] esriHistoryItemType type, [In] esriHistoryItemStatus status, [In, MarshalAs(UnmanagedType.VariantBool)] bool refresh);

        /// <summary>
        /// The struct is passed by reference in both directions, so the managed side can change the
        /// options in place.
        /// </summary>
        void OnShowRasterDataOptimizationOptions([In, Out] ref RasterDataOptimizationParams @params);
    }
}
