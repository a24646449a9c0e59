namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Whether a map member's data source could be opened.</summary>
  public enum ConnectionStatus
  {
    /// <summary>The data source is open.</summary>
    OK = 0,
    /// <summary>The data source could not be found or opened.</summary>
    Broken = 1,
  }
}
