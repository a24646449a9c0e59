using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  // The web map page's tree selection and the kind of map it shares: a web scene for a scene view, a web link chart for
  // a link chart, as the pane's current map view shows it.
  internal partial class WebMapViewModel
  {
    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();

    public bool IsScene => DockPaneVM?.CurrentMapView?.MapViewingMode is MapViewingMode.SceneLocal or MapViewingMode.SceneGlobal;

    public bool IsLinkChart => DockPaneVM?.CurrentMapView?.Map?.MapType == MapType.LinkChart;

    // The map it shares (the pane's current one, as above), the services that the web map's layers go to, the default tiling scheme of a scene or link
    // chart's services.
    private Map _activeMap => DockPaneVM?.CurrentMapView?.Map;
    public Map ActiveMap => _activeMap;
    public ObservableCollection<ServiceItemViewModel> ServiceItemsVM { get; } = new ObservableCollection<ServiceItemViewModel>();
    public string DefaultTilingSchemeName { get; set; }
    public string DefaultTilingSchemeFile { get; set; }

    // The web map that the page overwrites: its portal, its ID, its owner and the owner's folder, and whether the signed-in
    // user is not the owner.
    public string OverwrittenPortalURL { get; set; }
    public string OverwrittenItemID { get; set; }
    public string OverwrittenItemOwner { get; set; }
    public string OverwrittenItemOwnerFolder { get; set; }
    public bool NonOwnerOverwrite { get; set; }

    // How the web map's layers are shared (the configuration mode chosen), the layers' publishing settings as the
    // engine gives them and their rows, and whether the services keep the map's layer IDs.
    private WebMapConfigViewModel _selectedConfigMode;
    public WebMapConfigViewModel SelectedConfigMode { get => _selectedConfigMode; set => SetProperty(ref _selectedConfigMode, value); }
    public LayerConfigItems LayerConfigs { get; set; }
    public ObservableCollection<LayerConfigItemVM> LayerConfigsVM { get; } = new ObservableCollection<LayerConfigItemVM>();
    private bool _useServiceLayerIDs;
    public bool UseServiceLayerIDs { get => _useServiceLayerIDs; set => SetProperty(ref _useServiceLayerIDs, value); }

    // The layers whose service settings were changed on the page, the map's tables that stay local and those that go to
    // a service, and whether the services are being made now.
    private readonly System.Collections.Generic.List<Layer> _changedLayers = new System.Collections.Generic.List<Layer>();
    private readonly System.Collections.Generic.List<StandaloneTable> _localTables = new System.Collections.Generic.List<StandaloneTable>();
    private readonly System.Collections.Generic.List<StandaloneTable> _serviceTables = new System.Collections.Generic.List<StandaloneTable>();
    private bool _generatingServiceMap;

    // An overwrite: the groups the overwritten web map was shared with, its reserved keyword, whether the old map is
    // archived (where the portal can) and its forms kept, and whether the items it uses get the new sharing (their IDs
    // and owners, comma separated).
    private string _overwriteOrigSharedGroupIDs = string.Empty;
    public string OverwrittenItemReservedKeyword { get; set; }
    public bool SupportArchiveWebMap { get; set; }
    private bool _archiveWebMap;
    public bool ArchiveWebMap { get => _archiveWebMap; set => SetProperty(ref _archiveWebMap, value); }
    private bool _keepExistingForms;
    public bool KeepExistingForms { get => _keepExistingForms; set => SetProperty(ref _keepExistingForms, value); }
    public bool UpdateSharing { get; set; }
    public string UpdateSharingItemIDs { get; set; } = string.Empty;
    public string UpdateSharingItemOwners { get; set; } = string.Empty;

    // What the portal takes in a web map's services, by its version: big data (BDAW) layers from 10.1, NoSQL document
    // database and parquet layers and video services from 2025.2 (video sharing also needs the user's two video
    // privileges), the layers' CIM symbols except on a portal before 10.3 (or where the user avoids them).
    public bool IsBDAWSupported => DockPaneVM != null && DockPaneVM.PortalVersion >= new System.Version("10.1");
    public bool IsNoSQLDocDbSupported => DockPaneVM != null && DockPaneVM.PortalVersion >= new System.Version("2025.2");
    public bool IsParquetSupported => DockPaneVM != null && DockPaneVM.PortalVersion >= new System.Version("2025.2");
    public bool SupportVideoService => DockPaneVM != null && DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new System.Version("2025.2");
    public bool SupportShareVideoService => SupportVideoService && (DockPaneVM.UserPrivilege & 131072) != 0 && (DockPaneVM.UserPrivilege & 8388608) != 0;
    public bool SupportCIMSymbols => !OfflineServiceDefinition && DockPaneVM != null && !(DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new System.Version("10.3"));
    private bool _avoidWriteCIMSymbolsToWebMap;
    public bool AvoidWriteCIMSymbolsToWebMap { get => _avoidWriteCIMSymbolsToWebMap; set => SetProperty(ref _avoidWriteCIMSymbolsToWebMap, value); }

    // A web map shared from a basemap (its services then group tiles by base and reference layers).
    public bool IsBasemap => _activeMap?.MapType == MapType.Basemap;

    // Whether the overwrite can go ahead (same portal, an account that may update the item) and, where not, why.
    public bool ValidToOverwrite { get; set; } = true;
    private System.Windows.Visibility _showOverwriteError = System.Windows.Visibility.Collapsed;
    public System.Windows.Visibility ShowOverwriteError { get => _showOverwriteError; set => SetProperty(ref _showOverwriteError, value); }

    // The rows of the map's layers (each holding its sublayers' rows), with the service each layer goes to: read from
    // the map again, each classified by the engine and set for the chosen configuration mode. Point and point-like
    // layers go to feature services (scene services of their own are not offered here).
    public ObservableCollection<LayerItem> LayerItems { get; } = new ObservableCollection<LayerItem>();

    private async Task UpdateLayerItemsAsync()
    {
      LayerItems.Clear();
      if (_activeMap == null)
        return;
      bool isViewingModeSceneGlobal = DockPaneVM?.CurrentMapView?.MapViewingMode == MapViewingMode.SceneGlobal;
      foreach (var layer in _activeMap.Layers)
      {
        var layerItem = new LayerItem(layer);
        await LayerItem.InitialServiceTypeAsync(ProjectID, _activeMap.URI, layerItem, IsScene, IsBasemap, IsScene, false, false,
          IsBDAWSupported, isViewingModeSceneGlobal, IsNoSQLDocDbSupported);
        if (SelectedConfigMode != null)
          LayerItem.UpdateLayerServiceConfig(layerItem, SelectedConfigMode.ConfigMode, false, ServiceType.LayerServiceTypeUnsupportLayer,
            IsBDAWSupported, IsNoSQLDocDbSupported, IsParquetSupported);
        LayerItems.Add(layerItem);
      }
    }

    // The ground's elevation sources of a web scene that come from local data (their paths and mosaics) and those that
    // are services already, as the engine reads them; and whether the page is sharing now.
    private string[] _elevationDataPaths;
    private string[] _elevationDataMosaics;
    private string[] _existingElevationServices;
    private bool _isSharing;

    // Whether the web map makes services of its own (its services' tree is not empty).
    public bool HasSubService => ServiceItemsVM.Count > 0;

    // The configuration panel of a service of the web map: the service item it shows (the companion scene or map image
    // service's, where the item has one) and the web layer page that configures it, a video page for a video service.
    private TreeViewItemViewModel _selectedService;
    private bool _showConfig;
    public bool ShowConfig { get => _showConfig; set => SetProperty(ref _showConfig, value); }
    public bool ConfigVideoLayer { get; private set; }
    public WebLayerViewModel ServiceConfigVM { get; private set; }
    public PublishVideoServiceViewModel VideoServiceConfigVM { get; private set; }

    public async Task ShowWebLayerConfigForServiceItem(ServiceItemViewModel serviceItem)
    {
      if (serviceItem == null)
        return;
      _selectedService = serviceItem;
      var configService = serviceItem.SceneServiceVM ?? serviceItem.MapImageServiceVM ?? serviceItem;
      ConfigVideoLayer = configService.ItemType == ServiceItemType.ServiceItemTypeVideoService;
      bool initialized;
      if (ConfigVideoLayer)
      {
        VideoServiceConfigVM ??= new PublishVideoServiceViewModel();
        initialized = await VideoServiceConfigVM.InitAsync(true, false, configService, Overwrite, this);
      }
      else
      {
        ServiceConfigVM ??= new WebLayerViewModel();
        initialized = await ServiceConfigVM.InitAsync(true, false, configService, Overwrite, this);
      }
      ShowConfig = initialized;
    }

    // Starts the page on the pane's current map: a new web map (scene or link chart) named after it, its layers read into
    // services with their configurations and drafts, and the page's message.
    public async Task<bool> InitAsync()
    {
      if (SharingModule.GetActiveSharingSession() == null || _activeMap == null)
        return false;
      Reset();
      SetPackageType(esriPackageType.esriPackageType_WebMap);
      DisplayName = _activeMap.Name;
      CheckInMemoryDB();
      await UpdateViewingMode();
      UpdateSharingPaneMessage();
      IsModified = false;
      return true;
    }
  }
}
