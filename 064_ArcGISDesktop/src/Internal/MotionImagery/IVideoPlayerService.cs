/*
 * Declares a COM interface whose single method takes a long player ID, an
 * IMotionImageryEventHandler and an INativePropertySet, and returns an int.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("490D0FD3-D6AD-4CEE-81FE-F37178674C7C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVideoPlayerService
    {
        int GetAnnotationFeatureLayer(
            long playerID,
            IMotionImageryEventHandler handler,
            ArcGIS.Desktop.Internal.DesktopService.INativePropertySet properties);
    }
}
