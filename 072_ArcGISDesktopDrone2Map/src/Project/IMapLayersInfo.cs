namespace ArcGIS.Desktop.Drone2Map.Project
{
  /// <summary>
  /// The group layer URIs that a project (or a batch project) keeps for one of its views.
  /// </summary>
  internal interface IMapLayersInfo
  {
    /// <summary>
    /// The view's map.
    /// </summary>
    string MapUri { get; }
  }
}
