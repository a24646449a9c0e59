namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{

  /// <summary>
  /// Standard list of document properties.
  /// </summary>
  /// <remarks>Do not remove or change the order of these items.</remarks>
  public enum DocumentPropertyEnum
  {
    #region Values
    /// <summary>
    /// The content type of the document.
    /// </summary>
    ContentType,

    /// <summary>
    /// The file extension of the document, such as pdf or txt.
    /// </summary>
    FileExtension,

    /// <summary>
    /// Keywords that are associated with the document.
    /// </summary>
    Keywords,

    /// <summary>
    /// Metadata describing the file.
    /// </summary>
    Metadata,

    /// <summary>
    /// The name of the file.
    /// </summary>
    Name,

    /// <summary>
    /// The title or name of the document.
    /// </summary>
    Title,

    /// <summary>
    /// The actual text of the document (or a subset of the document).
    /// </summary>
    Text,

    /// <summary>
    /// The network path to the resource.
    /// </summary>
    Url,

    /// <summary>
    /// A geometry that is associated with the document.
    /// </summary>
    Geometry
    #endregion
  }
}
