using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The image information pane's engine queries on the selected raster layer.</summary>
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>The quick-view properties (raster info with StatisticsInfo) of the layer's focused image.</summary>
    internal static Task<INativePropertySet> QueryImageQuickViewPropertiesAsync(Layer layer) =>
      QueryFocusedImageInfoAsync(layer.GetFullURI());

    /// <summary>The pixel information (JSON) of the layer's data at x, y in the map's coordinates.</summary>
    internal static Task<string> QueryImagePixelInformationAsync(BasicRasterLayer layer, string dataConnectionXml, double x, double y) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryImagePixelInformation(layer.GetFullURI(), dataConnectionXml, x, y), BackgroundProgressor.None);
  }
}
