using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>The geoprocessing engine's calls that the suitability models make.</summary>
  internal static class GeoprocessingService
  {
    /// <summary>The suitability model's raster function chain (XML) for the model's properties, from the engine's spatial analyst service.</summary>
    internal static string RunSuitability(INativePropertySet props)
    {
      return GeoprocessingModule.SAService.RunSuitability(props);
    }
  }
}
