using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Source
{
  /// <summary>
  /// Makes the suitability layer sources that the suitability pane reads.
  /// </summary>
  internal static class SourceTools
  {
    public static ISuitabilityLayerSource CreateLayerSource(int projectId, string mapUri, Layer layer)
    {
      return new SuitabilityLayerSource(projectId, mapUri, layer?.URI, layer is GroupLayer);
    }
  }
}
