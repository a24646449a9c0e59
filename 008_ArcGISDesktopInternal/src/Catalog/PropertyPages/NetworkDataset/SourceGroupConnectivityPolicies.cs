namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Where an edge source of a connectivity group connects, with the values the engine's edge
  /// connectivity policy gives them.
  /// </summary>
  public enum EdgeSourceGroupConnectivityPolicy : short
  {
    AnyVertex = 0,
    EndVertex = 1,
  }

  /// <summary>Whether a junction source keeps or overrides the connectivity of the edges it joins.</summary>
  public enum JunctionSourceGroupConnectivityPolicy : short
  {
    Honor = 0,
    Override = 1,
  }
}
