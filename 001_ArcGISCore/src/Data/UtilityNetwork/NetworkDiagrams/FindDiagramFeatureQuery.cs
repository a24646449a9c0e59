using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a query to find the diagram feature(s) corresponding to specific network row(s).
  /// </summary>
  public sealed class FindDiagramFeatureQuery
  {
    /// <summary>
    /// All the flags default to false, so only the direct diagram features are asked for unless the
    /// caller turns on aggregations, connectivity associations or structural attachments.
    /// </summary>
    public FindDiagramFeatureQuery()
    {
    }

    /// <summary>
    /// Gets or sets the IDs of the network rows for which to find corresponding diagram features.
    /// </summary>
    /// <remarks>This array must have at least one item.</remarks>
    public IReadOnlyList<Guid> NetworkRowGlobalIDs { get; set; }

    /// <summary>
    /// Gets or sets whether to add aggregations (if any) to the results.
    /// </summary>
    /// <value>If this setting is <see langword="true"/>, aggregation information is added as results of the find operation.</value>
    public bool AddAggregations { get; set; }

    /// <summary>
    /// Gets or sets whether to add connectivity associations (if any) to the results.
    /// </summary>
    /// <value>If this setting is <see langword="true"/>, connectivity association information is added as results of the find operation.</value>
    public bool AddConnectivityAssociations { get; set; }

    /// <summary>
    /// Gets or sets whether to add structural attachments (if any) to the results.
    /// </summary>
    /// <value>If this setting is <see langword="true"/>, structural attachment information is added as results of the find operation.</value>
    public bool AddStructuralAttachments { get; set; }
  }

}
