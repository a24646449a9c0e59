/*
 * Dock pane that holds a MeasurementResultsViewModel and forwards results, selections and
 * notifications to it. InitializeAsync(mapView) creates or resets that child only when the map URI
 * or current project ID differs from the last recorded pair, then records the new pair. Adding
 * results or showing a notification first activates the pane if it is hidden. Handlers subscribed
 * in the framework InitializeAsync are removed in UninitializeAsync. Table-of-contents and
 * active-view events are used only in the Pro or AllSource run modes, and closing or removing a
 * map hides the pane.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  internal class MeasurementResultsDockPaneViewModel : DockPane
  {
    private MeasurementResultsViewModel _msResultsVM;
    public MeasurementResultsViewModel MeasurementResultsVM
    {
      get => _msResultsVM;
      protected set => SetProperty(ref _msResultsVM, value, () => MeasurementResultsVM);
    }

    /// <summary>
    /// The subscribe and unsubscribe blocks test the same two run modes, so each handler added here
    /// is removed in UninitializeAsync.
    /// </summary>
    protected override Task InitializeAsync()
    {
      if (DataSourcesRasterUtils.IsRunningAsPro || DataSourcesRasterUtils.IsRunningAsAllSource)
      {
        TOCSelectionChangedEvent.Subscribe(OnLayerSelectionChanged, false);
        ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);
      }
      MapClosedEvent.Subscribe(OnMapClosed, false);
      MapRemovedEvent.Subscribe(OnMapRemoved, false);
      return base.InitializeAsync();
    }
    /// <summary>
    /// The method is async void because it overrides a void method; overlays are cleared first,
    /// then the selection.
    /// </summary>
    protected override async void OnHidden()
    {
      await MensurationManager.ClearMeasurementOverlaysAsync();
      MeasurementResultsVM?.ClearSelection();
    }
    /// <summary>
    /// Activation is forwarded only while the pane is not visible and the run mode is not
    /// Drone2Map.
    /// </summary>
    protected override void OnActivate(bool isActive)
    {
      if (IsVisible) return;
      if (DataSourcesRasterUtils.IsRunningAsDrone2Map) return;
      MeasurementResultsVM?.Activate(isActive);
    }
    protected override Task UninitializeAsync()
    {
      MeasurementResultsVM?.Uninitialize();
      if (DataSourcesRasterUtils.IsRunningAsPro || DataSourcesRasterUtils.IsRunningAsAllSource)
      {
        ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
        TOCSelectionChangedEvent.Unsubscribe(OnLayerSelectionChanged);
      }
      MapClosedEvent.Unsubscribe(OnMapClosed);
      MapRemovedEvent.Unsubscribe(OnMapRemoved);
      return base.UninitializeAsync();
    }
    /// <summary>
    /// Creates the child view model only if none exists; because the method is virtual, a derived
    /// class can supply a different one.
    /// </summary>
    protected virtual void CreateMeasurementResultsViewModel()
    {
      if (MeasurementResultsVM == null)
        MeasurementResultsVM = new MeasurementResultsViewModel();
    }
    internal Task InitializeAsync(MapViewInternal mapView)
    {
      if (mapView == null)
        return Task.CompletedTask;
      // Example: a second call with the same map in the same project returns here, so the existing
      // results are kept.
      if (ActiveMapURI == mapView.MapURI && CurrentProjectID == Project.Current.GetID())
        return Task.CompletedTask;

      // An existing child is not replaced; the same instance is disposed and then reinitialized
      // for the new map.
      if (MeasurementResultsVM == null)
        CreateMeasurementResultsViewModel();
      else
        MeasurementResultsVM.Dispose();
      ActiveMapURI = mapView.MapURI;
      CurrentProjectID = Project.Current.GetID();

      return MeasurementResultsVM.InitializeAsync(mapView);
    }

    /// <summary>
    /// Together with ActiveMapURI, records the map and project that the child view model was last
    /// initialized for.
    /// </summary>
    private int CurrentProjectID { get; set; } = -1;
    public string ActiveMapURI { get; private set; } = string.Empty;

    internal void SelectResult(IMeasurementResultInterop result)
    {
      if (result == null)
        return;
      MeasurementResultsVM?.SelectResult(result);
    }
    internal void SelectDistanceResult(IMeasurementResultInterop[] results)
    {
      if (results == null)
        return;
      MeasurementResultsVM?.SelectDistanceResult(results);
    }
    internal void AddMeasurementResults(IMeasurementResultInterop[] measurementResults, Layer layer = null)
    {
      // Activate shows the pane before results are added.
      if (!IsVisible)
        Activate();
      MeasurementResultsVM?.AddMeasurementResults(measurementResults, layer);
    }
    internal void AddDistanceMeasurementResults(IMeasurementResultInterop[] measurementResults, Layer layer = null)
    {
      if (!IsVisible)
        Activate();
      MeasurementResultsVM?.AddDistanceMeasurementResults(measurementResults, layer);
    }

    internal void ShowNotification(MessageType msgType, string msgText)
    {
      if (string.IsNullOrEmpty(msgText))
        return;
      if (!this.IsVisible)
        this.Activate();
      MeasurementResultsVM?.ShowNotification(msgType, msgText);
    }

    private void OnLayerSelectionChanged(MapViewEventArgs e)
    {
      if (e == null)
        return;
      // Of the event arguments, only the map view is used; the layer comes from the module's most
      // recently selected raster layer.
      MeasurementResultsVM?.SwitchToLayer(e.MapView, DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer);
    }
    /// <summary>
    /// Map switches are ignored while the pane is hidden. Exceptions go to
    /// OrthoUtils.ProcessException because they cannot reach the caller of an async void handler.
    /// </summary>
    private async void OnMapChanged(ActiveMapViewChangedEventArgs e)
    {
      if (e == null || !IsVisible)
        return;
      try
      {
        var mv = e.IncomingView;
        if (mv == null)
          return;

        if (MeasurementResultsVM != null)
          await MeasurementResultsVM.SwitchToMapAsync(DataSourcesRasterModule.MappingInternal.GetInternalMapView(mv));
      }
      catch (System.Exception ex)
      {
        OrthoUtils.ProcessException(nameof(MeasurementResultsDockPaneViewModel), nameof(OnMapChanged), ex);
      }
    }

    /// <summary>
    /// The event arguments are not examined, so removing any map hides the pane.
    /// </summary>
    private void OnMapRemoved(MapRemovedEventArgs e)
    {
      Hide();
    }

    private void OnMapClosed(MapClosedEventArgs e)
    {
      Hide();
    }
  }
}
