using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A feature layer of a link chart: the sub layer of a knowledge graph layer that draws one entity or relationship type.</summary>
  public sealed class LinkChartFeatureLayer : FeatureLayer
  {
    internal LinkChartFeatureLayer() { }

    /// <summary>The entity or relationship type that the sub layer draws, as the engine reads it off the sub layer (called on the worker thread).</summary>
    public string GetTypeName() =>
      MappingModule.Current.MapAuthoringService.GetTypeNameFromLinkChartSubLayer(ProjectID, Map?.URI, URI);
  }
}
