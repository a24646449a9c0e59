using System.Collections.Generic;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Restricts a search or selection by attribute: a where clause, the fields to fetch, object
  /// ids, and clauses before and after the query. Plain values: it is turned into a native filter
  /// (InternalQueryFilter) only when a query runs.
  /// </summary>
  public class QueryFilter
  {
    /// <summary>The where clause; empty for all rows.</summary>
    public string WhereClause { get; set; } = "";

    /// <summary>The comma-separated fields to fetch; "*" for all.</summary>
    public string SubFields { get; set; } = "*";

    /// <summary>A clause before the query, such as DISTINCT.</summary>
    public string PrefixClause { get; set; } = "";

    /// <summary>A clause after the query, such as ORDER BY.</summary>
    public string PostfixClause { get; set; } = "";

    /// <summary>The object ids the result is restricted to; empty for no restriction.</summary>
    public IReadOnlyList<long> ObjectIDs { get; set; } = new List<long>(0).AsReadOnly();

    /// <summary>The spatial reference the shapes are returned in; null for that of the data.</summary>
    public SpatialReference OutputSpatialReference { get; set; }

    /// <summary>The number of rows skipped before the first one returned.</summary>
    public int Offset { get; set; }

    /// <summary>The largest number of rows returned; 0 for no limit.</summary>
    public int RowCount { get; set; }
  }

  /// <summary>
  /// A query filter that also restricts the rows by their shape's spatial relationship to a
  /// geometry.
  /// </summary>
  public class SpatialQueryFilter : QueryFilter
  {
    /// <summary>The geometry the shapes are compared with.</summary>
    public Geometry.Geometry FilterGeometry { get; set; }

    /// <summary>The relationship the shapes must have with FilterGeometry.</summary>
    public SpatialRelationship SpatialRelationship { get; set; } = SpatialRelationship.Undefined;

    /// <summary>A 9-character relation matrix, for SpatialRelationship.Relation.</summary>
    public string SpatialRelationshipDescription { get; set; } = "";

    /// <summary>Whether the spatial or the attribute part of the query runs first.</summary>
    public SearchOrder SearchOrder { get; set; }
  }
}
