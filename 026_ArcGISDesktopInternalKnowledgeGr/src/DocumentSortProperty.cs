namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The document property to sort on
  /// </summary>
  internal enum DocumentSortProperty
  {
    #region Values
    /// <summary>
    /// Sort documents by name
    /// </summary>
    DocumentName,
    /// <summary>
    /// Sort documents by type
    /// </summary>
    DocumentContentType
    #endregion
  }
}
