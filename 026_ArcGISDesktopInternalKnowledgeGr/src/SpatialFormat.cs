namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How a loaded table gives the location of its rows: not at all, in a geometry column or in
  /// coordinate columns.
  /// </summary>
  public enum SpatialFormat
  {
    None,
    Geometry,
    Coordinates
  }
}
