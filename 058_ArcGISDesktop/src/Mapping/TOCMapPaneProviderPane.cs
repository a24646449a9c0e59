using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The base of the panes that show a map's content in their own way (link charts, timelines) and
  /// give the contents pane the contents of the map pane of their map. Such a pane goes with the map
  /// pane (it is a secondary pane, docked under the map view) unless the derived pane says otherwise.
  /// </summary>
  public abstract class TOCMapPaneProviderPane : TOCActiveMapViewProviderPane
  {
    /// <summary>Whether the pane goes with the map pane of its map, docked under its view.</summary>
    protected bool _dockUnderMapView;

    protected TOCMapPaneProviderPane(CIMView cimView)
      : base(cimView)
    {
    }

    public override bool Secondary => _dockUnderMapView;

    /// <summary>A map pane closed (the derived pane subscribes it when it follows map panes).</summary>
    protected virtual void OnMapClosedEvent(MapClosedEventArgs args) { }

    /// <summary>Properties of map members changed (the derived pane subscribes it when it follows them).</summary>
    protected virtual void OnMapMemberPropertyChangedEvent(MapMemberPropertiesChangedEventArgs args) { }

    /// <summary>Refreshes what the pane shows of its state; a pane with such state overrides it.</summary>
    protected virtual void OnUpdate() { }
  }
}
