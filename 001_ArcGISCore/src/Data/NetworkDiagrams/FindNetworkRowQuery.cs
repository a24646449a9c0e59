using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The criteria used for finding network rows in a diagram.
  /// </summary>
  public sealed class FindNetworkRowQuery
  {
    /// <summary>
    /// Initializes an instance of <see cref="FindNetworkRowQuery"/>.
    /// </summary>
    public FindNetworkRowQuery()
    {

    }

    /// <summary>
    /// The list of network feature globalIDs.
    /// </summary>
    /// <remarks>
    /// <para>These globalIDs reference the network features that will participate in a NetworkRowQuery.</para>
    /// </remarks>
    public IReadOnlyList<Guid> DiagramFeatureGlobalIDs { get; set; }

    /// <summary>
    /// Indicates if include associated containment aggregation rows and 
    /// their related features and object classes.
    /// </summary>
    /// <value>
    /// The default value is <b>false</b>.
    /// </value>
    public bool AddAggregations { get; set; }
  }
}
