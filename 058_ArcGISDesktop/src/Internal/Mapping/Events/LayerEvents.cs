using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Internal class to pass on information about Layer events.
  /// </summary>
  public interface IInternalLayerEventsArgs
  {
    /// <summary>
    /// Source layer container with the layer added/removed etc.
    /// </summary>
    ILayerContainerInternal SourceContainer { get; set; }

    /// <summary>
    /// Internal knowledge of the layer removal being filter removal.
    /// </summary>
    bool IsCheckRemovedFloorFilter { get; set; }
  }

  /// <summary>
  /// Interface to hide MapViewCIMSelectionChangedEventArgs implementation
  /// </summary>
  public interface IMapSelectionChangedEventArgsEx
  {
    /// <summary>
    /// This value can be compared to a known value to ignore certain selection changes.
    /// </summary>
    string SelectionIdentifier { get; }
  }
}
