/*
 * Bundles the result of a diagram element search as three read-only lists, one per element kind:
 * junctions, edges and containers. Instances can only be created inside the assembly. The lists
 * are kept exactly as passed in, so their contents, and whether they are null, depend on the code
 * that builds the result.
 */
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using Diag = System.Diagnostics;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Contains the results of a search (see Diagram class) on a diagram element feature classes.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  public sealed class DiagramElementQueryResult
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private System.Collections.Generic.IReadOnlyList<DiagramJunctionElement> _junctions;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private System.Collections.Generic.IReadOnlyList<DiagramEdgeElement> _edges;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private System.Collections.Generic.IReadOnlyList<DiagramContainerElement> _containers;

    /// <summary>
    /// The parameters are ordered junctions, edges, containers. The fields are assigned in a
    /// different order, but each value goes to its own matching field.
    /// </summary>
    internal DiagramElementQueryResult(System.Collections.Generic.IReadOnlyList<DiagramJunctionElement> junctions,
    System.Collections.Generic.IReadOnlyList<DiagramEdgeElement> edges,
    System.Collections.Generic.IReadOnlyList<DiagramContainerElement> containers)
    {
      this._edges = edges;
      this._junctions = junctions;
      this._containers = containers;
    }

    /// <summary>
    /// Returns the same list instance held since construction; no copy is made.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<DiagramJunctionElement> DiagramJunctionElements
    {
      get { return _junctions; }
    }

    public System.Collections.Generic.IReadOnlyList<DiagramEdgeElement> DiagramEdgeElements
    {
      get { return _edges; }
    }

    public System.Collections.Generic.IReadOnlyList<DiagramContainerElement> DiagramContainerElements
    {
      get { return _containers; }
    }
  }
}
