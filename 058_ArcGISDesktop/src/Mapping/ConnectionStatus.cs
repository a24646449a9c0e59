namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Whether a map member's data source could be opened (the engine reports 0 or 1).</summary>
  public enum ConnectionStatus
  {
    /// <summary>The data source is open.</summary>
    Connected = 0,
    /// <summary>The data source is open (the name one caller reads).</summary>
    OK = Connected,
    /// <summary>The data source is open (the name the network analyst layer's symbology reads).</summary>
    Valid = Connected,
    /// <summary>The data source could not be found or opened.</summary>
    Broken = 1,
    /// <summary>The data source could not be validated, the cause not known (the name the reports set and read).</summary>
    BrokenUnknownCause = Broken,
    /// <summary>There is no map member to ask.</summary>
    Invalid = 2,
    /// <summary>Not yet determined.</summary>
    Unknown = 3,
  }
}
