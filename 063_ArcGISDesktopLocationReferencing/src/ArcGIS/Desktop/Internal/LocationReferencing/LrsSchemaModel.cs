namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>The root of the LRS hierarchy tree: the LRS dataset itself.</summary>
  internal class LrsModel
  {
    /// <summary>The LRS dataset's name.</summary>
    internal string Name { get; set; }
    internal bool ConflictPreventionEnabled { get; set; }
    internal int CalibrationPointServiceLayerId { get; set; }
  }

  internal enum NetworkType
  {
    NonLineNetwork,
    LineNetwork,
    DerivedNetwork
  }

  /// <summary>An LRS network of the hierarchy (the base object of a network node).</summary>
  internal class Network
  {
    internal int NetworkId { get; set; }
    internal NetworkType Type { get; set; }
    /// <summary>The number of decimals the network's measures are shown with.</summary>
    internal int MeasuresDisplayPrecision { get; set; }

    /// <summary>A line network's routes belong to lines.</summary>
    internal bool SupportsLines() => Type == NetworkType.LineNetwork;
  }

  /// <summary>An address schema class of the hierarchy.</summary>
  internal class AddressClass
  {
  }

  internal enum EventType
  {
    PointEvent,
    LineEvent,
    LineEventSpanningRoutes
  }

  internal enum EventReferenceOffsetType
  {
    None,
    Station
  }

  /// <summary>An LRS event table of the hierarchy (the base object of an event table node).</summary>
  internal class EventTable
  {
    internal EventType Type { get; set; }
    internal EventReferenceOffsetType ReferenceOffsetType { get; set; }
    /// <summary>False for an external event (virtual or in another database).</summary>
    internal bool IsLocal { get; set; }
    internal bool IsVirtualEvent { get; set; }
    internal bool CanSpanRoutes => Type == EventType.LineEventSpanningRoutes;
  }
}
