using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal partial interface _IMapAuthoringService
    {
        /// <summary>Loads a WMS sublayer's legend for the named style (null or empty: the service's default style).</summary>
        void QueryWMSSubLayerLegend(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string styleName);
    }
}
