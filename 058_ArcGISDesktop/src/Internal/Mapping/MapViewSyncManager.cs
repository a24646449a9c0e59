using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Keeps the map views in step: whether their time cursors move together. A change is announced
  /// through <see cref="CursorSyncChangedEvent"/>.
  /// </summary>
  internal sealed class MapViewSyncManager
  {
    private bool _enableCursorSync;

    internal static MapViewSyncManager Manager { get; } = new MapViewSyncManager();

    private MapViewSyncManager() { }

    internal bool EnableCursorSync
    {
      get => _enableCursorSync;
      set
      {
        if (_enableCursorSync == value)
          return;
        _enableCursorSync = value;
        CursorSyncChangedEvent.Publish(new CursorSyncChangedEventArgs(value));
      }
    }
  }
}
