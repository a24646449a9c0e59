/*
 * Declares a COM interface for tracked objects, which are addressed either by a rectangle of four
 * doubles or by integer IDs; members bind to native vtable slots in the order written.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("2EB04196-305F-4B0A-8DD6-76508444645C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectTracker
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetParameters();

        void AddTrackedObject(
            double x,
            double y,
            double width,
            double height);

        void MoveTrackedObject(
            double x,
            double y,
            double width,
            double height,
            int id);

        /// <summary>
        /// Selecting or removing by rectangle returns the matched IDs as an int array, the same
        /// form that SelectTrackedObjectsByID and RemoveTrackedObjectsByID accept.
        /// </summary>
        int[] SelectTrackedObjects(
            double x,
            double y,
            double width,
            double height);

        int[] RemoveTrackedObjects(
            double x,
            double y,
            double width,
            double height);

        void SelectTrackedObjectsByID(
            int[] ids);

        void RemoveTrackedObjectsByID(
            int[] ids);

        /// <summary>
        /// Enable takes an IMotionImageryEventHandler and returns nothing, while
        /// DisableTrackedObjectsToFeatures returns a string, the same pairing IVideoPlayer uses for
        /// its frame export.
        /// </summary>
        void EnableTrackedObjectsToFeatures(
            ExportParams @params,
            IMotionImageryEventHandler handler);

        string DisableTrackedObjectsToFeatures();
    }
}
