namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Zero means no adjacency; BothStartAndEnd differs from Start or End alone.
  /// </summary>
  public enum AdjacencyType
  {
    None = 0,
    At = 1,
    Start = 2,
    End = 3,
    BothStartAndEnd = 4,
    Interior = 5
  }
}
