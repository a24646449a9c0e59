using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a query to find the network row(s) corresponding to specific diagram feature(s).
  /// </summary>
  public sealed class FindNetworkRowQuery
  {
    /// <summary>
    /// The GlobalID list starts as null and must be given at least one item before the query is
    /// used.
    /// </summary>
    public FindNetworkRowQuery()
    {
    }

    /// <summary>
    /// Gets or sets the IDs of the diagram features for which to find corresponding network rows.
    /// </summary>
    /// <remarks>This array must have at least one item.</remarks>
    public IReadOnlyList<Guid> DiagramFeatureGlobalIDs { get; set; }

    /// <summary>
    /// Gets or sets whether to add aggregations (if any) to the results.
    /// </summary>
    /// <value>If this setting is <see langword="true"/>, aggregation information is added as results of the find operation.</value>
    public bool AddAggregations { get; set; }
  }

}
