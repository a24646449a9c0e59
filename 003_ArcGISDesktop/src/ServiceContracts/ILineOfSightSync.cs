/*
 * Declares ILineOfSightSync, an IUnknown-based COM interface imported by GUID with a single method
 * that takes line-of-sight profile data as arrays of doubles. Its method order fixes its vtable
 * slot like the other imported interfaces.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Analyst3D.ServiceContracts
{
    [ComImport,
    EditorBrowsable(EditorBrowsableState.Never),
    Guid("D74D8691-7D3C-4004-8FB8-59DEB37CB95F"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ILineOfSightSync
    {
        /// <summary>
        /// The fourteen arrays form seven HorizDist and Z pairs: direct and draped visible and
        /// invisible polylines, then the observer, target and obstruction points.
        /// </summary>
        void OnLineOfSightContentsUpdated(double[] directVisPolylineHorizDistArray, double[] directVisPolylineZArray,
                                            double[] directInVisPolylineHorizDistArray, double[] directInVisPolylineZArray,
                                            double[] drapedVisPolylineHorizDistArray, double[] drapedVisPolylineZArray,
                                            double[] drapedInVisPolylineHorizDistArray, double[] drapedInVisPolylineZArray,
                                            double[] observerPointHorizDistArray, double[] observerPointZArray,
                                            double[] targetPointHorizDistArray, double[] targetPointZArray,
                                            double[] obstructionPointHorizDistArray, double[] obstructionPointZArray);
    }
}
