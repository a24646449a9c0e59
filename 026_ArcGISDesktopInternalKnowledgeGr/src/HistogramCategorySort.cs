namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Specifies the options for sorting the values by which the category is grouping in a KG histogram
  /// </summary>
  public enum HistogramCategorySort
  {
    #region Values
    /// <summary>
    /// Specifies that the category should be sorted in ascending order by count
    /// </summary>
    CountAsc = 0,
    /// <summary>
    /// Specifies that the category should be sorted in descending order by count
    /// </summary>
    CountDesc = 1,
    /// <summary>
    /// Specifies that the category should be sorted in ascending order by value name
    /// </summary>
    AlphaAsc = 2,
    /// <summary>
    /// Specifies that the category should be sorted in descending order by value name
    /// </summary>
    AlphaDesc = 3
    #endregion
  }
}
