using System.Collections.Generic;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Represents a diagram subset. One or more of its properties must be assigned non-null and non-empty values 
  /// before it is passed to a <see cref="NetworkDiagram.IsolateSubset(NetworkDiagramSubset)"/> operation.
  /// </summary>
  public sealed class NetworkDiagramSubset
  {
    #region constructors
    /// <summary>
    /// Constructs a new network diagram subset definition.
    /// </summary>
    public NetworkDiagramSubset()
    {
    }
    #endregion constructors

    #region public properties
    /// <summary>
    /// Gets or sets the diagram junction elements to include in the subset.
    /// </summary>
    public IEnumerable<DiagramJunctionElement> DiagramJunctionElements { get; set; }

    /// <summary>
    /// Gets or sets the diagram edge elements to include in the subset.
    /// </summary>
    public IEnumerable<DiagramEdgeElement> DiagramEdgeElements { get; set; }

    /// <summary>
    /// Gets or sets the diagram container elements to include in the subset.
    /// </summary>
    public IEnumerable<DiagramContainerElement> DiagramContainerElements { get; set; }
    #endregion public properties
  }
}
