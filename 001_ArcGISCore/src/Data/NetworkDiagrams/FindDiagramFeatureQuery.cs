using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The criteria used for finding diagram features in a diagram.
  /// </summary>
  public sealed class FindDiagramFeatureQuery
  {
    /// <summary>
    /// Initializes an instance of <see cref="FindDiagramFeatureQuery"/>.
    /// </summary>
    public FindDiagramFeatureQuery()
    {
    }

    /// <summary>
    /// The list of network feature globalIDs.
    /// </summary>
    public IReadOnlyList<Guid> NetworkRowGlobalIDs { get; set; }

    /// <summary>
    /// Indicates if include associated containment aggregation rows and 
    /// their related features and object classes.
    /// </summary>
    /// <value>
    /// The default value is <b>false</b>.
    /// </value>
    public bool AddAggregations { get; set; }

    /// <summary>
    /// Indicates if the query should expand the associations to include more network elements.
    /// </summary>
    /// <value>
    /// The default value is <b>false</b>.
    /// </value>
    /// <remarks>
    /// Any network element that is connected by an association is added to the query.
    /// </remarks>
    public bool AddConnectivityAssociations { get; set; }

    /// <summary>
    /// Indicates if the query should expand the structural attachments to include more network elements.
    /// </summary>
    /// <value>
    /// The default value is <b>false</b>.
    /// </value>
    /// <remarks>
    /// Any network element that is connected by a structural attachment is added to the query.
    /// </remarks>
    public bool AddStructuralAttachments { get; set; }
  }
}
