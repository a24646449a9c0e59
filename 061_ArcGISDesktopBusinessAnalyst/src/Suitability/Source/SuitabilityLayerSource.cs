using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Source
{
  /// <summary>
  /// A suitability layer found by its project, map and layer URIs.
  /// </summary>
  internal sealed class SuitabilityLayerSource : ISuitabilityLayerSource
  {
    public SuitabilityLayerSource(int projectId, string mapUri, string layerUri, bool isGroupLayer)
    {
      ProjectID = projectId;
      MapUri = mapUri;
      LayerUri = layerUri;
      IsGroupLayer = isGroupLayer;
    }

    public int ProjectID { get; }

    public string MapUri { get; }

    public string LayerUri { get; }

    public bool IsGroupLayer { get; }
  }
}
