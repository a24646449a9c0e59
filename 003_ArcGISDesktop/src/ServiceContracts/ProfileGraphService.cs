/*
 * Declares two COM interfaces for a profile graph built over a surface layer. IProfileGraphService
 * takes the project, map, viewer and the from and to points, exposes the result geometry as a raw
 * pointer, and manages chart-point overlays and feedback. IProfileGraphSync receives the computed
 * distance and Z values as two double arrays.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
    #region  ProfileGraph
    [ComImport, Guid("01C909B3-87B5-4272-9C55-9159C323A129"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    interface IProfileGraphSync
    {
        /// <summary>
        /// Each argument is a SafeArray of VT_R8 converted into a managed double array.
        /// </summary>
        void OnProfileGraphContentsUpdated([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] drapedPolylineHorizDistArray, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] drapedPolylineZArray);
    }

    [ComImport, Guid("5479E6CC-84D7-4A53-818B-0820A02FF99B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    interface IProfileGraphService
    {
        void CalculateProfileGraph(Int32 projectID, Int32 mapID, Int32 viewerID, string activeMapPath, string surfaceLayerPath, Int32 stage, WKSPointZ fromPoint, WKSPointZ toPoint);
        /// <summary>
        /// The geometry arrives as an untyped IntPtr, so the runtime neither wraps nor releases it,
        /// and the receiver must handle it.
        /// </summary>
        void GetProfileGraphResultGeometries(out IntPtr pDrapedPolyline);
        Int32 RemoveProfileGraphFeedback(Int32 projectID, string activeMapPath, Int32 viewerID);
        /// <summary>
        /// The ref string is a BSTR marshaled in both directions, so the callee can replace the
        /// caller's path.
        /// </summary>
        Int32 GetProfileGraphOutputLayers(Int32 inProjectId, Int32 viewerID, string activeMapPath, ref string pLineLayerPath);
        Int32 IdentifyChartPointInDisplay(Int32 projectID, string activeMapPath, Int32 viewerID, double horizDistRatio);
        Int32 AddAndRemoveChartPointLineOverlay(Int32 projectID, string activeMapPath, Int32 viewerID, double horizDistRatio);
        Int32 AddChartPointLineOverlay(Int32 projectID, string activeMapPath, Int32 viewerID, double horizDistRatio);
        Int32 RemoveChartPointLineOverlay(Int32 projectID, string activeMapPath, Int32 viewerID);
    }
    #endregion
}
