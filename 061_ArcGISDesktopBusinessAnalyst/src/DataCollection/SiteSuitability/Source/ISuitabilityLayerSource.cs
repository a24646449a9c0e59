namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source
{
  /// <summary>
  /// The suitability analysis layer that the suitability pane works on: the project, the map and
  /// the layer that it was made from.
  /// </summary>
  internal interface ISuitabilityLayerSource
  {
    int ProjectID { get; }

    string MapUri { get; }

    string LayerUri { get; }

    bool IsGroupLayer { get; }
  }
}
