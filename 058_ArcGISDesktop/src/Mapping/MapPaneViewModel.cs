using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map pane (esri_mapping_mapPane): shows a map in a map view that the mapping module makes
  /// from the pane's view state (the map's path and viewing mode). Its content id is the map's path,
  /// by which the program finds the pane of a map. While it is the active pane its view is the active
  /// map view; when it closes the program is told (MapClosedEvent).
  /// </summary>
  internal class MapPaneViewModel : ViewerPaneViewModel, IMapPane, IInternalMapPaneViewCore
  {
    private const string MapPaneActiveState = "esri_mapping_mapPaneActiveState";

    public MapPaneViewModel(CIMView cimView)
      : base(cimView)
    {
      ContentID = cimView?.ViewableObjectPath;
    }

    /// <summary>The pane's map view (null until the pane has made it).</summary>
    public MapViewInternal MapView => View as MapViewInternal;

    MapView IMapPane.MapView => MappingModule.Internal?.GetPublicMapView(MapView);

    CIMMapView IMapPane.ViewState => ViewState as CIMMapView;

    /// <summary>The view state as a project stores it: the map view's definition now.</summary>
    public override CIMView ViewState
    {
      get
      {
        if (_cimView is CIMMapView cimMapView)
        {
          MapView?.QueryDefinition(cimMapView);
          cimMapView.InstanceID = InstanceID;
        }
        return _cimView;
      }
    }

    /// <summary>The id of the map view's viewer (-1 without a view).</summary>
    public int GetViewerID() => MapView?.ViewerID ?? -1;

    /// <summary>The mapping module opens the map of the view state's path and makes the pane's view of it.</summary>
    public override async Task InitializeFromViewState()
    {
      var mapping = MappingModule.Internal;
      if (mapping == null || _cimView is not CIMMapView cimMapView || Project.Current == null)
        return;
      var map = await mapping.GetMapAsync(cimMapView.ViewableObjectPath);
      if (map == null)
        return;
      Caption = map.Name;
      View = mapping.CreateMapView(Project.Current.GetID(), map, cimMapView);
    }

    /// <summary>The view is shown: it becomes the active map view when the pane is the active pane.</summary>
    protected override Task OnViewInitialized()
    {
      MappingModule.Internal?.NotifyMapPaneInitialized(this);
      return Task.CompletedTask;
    }

    protected override void OnActivate(bool isActive)
    {
      if (!isActive)
      {
        State.Deactivate(MapPaneActiveState);
        return;
      }
      State.Activate(MapPaneActiveState);
      MappingModule.Internal?.NotifyMapPaneInitialized(this);
    }

    protected override void OnClosed()
    {
      var mapping = MappingModule.Internal;
      if (mapping != null && MapView != null && mapping.ActiveMapView == MapView)
        mapping.ActiveMapView = null;
      ArcGISMapClosingEvents.Publish(new ArcGISMapClosingEventArgs(MapView));
      MapClosedEvent.Publish(new MapClosedEventArgs(this));
      base.OnClosed();
    }
  }
}
