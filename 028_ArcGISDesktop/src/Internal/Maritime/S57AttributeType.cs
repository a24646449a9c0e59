namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// S57 attribute category
  /// </summary>
  internal enum S57AttributeType
  {
    /// <summary>
    /// Enumerated or named
    /// </summary>
    Enumerated = 0,
    /// <summary>
    /// List such as 23,24,34
    /// </summary>
    List = 1,
    /// <summary>
    /// Float
    /// </summary>
    Float = 2,
    /// <summary>
    /// Integer
    /// </summary>
    Integer = 3,
    /// <summary>
    /// Coded String
    /// </summary>
    CodedString = 4,
    /// <summary>
    /// Free text
    /// </summary>
    FreeText = 5,
    /// <summary>
    /// Some other category that we do not understand
    /// </summary>
    Other = 6
  }
}
