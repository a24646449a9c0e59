namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Whether a map member's data source could be opened.</summary>
  public enum ConnectionStatus
  {
    /// <summary>Not yet determined (the default, which readers resolve when first asked).</summary>
    Unknown = 0,
    /// <summary>The data source is open.</summary>
    Connected = 1,
    /// <summary>The data source is open (the name one caller reads).</summary>
    OK = Connected,
    /// <summary>The data source could not be found or opened.</summary>
    Broken = 2,
    /// <summary>There is no map member to ask.</summary>
    Invalid = 3,
  }
}
