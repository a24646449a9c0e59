/*
 * Dock pane view model that shows image support data for the first selected layer of the active
 * map view. RefreshAsync reads the layer definition on the worker thread, extracts its data
 * connection XML and hands that XML to the inner ImageSupportDataViewModel. It then reruns any
 * pending search. A version counter is bumped on every refresh and selection change, and each
 * await is followed by a check, so an outdated refresh stops before marking data as loaded. While
 * the pane is visible it listens for table-of-contents selection changes, and it refreshes only
 * when exactly one layer is selected.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  internal class ImageSupportDataDockPaneViewModel : DockPane
  {
    /// <summary>
    /// Show does nothing if the pane manager finds no pane under this ID.
    /// </summary>
    private const string _dockPaneID = "esri_datasourcesraster_imageSupportDataDockPane";
    private ImageSupportDataViewModel _imageSupportDataViewModel;
    private bool _dataSourceIsLoaded;
    private string _mapName = "";
    private string _layerName = "";
    private string _dataConnectionXml = "";
    /// <summary>
    /// Each RefreshAsync and each selection change increments this; a refresh holding an older
    /// value abandons its remaining steps.
    /// </summary>
    private int _refreshVersion;

    /// <summary>
    /// Provides the ViewModel for the ImageSupportDataDockPane
    /// </summary>
    protected ImageSupportDataDockPaneViewModel()
    {
      // Create a ViewModel for the Image Support Data Dock Pane
      _imageSupportDataViewModel = new ImageSupportDataViewModel(null);
    }

    /// <summary>
    /// Called when the dock pane is initialized.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // Populates the pane once at initialization so the labels reflect the current selection.
      await RefreshAsync();
    }

    /// <summary>
    /// Resets the dock pane's labels.
    /// </summary>
    private void ResetInfo()
    {
      // "-" placeholders mark that no layer is being shown.
      MapName = "-";
      LayerName = "-";
      _imageSupportDataViewModel.DataSourceIsLoaded = false;
      _imageSupportDataViewModel.DataSourceStatus = LocalResources.ImageSupportDataResources.NoLayerSelectedMessage;
    }

    /// <summary>
    /// Refreshes the view model's Image Support Data information.
    /// </summary>
    protected async Task RefreshAsync()
    {
      // Example: refresh A captures 3, then a selection change raises the counter to 4; when A
      // resumes after an await, 3 != 4, so it returns and leaves DataSourceIsLoaded false.
      int version = ++_refreshVersion;
      if (AreNoLayersSelected())
      {
        DataSourceIsLoaded = false;
        ResetInfo();
        return;
      }
      // Cleared before loading so the view reports not loaded until every step below completes.
      DataSourceIsLoaded = false;

      var mapView = MapView.Active;
      // With no active map view the labels are left unchanged rather than reset.
      if (mapView == null)
        return;

      var _selectedLayers = new System.Collections.Generic.List<Layer>(mapView.GetSelectedLayers());
      if (_selectedLayers == null || _selectedLayers.Count == 0)
      {
        DataSourceIsLoaded = false;
        ResetInfo();
        return;
      }
      // When several layers are selected, only the first one is shown here.
      Layer selectedLayer = _selectedLayers[0];
      MapName = mapView.Map.Name;
      LayerName = selectedLayer.Name;

      // The layer definition is read inside QueuedTask, which runs the call on the ArcGIS Pro
      // worker thread as the framework requires.
      CIMBaseLayer cimLayerDef = await QueuedTask.Run(() =>
      {
        return selectedLayer.GetDefinition();
      });
      // A newer refresh or selection change started during the await, so this result is discarded.
      if (version != _refreshVersion)
        return;

      var dataConnectionXml = await ImageSupportDataUtilities.GetDataConnectionXmlFromLayer(cimLayerDef);
      if (version != _refreshVersion)
        return;
      DataConnectionXml = dataConnectionXml;

      // Initialize the Image Support Data information
      await _imageSupportDataViewModel.InitializeImageSupportDataAsync(DataConnectionXml);
      if (version != _refreshVersion)
        return;
      // Reapplies an existing search term to the newly loaded data; null or whitespace-only text
      // skips the search.
      if (_imageSupportDataViewModel.SearchText?.Trim().Length > 0)
        await this.Search();
      if (version != _refreshVersion)
        return;

      // Reached only when no newer refresh started during any of the awaits above.
      DataSourceIsLoaded = true;
    }

    /// <summary>
    /// Called when the dock pane is uninitialized.
    /// </summary>
    protected override async Task UninitializeAsync()
    {
      await base.UninitializeAsync();

      // The null-conditional call keeps teardown from failing if the inner view model was replaced
      // by null through the setter.
      _imageSupportDataViewModel?.Uninitialize();
    }

    /// <summary>
    /// Shows the dock pane.
    /// </summary>
    internal static void Show()
    {
      var pane = FrameworkApplication.DockPaneManager.Find(_dockPaneID);
      if (pane == null)
        return;

      pane.Activate();
    }

    /// <summary>
    /// Refreshes the view model's info based on visibility.
    /// </summary>
    protected override async void OnShow(bool visible)
    {
      // Set up tracking of new Selection.
      if (visible)
      {
        await RefreshAsync();
        // Subscribes after the refresh and unsubscribes when the pane is hidden, so selection
        // changes are tracked only while the pane is visible.
        if (DataSourcesRasterModule.MappingInternal.ActiveTOC?.SelectedLayers is System.Collections.Specialized.INotifyCollectionChanged shownLayers)
          shownLayers.CollectionChanged += SelectedLayersChanged;
      }
      else if (DataSourcesRasterModule.MappingInternal.ActiveTOC?.SelectedLayers is System.Collections.Specialized.INotifyCollectionChanged hiddenLayers)
        hiddenLayers.CollectionChanged -= SelectedLayersChanged;
    }

    /// <summary>
    /// Returns whether no layers are selected.
    /// </summary>
    /// <returns></returns>
    private static bool AreNoLayersSelected()
    {
      // True when any link of the map view and table-of-contents chain is missing or the selection
      // is empty.
      return DataSourcesRasterModule.MappingInternal.ActiveMapView == null ||
             DataSourcesRasterModule.MappingInternal.ActiveTOC == null ||
             DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers == null ||
             DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 0;
    }

    /// <summary>
    /// Set the layer when the selection changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void SelectedLayersChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Invalidates any in-flight refresh, including on the early-return paths that start no new
      // refresh.
      _refreshVersion++;
      ResetInfo();
      if (AreNoLayersSelected())
      {
        DataSourceIsLoaded = false;
        _imageSupportDataViewModel.DataSourceIsLoaded = false;
        return;
      }

      // With a multiple selection the pane shows nothing rather than the first layer.
      if (DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers != null &&
          DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 1)
      {
        DataSourceIsLoaded = false;
        _imageSupportDataViewModel.DataSourceIsLoaded = false;
        return;
      }

      // Exactly one layer is selected at this point.
      await RefreshAsync();
    }

    public bool DataSourceIsLoaded
    {
      get => _dataSourceIsLoaded;
      // SetProperty stores the value and raises change notification for binding.
      set => SetProperty(ref _dataSourceIsLoaded, value, () => DataSourceIsLoaded);
    }
    public string MapName
    {
      get => _mapName;
      set => SetProperty(ref _mapName, value, () => MapName);
    }
    public string LayerName
    {
      get => _layerName;
      set => SetProperty(ref _layerName, value, () => LayerName);
    }
    public string DataConnectionXml
    {
      get => _dataConnectionXml;
      set => SetProperty(ref _dataConnectionXml, value, () => DataConnectionXml);
    }

    #region Data Binding / Initialization
    public NotificationInfo NotificationInfo { get; private set; }
    /// <summary>
    /// NotificationInfo is created lazily, and its visibility follows whether the message is
    /// non-blank. The explicit notification is needed because an existing object is mutated rather
    /// than replaced.
    /// </summary>
    private void ShowNotification(Desktop.Internal.Framework.Controls.MessageType msgType, string message)
    {
      if (NotificationInfo == null)
      {
        NotificationInfo = new NotificationInfo(true);
      }
      NotificationInfo.Type = msgType;
      NotificationInfo.Message = message;
      NotificationInfo.IsVisible = !string.IsNullOrWhiteSpace(message);
      NotifyPropertyChanged(nameof(NotificationInfo));
    }
    #endregion

    /// <summary>
    /// Member of the <see cref="ImageSupportDataViewModel"/> exposed for XAML binding.
    /// </summary>
    public ImageSupportDataViewModel ImageSupportDataViewModel
    {
      get => _imageSupportDataViewModel;
      set => SetProperty(ref _imageSupportDataViewModel, value, () => this.ImageSupportDataViewModel);
    }

    /// <summary>
    /// Exposed for XAML Search TextBox event handler.
    /// </summary>
    /// <returns></returns>
    public async Task Search()
    {
      // Delegates to the inner view model, which holds the search text and results.
      await _imageSupportDataViewModel.Search();
    }
  }
}
