using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
  /// <summary>
  /// The raster functions gallery's model; its entries read from it what the active portal lets the
  /// user share.
  /// </summary>
  public class RasterFunctionsGalleryViewModel : PropertyChangedBase
  {
    /// <summary>The active portal's sharing privileges (the module's GetPortalSharingPrivileges).</summary>
    internal INativePropertySet PortalSharingPrivileges { get; set; }
  }
}
