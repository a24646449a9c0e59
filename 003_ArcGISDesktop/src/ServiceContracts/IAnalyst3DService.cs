/*
 * Declares IAnalyst3DService as a COM interface imported by GUID and based on IUnknown, so .NET
 * calls reach a native implementation through its vtable. Results come back through out and ref
 * parameters rather than return values. Every method takes a project ID, and most also take map or
 * layer paths, so the interface keeps no caller context between calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ServiceContracts
{
    /// <summary>
    /// With ComImport and InterfaceIsIUnknown, each method's vtable slot is its position in this
    /// list. Reordering, inserting or removing a method shifts every later slot and misroutes calls
    /// into the native object.
    /// </summary>
    [ComImport,
    EditorBrowsable(EditorBrowsableState.Never),
    Guid("96740E34-147E-4020-A041-0B228E7A5342"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAnalyst3DService
    {
        void GetMapLocation(int projectID, int mapID, int viewerID, string activeMapPath, string surfaceLayerPath,
                                double x, double y,
                                out bool found, out double mapX, out double mapY, out double mapZ);

        /// <summary>
        /// surfaceLayerPath is ref, so the caller's string goes in and may be replaced on return,
        /// unlike the two out flags, which are only written.
        /// </summary>
        void AssessLayerSelection(int projectID, string activeMapPath, string[] selectedLayerPaths,
                                            out bool anySurfaceSelected, out bool pOnlyOneSurfaceType, ref string surfaceLayerPath);


        void GetLASStatsAndFilter(int projectID, string lasLayerPath, 
                                    out int[] statsCodes, out int[] filterCodes, 
                                    out int[] statsReturns, out int[] filterReturns,
                                    out double[] cFlagPoints, 
                                    out int[] miscInfo,
                                    out int flags);

        void GetLASSurfaceConstraintsAndFilter(int projectID, string lasLayerPath,
                                                out string[] fileNames, out string[] filePaths, 
                                                out int[] constraintTypes, out string[] heightFields, 
                                                out string[] IDs, out string[] filterIDs);

        void ApplyInteractiveLasPointEditing(int projectID, string mapPath, string lasLayerPath, 
                                                int withheldFlag, int keyPointFlag, int syntheticFlag, 
                                                int overlapFlag, int newClassCode, out int pErrorCode, ref string pErrorString);


        void UpdateSelectableClassCodes(int projectID, string lasLayerPath, string mapPath, int[] pClassCodes);


        void GetLASStatsAndClassCodesForSelection(int projectID, string lasLayerPath, 
                                out int[] ppStatsCodes, out int[] ppSelectionCodes, out int[] ppMiscInfo);

        void CreateContour(int projectID, int viewerID, string activeMapPath, string layerURI,
                            double x, double y, double z,
                            out int pReturnCode);
    }
}
