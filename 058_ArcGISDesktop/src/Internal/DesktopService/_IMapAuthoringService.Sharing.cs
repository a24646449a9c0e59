using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal partial interface _IMapAuthoringService
    {
        /// <summary>The drawing metrics of the viewer's last draw; null where the viewer has drawn nothing measured.</summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IDrawingMetricsInterop QueryDrawingMetrics(int viewerId);
    }
}
