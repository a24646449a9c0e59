/*
 * Declares a four-method COM interface that takes a published item ID or an AnalyzeResult. Its
 * member order fixes the vtable slots, so it must match the native interface.
 */
using ArcGIS.Desktop.Sharing;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("DCC511DD-9EF2-45CE-BBC0-4CF54BDA40ED"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ISharingSync
    {
        int OnItemPublished(string sharingItemID);

        void OnAddAnalyzerRecord(AnalyzeResult result);

        void OnUpdateAnalyzerRecord(AnalyzeResult result);

        void OnAddPerformanceAnalyzerRecord(AnalyzeResult result);
    }
}
