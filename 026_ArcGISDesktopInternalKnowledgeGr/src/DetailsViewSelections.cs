namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Defines what types of data can be represented in the Details View
  /// </summary>
  public enum DetailsViewSelections
  {
    #region Values
    /// <summary>
    /// Select entties in the details view
    /// </summary>
    Entities = 0,
    /// <summary>
    /// Select relationships in the details view 
    /// </summary>
    Relationships = 1,
    /// <summary>
    /// Select provenances in the details view 
    /// </summary>
    Provenance = 2,
    /// <summary>
    /// mixed type
    /// </summary>
    Mixed = 3,
    #endregion
  }
}
