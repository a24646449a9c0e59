namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Whether a map member's data source could be opened.</summary>
  public enum ConnectionStatus
  {
    /// <summary>The data source is open.</summary>
    Connected = 0,
    /// <summary>The data source is open (the name one caller reads).</summary>
    OK = Connected,
    /// <summary>The data source could not be found or opened.</summary>
    Broken = 1,
  }
}
