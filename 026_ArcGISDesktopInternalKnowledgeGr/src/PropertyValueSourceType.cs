namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Where the value of a property being loaded or set comes from.
  /// </summary>
  public enum PropertyValueSourceType
  {
    /// <summary>A value typed in.</summary>
    IsValue,

    /// <summary>A column of the source table.</summary>
    IsColumn,

    /// <summary>An expression evaluated on each row.</summary>
    IsExpression,

    /// <summary>A value looked up from another type.</summary>
    IsTypeLookup
  }
}
