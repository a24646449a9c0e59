using ArcGIS.Desktop.DataSourcesRaster.Georeferencing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    private static IGeoreferencingService _georeferencingService;

    /// <summary>The engine's georeferencing service (the raster edit sessions of GeoreferencingEditor).</summary>
    internal static IGeoreferencingService GeoreferencingService => FindService(ref _georeferencingService);
  }
}
