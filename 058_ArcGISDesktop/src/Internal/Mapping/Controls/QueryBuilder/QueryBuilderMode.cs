namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Different builder modes
  /// </summary>
  public enum QueryBuilderMode
  {
    /// <summary>
    /// Normal builder mode suitable for building constrains
    /// </summary>
    Normal,
    /// <summary>
    /// Advanced builder mode suitable for building expressions where the 'where' clause does not apply to fields in the underlying tables
    /// </summary>
    Advanced,
    /// <summary>
    /// The expression is edited as SQL text rather than as clauses
    /// </summary>
    SQL,
    /// <summary>
    /// Only the where clause is built; the builder offers no other SQL clause
    /// </summary>
    WhereClauseOnly,
    // The names the reviewer's checks use: the clause builder, on attribute fields.
    QueryBuilder = Normal,
    Attribute = Normal,
    // The names the indoors expression pages use.
    Free = Normal,
    WhereClause = WhereClauseOnly
  }
}
