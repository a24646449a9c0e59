namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The columns of a document property query of DocumentPropertyQueryTypes.Text_Url_FileExtension, as
  /// the query helper returns them: the text, then the url and the file extension.
  /// </summary>
  public enum IndexOfDocumentPropertyQueryTypes
  {
    Text = 0,
    Url = 1,
    FileExtension = 2
  }
}
