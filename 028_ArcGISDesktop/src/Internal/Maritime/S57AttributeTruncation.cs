namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Describes if and how the attribute value should be truncated.
  /// </summary>
  internal enum S57AttributeTruncation
  {
    /// <summary>
    /// No truncation required
    /// </summary>
    None = 0,
    /// <summary>
    /// Truncate the value
    /// </summary>
    Truncate = 1,
    /// <summary>
    /// Round the value
    /// </summary>
    Round = 2
  }
}
