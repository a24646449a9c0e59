/*
 * Declares an internal COM interface that takes a player ID in Init and edits CWaypoint values by
 * integer index; each property adds a getter slot and a setter slot to the vtable in declaration
 * order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("5594BF64-2DF0-47D3-82E7-61110F03A2C6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IVideoGeoreferenceService
    {
        void Init(int playerID);

        ZReference zReference { get; set; }

        SensorOrientationMode sensorOrientationMode { get; set; }

        long StartDate { get; set; }

        /// <summary>
        /// Insert, Set, Delete and Select take an index, while Append takes only the waypoint.
        /// </summary>
        void InsertWaypoint(int index, CWaypoint waypoint);

        void AppendWaypoint(CWaypoint waypoint);

        void SetWaypoint(int index, CWaypoint waypoint);

        void DeleteWaypoint(int index);

        void SelectWaypoint(int index);

        void SetPreviewScene(int viewerID);

        void Export(string filename);
    }
}
