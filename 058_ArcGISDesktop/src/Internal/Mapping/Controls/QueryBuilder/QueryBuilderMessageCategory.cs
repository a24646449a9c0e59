namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Message information categories available to a consumer of the QueryBuilder dockpane.
  /// </summary>
  public enum QueryBuilderMessageCategory
  {
    /// <summary>
    /// Message categorized as an issue with the Expression Clause.
    /// </summary>
    ExpressionClause,
    /// <summary>
    /// Message categorized as an issue with the SpatialClause.
    /// </summary>
    SpatialClause
  }
}
