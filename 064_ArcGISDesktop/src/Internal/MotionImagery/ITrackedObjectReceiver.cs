/*
 * Declares the COM receiver passed to IVideoPlayer.EnableObjectTracking; ids and statuses are
 * separate arrays, and the signature doesn't tie their lengths together.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("D4B439E6-A610-48FB-A85A-C2A447ECE4F2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrackedObjectReceiver
    {
        void Receive(int[] ids, int[] statuses);
    }
}
