namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Message with search result info.
  /// </summary>
  internal class SearchResultsMessage
  {
    /// <summary>
    /// Message
    /// </summary>
    public string Message { get; set; }
  }
}
