namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Possible values for how to query documents
  /// </summary>
  public enum DocumentPropertyQueryTypes
  {
    #region Values
    /// <summary>
    /// Query only for FileExtension and Url
    /// </summary>
    Url_FileExtension = 0,
    /// <summary>
    /// Query for Text, FileExtension and Url
    /// </summary>
    Text_Url_FileExtension = 1
    #endregion
  }
}
