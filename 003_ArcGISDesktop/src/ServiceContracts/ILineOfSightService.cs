/*
 * Declares ILineOfSightService, an IUnknown-based COM interface imported by GUID, whose methods
 * calculate line of sight between two WKSPointZ points on a surface layer, fetch the results, and
 * manage feedback and chart overlays. Calculation and retrieval are separate calls.
 * CalculateLineOfSight returns nothing, and GetLineOfSightResultGeometries takes no project, map
 * or viewer arguments.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;


namespace ArcGIS.Desktop.Internal.Analyst3D.ServiceContracts
{
    /// <summary>
    /// As a ComImport IUnknown interface, its method order fixes the vtable slots and must not
    /// change.
    /// </summary>
    [ComImport,
    EditorBrowsable(EditorBrowsableState.Never),
    Guid("E45BBD11-9503-4E6C-B33C-D32F03001131"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ILineOfSightService
    {
        void CalculateLineOfSight(int projectID, int mapID, int viewerID, string activeMapPath, string surfaceLayerPath,
                                    int stage, WKSPointZ fromPoint, WKSPointZ toPoint,
                                    bool createDirectLines, bool createDrapedLines, bool createPoints);

        /// <summary>
        /// Geometries arrive as IntPtr values, so the caller gets raw native pointers that the
        /// marshaller does not convert into managed objects.
        /// </summary>
        void GetLineOfSightResultGeometries(out int pObstructionOID, out IntPtr pObserverPoint, out IntPtr pTargetPoint,
                                            out IntPtr pObstructionPoint, out IntPtr pDirectVisPolyline, out IntPtr pDirectInVisPolyline,
                                            out IntPtr pDrapedVisPolyline, out IntPtr pDrapedInVisPolyline);

        /// <summary>
        /// Each method from here on returns an int rather than void.
        /// </summary>
        int RemoveLineOfSightFeedback(int projectID, string activeMapPath, int viewerID);

        int RefreshLineOfSightFeedback(int projectID, int mapID, int viewerID, int[] layerIDs, string activeMapPath,
                                        bool createDirectLines, bool createDrapedLines, bool createPoints);

        int GetLineOfSightOutputLayers(int inProjectId, int viewerID, string activeMapPath,
                                        ref string pLineLayerPath, ref string pPointLayerPath);

        /// <summary>
        /// Returns an int and also passes the ID back through its out parameter.
        /// </summary>
        int GetHighestLOSID(out int highestLOSID);

        int AddAndRemoveChartPointLineOverlay(int projectID, string activeMapPath, int viewerID, double horizDistRatio);

        int AddChartPointLineOverlay(int projectID, string activeMapPath, int viewerID, double horizDistRatio);

        int RemoveChartPointLineOverlay(int projectID, string activeMapPath, int viewerID);
    }
}
