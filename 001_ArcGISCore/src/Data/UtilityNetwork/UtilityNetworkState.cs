using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Represents the current state of a utility network topology.
  /// </summary>
  public sealed class UtilityNetworkState
  {
    /// <summary>
    /// The raw counts are kept but only exposed as booleans, so callers see whether errors exist
    /// but never how many.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly long _numberOfErrors;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly long _numberOfDirtyAreas;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isNetworkTopologyEnabled;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly DateTime _lastConsistentMoment;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly DateTime _lastUpdateIsConnectedMoment;

    /// <summary>
    /// Values are stored as given; nothing checks for negative counts or the kind of the DateTime
    /// values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetworkState(long numberOfErrors, 
      long numberOfDirtyAreas, 
      bool isNetworkTopologyEnabled, 
      DateTime lastConsistentMoment, 
      DateTime lastUpdateIsConnectedMoment)
    {
      _numberOfErrors = numberOfErrors;
      _numberOfDirtyAreas = numberOfDirtyAreas;
      _isNetworkTopologyEnabled = isNetworkTopologyEnabled;
      _lastConsistentMoment = lastConsistentMoment;
      _lastUpdateIsConnectedMoment = lastUpdateIsConnectedMoment;
    }

    /// <summary>
    /// Indicates whether the topology has errors.
    /// </summary>
    public bool HasErrors => _numberOfErrors > 0;

    /// <summary>
    /// Indicates whether the topology has dirty areas.
    /// </summary>
    /// <remarks>
    /// A dirty area is an area in which edits have occurred that have not been verified for topology inconsistencies.
    /// </remarks>
    public bool HasDirtyAreas => _numberOfDirtyAreas > 0;

    /// <summary>
    /// Indicates whether the utility network topology is enabled.
    /// </summary>
    public bool IsNetworkTopologyEnabled => _isNetworkTopologyEnabled;

    /// <summary>
    /// The date and time of the last instance where the topology completely validated without any errors.
    /// </summary>
    public DateTime LastConsistentMoment => _lastConsistentMoment;

    /// <summary>
    /// The last date and time when the dirty areas were updated.
    /// </summary>
    public DateTime LastUpdateIsConnectedMoment => _lastUpdateIsConnectedMoment;
  }
}
