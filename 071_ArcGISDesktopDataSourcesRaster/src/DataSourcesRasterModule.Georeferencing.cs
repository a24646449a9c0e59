using ArcGIS.Desktop.DataSourcesRaster.Georeferencing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    private static IGeoreferencingService _georeferencingService;

    /// <summary>The engine's georeferencing service (the raster edit sessions of GeoreferencingEditor).</summary>
    internal static IGeoreferencingService GeoreferencingService => FindService(ref _georeferencingService);

    // Taken out of the module's main piece (still out), with its lines unchanged.
    internal static GeoreferencingEditor GeoreferencingEditor
    {
      get { return GeoreferencingEditor.Instance; }
    }
  }
}
