namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Actions performed against the Query Expression.
  /// </summary>
  public enum QueryBuilderExpressionAction
  {
    /// <summary>
    /// The apply expression action
    /// </summary>
    ApplyExpression,
    /// <summary>
    /// The cancel expression action
    /// </summary>
    CancelExpression,
    /// <summary>
    /// The clear expression action
    /// </summary>
    ClearExpression,
    /// <summary>
    /// The remove expression action
    /// </summary>
    RemoveExpression,
    /// <summary>
    /// The clause removed action
    /// </summary>
    ClauseRemoved,
    /// <summary>
    /// The expression loaded action
    /// </summary>
    ExpressionLoaded,
    /// <summary>
    /// The expression modified action
    /// </summary>
    ExpressionModified,
    UpdateTextFromExpression,
    ButtonEvaluateClick,
    // The names the reviewer's checks use for applying the expression.
    Apply = ApplyExpression,
    Execute = ApplyExpression,
    // The layout panels' query actions (command parameters): the apply and remove buttons, the
    // builder cancelled and the expression removed.
    ApplyButton = ButtonEvaluateClick + 1,
    Cancelled,
    RemoveButton,
    Removed
  }
}
