namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// States of the Query Builder IBaseExpressionClause.
  /// </summary>
  public enum QueryBuilderState
  {
    /// <summary>
    /// The un-initialized state
    /// </summary>
    UnInitialized,
    /// <summary>
    /// The initializing state
    /// </summary>
    Initializing,
    /// <summary>
    /// The error initializing state
    /// </summary>
    ErrorInitializing,
    /// <summary>
    /// The querying unique values state
    /// </summary>
    QueryingUniqueValues,
    /// <summary>
    /// The error querying unique values state
    /// </summary>
    ErrorQueryingUniqueValues,
    /// <summary>
    /// The validating state
    /// </summary>
    Validating,
    /// <summary>
    /// The error validating state
    /// </summary>
    ErrorValidating,
    /// <summary>
    /// The parsing expression state
    /// </summary>
    ParsingExpression,
    /// <summary>
    /// The error parsing expression state
    /// </summary>
    ErrorParsingExpression,
    /// <summary>
    /// The ready state
    /// </summary>
    Ready
  }
}
