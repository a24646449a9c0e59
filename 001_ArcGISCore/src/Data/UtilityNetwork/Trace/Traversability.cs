using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Provides traversability options.
  /// </summary>
  /// <remarks>
  /// Use <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.Traversability.Scope"/> to specify if junctions, edges or both should be traversable.
  /// </remarks>
  public sealed class Traversability
  {
    #region constructor

    /// <summary>
    /// Hidden from the editor and internal, so instances come only from the library. Scope defaults
    /// to junctions and edges, while Barriers and FunctionBarriers stay null until set.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Traversability()
    {
      Scope = TraversabilityScope.JunctionsAndEdges;
    }

    #endregion

    #region public properties

    /// <summary> 
    /// Gets or sets barrier conditions.
    /// </summary>
    /// <returns>A <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.Condition" />  representing the barrier conditions.  The default is <c>Null</c>.</returns>
    public Condition Barriers { get; set; }

    /// <summary>
    /// Gets or sets traversability scope.
    /// </summary>
    /// <value>The scope of traversability.  Sets if junctions, edges or both should be traversable.
    /// The default is <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope.JunctionsAndEdges"/>.
    /// </value>
    public TraversabilityScope Scope { get; set; }

    /// <summary>
    /// Gets or sets function barriers.
    /// </summary>
    /// <returns>A list of <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.FunctionBarrier" />  representing the function barriers.</returns>
    public IReadOnlyList<FunctionBarrier> FunctionBarriers { get; set; }
    #endregion
  }
}
