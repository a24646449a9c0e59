namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// What a query builder control shows and how it behaves; set by the view model that hosts it
  /// before the control is shown. The name, where one is given, tells the control's settings
  /// (its field settings) apart from other query builders'.
  /// </summary>
  public class QueryBuilderControlInternalOptions
  {
    public QueryBuilderControlInternalOptions(string name = null)
    {
      Name = name;
    }

    public string Name { get; }

    /// <summary>
    /// The word the control uses for the expression in place of "query".
    /// </summary>
    public string AlternateQueryName { get; set; }

    public bool ShowApplyButton { get; set; }

    public bool ShowCancelButton { get; set; } = true;

    public bool ShowLoadButton { get; set; } = true;

    public bool ShowSaveButton { get; set; } = true;

    public bool ShowSQLToggleButton { get; set; } = true;

    public bool ShowCreateNewExpressionInSQLMenuItem { get; set; } = true;

    public bool ShowAddExpressionFromFileMenuItem { get; set; } = true;

    public bool ShowFieldSettings { get; set; }

    public bool ShowStartPage { get; set; } = true;

    /// <summary>
    /// An empty expression opens with a new clause being edited.
    /// </summary>
    public bool AddEmptyExpressionInEditMode { get; set; }

    /// <summary>
    /// Without a source the control stays in clause mode instead of switching to SQL.
    /// </summary>
    public bool KeepNormalModeOnNullSource { get; set; }

    public bool KeepInEditModeWithStartupPage { get; set; }

    /// <summary>
    /// The mode the control takes whatever the expression's; null leaves the expression's mode.
    /// </summary>
    public QueryBuilderMode? OverrideQueryBuilderMode { get; set; }
  }
}
