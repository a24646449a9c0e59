namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Known list of meta steps used in progressor steps as the process works.
  /// </summary>
  public enum FindPathMetaStep
  {
    /// <summary>
    /// Initialize the algorithm
    /// </summary>
    Initialize,

    /// <summary>
    /// Query for all nodes and edges within the diameter.
    /// </summary>
    Query_nodes_within_diameter,

    /// <summary>
    /// Compute shortest paths using given groups as source and target.
    /// </summary>
    Compute_shortest_paths,

    /// <summary>
    /// Update the Link Chart graph as needed.
    /// </summary>
    Update_Link_Chart_Graph,

    /// <summary>
    /// Finalize the results
    /// </summary>
    Finalize,
  }
}
