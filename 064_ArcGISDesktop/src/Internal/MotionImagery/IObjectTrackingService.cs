/*
 * Declares a COM service interface whose four methods bind to native vtable slots in declaration
 * order; LoadObjectTrackingModule has the same signature on IMotionImageryService, including the
 * one-byte bool return.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("22C446BB-2D86-417B-B68C-ECF8572C35E6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectTrackingService
    {
        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadObjectTrackingModule();

        void Unzip(
            string filepath,
            string destination);

        string DownloadGenericPortalItem(
            string uri,
            string filename,
            string itemID);

        /// <summary>
        /// Returns parameters as a string, as IObjectTracker.GetParameters does, but reads them
        /// from a path.
        /// </summary>
        string GetObjectTrackerParameters(
            string path);
    }
}
