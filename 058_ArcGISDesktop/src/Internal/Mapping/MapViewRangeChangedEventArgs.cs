using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Carries the range a map view now shows, and whether that range is excluded rather than
  /// included.
  /// </summary>
  public class MapViewRangeChangedEventArgs : MapViewEventArgs
  {
    /// <summary>
    /// The range object is stored as given, so later changes to it by the publisher are seen by
    /// subscribers.
    /// </summary>
    public MapViewRangeChangedEventArgs(MapView mapView, CIMRange currentRange, bool isExclusion) : base(mapView)
    {
      this.CurrentRange = currentRange;
      this.IsExclusion = isExclusion;
    }

    /// <summary>
    /// The current range of the map view.
    /// </summary>
    public CIMRange CurrentRange { get; private set; }

    /// <summary>
    /// Indicates if the range is an exclusion.
    /// </summary>
    public bool IsExclusion { get; private set; }
  }
}
