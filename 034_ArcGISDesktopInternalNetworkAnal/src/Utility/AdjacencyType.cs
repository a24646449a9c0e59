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
    Interior = 5,
    /// <summary>The first edge of a turn whose edges make a cycle (no edge ends the turn).</summary>
    Start_Cycle = 6
  }
}
