namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Specifies the the types of values to be used when styling values for the KGHisogram.
  /// Value: This is the value of the schema query and is the number of instances of the assign type that meet the schema query.
  /// SelectedValue: The value of the selected instances of entities or relationships in the map.
  /// HighlightedValue: The value of the highlighted instances of the entities or relationships in the map.
  /// </summary>
  public enum HistogramValueTypes
  {
    #region Values
    /// <summary>
    /// Specifies the value of the schema query and is the number of instances of the assign type that meet the schema query
    /// </summary>
    Value = 0,

    /// <summary>
    /// Specifies the value of the selected instances of entities or relationships in the map
    /// </summary>
    SelectedValue = 1,

    /// <summary>
    /// Specifies the value of the highlighted instances of the entities or relationships in the map
    /// </summary>
    HighlightedValue = 2
    #endregion
  }
}
