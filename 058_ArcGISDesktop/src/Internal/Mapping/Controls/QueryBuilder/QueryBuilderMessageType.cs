namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Type of messages generated.
  /// </summary>
  public enum QueryBuilderMessageType
  {
    /// <summary>
    /// The warning message type
    /// </summary>
    Warning,
    /// <summary>
    /// The error message type
    /// </summary>
    Error
  }
}
