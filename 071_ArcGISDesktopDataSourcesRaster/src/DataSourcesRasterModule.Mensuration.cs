using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The mensuration member of the module's internal interface (public, so that it answers the
  /// interface that the module's class declares).
  /// </summary>
  public sealed partial class DataSourcesRasterModule : Module
  {
    /// <summary>The surface (DEM) that 3D measurements use, as the mensuration service last reported it; empty before.</summary>
    public string GetMensurationElevationSource() => MensurationManager.ElevationSourcePath;
  }
}
