/*
 * Declares the COM handler interface that IVideoPlayer, IObjectTracker and IVideoPlayerService
 * methods take as a parameter; its slot order must stay fixed.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("46CC355C-6C89-446D-A303-1636DDFE00B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMotionImageryEventHandler
    {
        void OnWarning(int code);

        int OnMessage(int code);
    }
}
