/*
 * Declares two COM interfaces. The first calls into a native service, using repository IDs and
 * paths to read and replace colors, build unique names and compute elevation points. The second is
 * passed from managed code into the elevation calls so they can call back to populate a tree and
 * update progress. Both are IUnknown-based, so their method order fixes the vtable layout and must
 * match the native side.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.DefenseMapping.ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("5A719EAE-E3C1-4AE3-A1F0-D981A4F85B43")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDefenseMappingService
    {
        // symbology service
        string[] GetAllColors(int repositoryID, string path);
        void ReplaceAllColors(int repositoryID, string path, string[] inputColorXmls, string[] outputColorXmls, string newFileName);

        string GetUniqueName(int repositoryID, bool isLayout, string name);

        /// <summary>
        /// Returns an array of heights and also fills the XPoints and YPoints out arrays, taking
        /// the callback object as a parameter during the call.
        /// </summary>
        double[] GetSpotHeight(long repositoryID, string mapPath, string rasterLayerPath, string featureLayerPath,
            long[] inputIds, IElevationPointsCallback statusCallback, out double[] XPoints, out double[] YPoints);
        void GetTopsAndDepressions(int repositoryID, string layerPath, IElevationPointsCallback statusCallback);
    }

    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("5828BC6C-6C84-48AC-A3CE-9C6F915F6C06")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IElevationPointsCallback
    {

        /// <summary>
        /// Called from the native side with a layer path and contour IDs, so it runs inside the
        /// service call that received the callback.
        /// </summary>
        bool PopulateTree(string layerPath, long[] contourIds);

        //Progress Bar!
        bool UpdateProgress();
    }
}
