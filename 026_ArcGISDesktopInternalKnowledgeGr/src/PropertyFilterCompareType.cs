namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How a property filter compares a property with its value.
  /// </summary>
  public enum PropertyFilterCompareType
  {
    Equal,
    NotEqual,
    GreaterOrEqual,
    Greater,
    LessOrEqual,
    Less,
    Contains,
    NotContains,
    StartsWith,
    NotStartsWith,
    EndsWith,
    NotEndsWith,
    IsNull,
    IsNotNull
  }

  /// <summary>
  /// How a property filter joins the filters before it.
  /// </summary>
  public enum PropertyFilterConditionType
  {
    And,
    Or
  }
}
