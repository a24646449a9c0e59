namespace ArcGIS.Core.Data.NetworkDiagrams
{
  // Kinds the native diagram engine passes as integers. Their native values are not given in
  // the code: the members are numbered from 0.

  /// <summary>The kind of a diagram flag.</summary>
  public enum NetworkDiagramFlagType
  {
  }

  /// <summary>How network elements are aggregated in a diagram.</summary>
  public enum NetworkDiagramAggregationType
  {
  }

  /// <summary>Who may see and change a diagram.</summary>
  public enum NetworkDiagramAccessType
  {
    Public = 0
  }

  /// <summary>How far a diagram is extended.</summary>
  public enum NetworkDiagramExtendType
  {
    FrontierJunctionsOnly = 0
  }

  /// <summary>Whether a diagram is consistent with the network.</summary>
  public enum NetworkDiagramConsistencyState
  {
  }
}
