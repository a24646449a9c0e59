using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing
{
  // The web layer page's request state (what SetInputParams keeps) and the layers and tables that it shares.
  internal partial class WebLayerViewModel
  {
    protected Map _activeMap;
    protected string _manifestPath;
    protected string _targeServer;
    protected string _targetServerUrl;

    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();

    public ObservableCollection<LayerItem> LayerItems { get; } = new ObservableCollection<LayerItem>();
    public ObservableCollection<TableItem> TableItems { get; } = new ObservableCollection<TableItem>();

    // The item that the page overwrites: its portal, its ID and thumbnail, its owner (and whether the signed-in user is
    // not the owner), the account that opened it, the server service's URL.
    public string OverwrittenPortalURL { get; set; }
    public string OverwriteItemItemID { get; set; }
    public string OverwriteItemThumbnailUrl { get; set; }
    public string OverwrittenItemOwner { get; set; }
    public bool NonOwnerOverwrite { get; set; }
    public string OverwrittenAccount { get; set; }
    public string OverwrittenServerServiceURL { get; set; }

    // The layers' publishing settings as the engine gives them, and whether the services keep the map's layer IDs.
    public LayerConfigItems LayerConfigs { get; set; }
    private bool _useServiceLayerIDs;
    public bool UseServiceLayerIDs { get => _useServiceLayerIDs; set => SetProperty(ref _useServiceLayerIDs, value); }

    // The cache's draft: the hosted tile layer's, else the map image or image service's.
    private FacadeManifest CacheManifest => HostedTileService ? _tileManifest : (_dynamicManifest ?? _imageManifest);

    // The cache's first and last scale levels as its draft selects them (-1 without a draft), and those of the cached
    // service that an overwrite keeps.
    public int MinScaleLevel => CacheManifest?.GetMinSelectedScaleLevel() ?? -1;
    public int MaxScaleLevel => CacheManifest?.GetMaxSelectedScaleLevel() ?? -1;
    public int ServiceMinScaleLevel => _overwriteCachedMapImageServiceMinScaleLevel;
    public int ServiceMaxScaleLevel => _overwriteCachedMapImageServiceMaxScaleLevel;

    // An overwrite keeps the service's existing map cache, as the service's draft says.
    public bool KeepExistingMapCache
    {
      get => (_dynamicManifest ?? _imageManifest)?.GetSVCManifest()?.KeepExistingMapCache == true;
      set
      {
        var svcManifest = (_dynamicManifest ?? _imageManifest)?.GetSVCManifest();
        if (svcManifest == null)
          return;
        svcManifest.KeepExistingMapCache = value;
        NotifyPropertyChanged(nameof(KeepExistingMapCache));
      }
    }
    public bool IsOverwriteCachedMapImageServiceAndKeepExistingMapCache => IsOverwriteCachedMapImageService && KeepExistingMapCache;

    // The active sharing session, which holds the page's service configurations.
    protected SharingSession SharingSession => SharingModule.GetActiveSharingSession();

    public bool ConfigOnly { get; set; }
    public bool SelectionOnly { get; set; }

    private bool _isScene, _isLinkChart;
    public bool IsScene { get => _isScene; set => SetProperty(ref _isScene, value); }
    public bool IsLinkChart { get => _isLinkChart; set => SetProperty(ref _isLinkChart, value); }

    // The pane's tabs for a web layer: general, configuration and content (the messages tab is added when sharing runs).
    public virtual ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        if (_panelHeader == null || _panelHeader.Count == 0)
          _panelHeader = new ObservableCollection<PanelHeader> { new PanelHeader { Text = Resources.General },
            new PanelHeader { Text = Resources.Configuration }, new PanelHeader { Text = Resources.Content } };
        return _panelHeader;
      }
    }

    public virtual string FinishSharingMessage => SaveServiceDefinition ? Resources.FinishStaging : SharingPaneViewRes.FinishPublishing;
    public virtual string PublishButtonText => SharingPaneViewRes.Publish;
    protected virtual SharingInfo GetUpdatedSharingInfo(SharingInfo sharingInfo) => sharingInfo;
    protected virtual string GetConfigPropertyTitle() => Resources.ShowFeatureServiceProperties;

    // The properties panel of one kind of the service (or of one of its server object extensions, by its type name):
    // titled by the page's properties for the service itself, by the extension's name for an extension.
    public void ShowWebLayerProperties(WebLayerItemType itemType, string soeName)
    {
      CurrentConfigType = itemType;
      CurrentSOEType = itemType == WebLayerItemType.WebLayerItemTypeCustomSOE ? soeName : null;
      ConfigPropertyTitle = itemType switch
      {
        WebLayerItemType.WebLayerItemTypeCustomSOE => CurrentSOEVM?.DisplayName ?? soeName,
        WebLayerItemType.WebLayerItemTypeFeature or WebLayerItemType.WebLayerItemTypeMapImage or WebLayerItemType.WebLayerItemTypeMapService => GetConfigPropertyTitle(),
        _ => SharingPaneViewRes.Properties
      };
      NotifyPropertyChanged(nameof(ConfigPropertyTitle));
      ShowProperties = true;
    }

    // The messages on tables that a hosted service takes (and their server object extensions).
    private string _hostedTableMessage;
    private string _hostedTableSOEMessage;

    // Where a cache is built: the map's extent, or the extent of an area of interest (the features of one of the map's
    // polygon feature classes, listed by their layers), and whether the page warns that the chosen area is not valid.
    private ExtentOption _extentOption = ExtentOption.UseMapExtent;
    public ExtentOption ExtentOption
    {
      get => _extentOption;
      set { if (SetProperty(ref _extentOption, value)) UpdateValidAOICacheWarning(); }
    }
    private Visibility _validAreaofInterest = Visibility.Collapsed;
    public Visibility ValidAreaofInterest { get => _validAreaofInterest; set => SetProperty(ref _validAreaofInterest, value); }
    public System.Collections.Generic.List<SelectionItemViewMode> AreaOfInterestList { get; } = new System.Collections.Generic.List<SelectionItemViewMode>();
    private SelectionItemViewMode _areaofInterestSelectedItem;
    public SelectionItemViewMode AreaofInterestSelectedItem
    {
      get => _areaofInterestSelectedItem;
      set { if (SetProperty(ref _areaofInterestSelectedItem, value)) UpdateValidAOICacheWarning(); }
    }

    protected async System.Threading.Tasks.Task GetAreaOfInterestList()
    {
      AreaOfInterestList.Clear();
      if (_activeMap != null)
      {
        var polygonLayers = _activeMap.GetLayersAsFlattenedList().OfType<FeatureLayer>()
          .Where(l => l.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon).ToList();
        var areas = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => polygonLayers
          .Select(l => (l.Name, Path: l.GetPath()))
          .Where(a => a.Path != null)
          .Select(a => new SelectionItemViewMode(a.Name, a.Path.IsFile ? a.Path.LocalPath : a.Path.OriginalString))
          .ToList());
        AreaOfInterestList.AddRange(areas);
      }
      NotifyPropertyChanged(nameof(AreaOfInterestList));
    }

    // A cached (tile) service whose tiling scheme is in another coordinate system than the map: the page warns that the
    // tiles will not line up with the map's other layers.
    private void CheckWebTileLayerMismatchSpatialRef()
    {
      ShowWebTileLayerMismatchSpatialRef = Visibility.Collapsed;
      if (!HostedTileService && !(DynamicMapService && DrawServiceOption != DrawingOption.DrawDynamically))
        return;
      var tilingSpatialReference = GetCurrentManifest()?.GetSVCManifest()?.CacheSchema?.TileCacheInfo?.SpatialReference;
      var mapSpatialReference = _activeMap?.SpatialReference;
      if (tilingSpatialReference == null || mapSpatialReference == null || tilingSpatialReference.WKID == 0)
        return;
      bool matches = tilingSpatialReference.WKID == mapSpatialReference.Wkid || tilingSpatialReference.LatestWKID == mapSpatialReference.Wkid
        || tilingSpatialReference.WKID == mapSpatialReference.LatestWkid || tilingSpatialReference.LatestWKID == mapSpatialReference.LatestWkid;
      if (!matches)
        ShowWebTileLayerMismatchSpatialRef = Visibility.Visible;
    }

    // Before the map image service's draft is saved: each server extension of the service is on as the page has it
    // (the inverse of PopulateMapImageServiceConfigurationPropertiesAsync); an extension the draft lacks stays absent.
    private void UpdateDynamicServerExtensions()
    {
      if (_dynamicManifest == null)
        return;
      void SetEnabled(string extensionName, bool enabled)
      {
        var extension = _dynamicManifest.GetExtension(extensionName);
        if (extension != null)
          extension.Enabled = enabled;
      }
      SetEnabled(FeatureServerExtension, EnableByRefFeature);
      SetEnabled(WMSServerExtension, _wmsEnabled);
      SetEnabled(WFSServerExtension, _wfsEnabled);
      SetEnabled(WCSServerExtension, _wcsEnabled);
      SetEnabled(OGCServerExtension, _ogcEnabled);
      SetEnabled(KMLServerExtension, _kmlEnabled);
      SetEnabled(NAServerExtension, NAEnabled);
      SetEnabled(LRServerExtension, _lrEnabled);
      SetEnabled(VersionManagementServerExtension, _versionManagementEnabled);
      SetEnabled(DRServerExtension, _drEnabled);
      SetEnabled(ValidationServerExtension, _validationEnabled);
    }

    // Before the feature service's draft is saved: its OGC features extension is on as the page has it.
    private void UpdateFeatureServiceOGCService()
    {
      var extension = _featureManifest?.GetExtension(OGCServerExtension);
      if (extension != null)
        extension.Enabled = _ogcEnabled;
    }

    // Whether the standalone server the page publishes to asks for a PKI client certificate; whether the page shows why
    // the overwrite can't go ahead; the signed-in user and organization when the page was set up.
    public bool PKIStandaloneServer { get; set; }
    private Visibility _showOverwriteError = Visibility.Collapsed;
    public Visibility ShowOverwriteError { get => _showOverwriteError; set => SetProperty(ref _showOverwriteError, value); }
    private string _previousUser;
    private string _previousUserOrg;

    // The shared service's REST URL and its item's link (a default message until a share gives them), whether the page
    // is reading its layers again, and the save-a-service-definition option's tooltip (why it is off, where it is).
    private string _restURL;
    public string RestURL { get => _restURL; set => SetProperty(ref _restURL, value); }
    private string _linkURL;
    public string LinkURL { get => _linkURL; set => SetProperty(ref _linkURL, value); }
    private bool _isRefreshing;
    public bool IsRefreshing { get => _isRefreshing; set => SetProperty(ref _isRefreshing, value); }
    private string _saveSDTooltip;
    public string SaveSDTooltip { get => _saveSDTooltip; set => SetProperty(ref _saveSDTooltip, value); }

    // Whether the page shows that the name is not valid.
    private Visibility _validName = Visibility.Collapsed;
    public Visibility ValidName { get => _validName; set => SetProperty(ref _validName, value); }

    // The page's message on where the shared web layer is managed, and the analyze button's tooltip (the reason it is
    // off, where it is).
    public string ManageWebURLMessage => SharingPaneViewRes.ManageWebLayerMessage;
    public string AnalyzeTooltip => EnableAnalyzeShare ? SharingPaneViewRes.Analyze : GetDisabledTooltip();

    // Hides the last job's success and error messages.
    protected void HideJobMessage()
    {
      ShowSuccess = Visibility.Collapsed;
      ShowError = Visibility.Collapsed;
    }

    // The session's sharing record for the web layer: the item's name (in its folder) and title, summary and tags, the
    // project and map it comes from and the view; unless only analyzing, the staging folder. Then the page's own
    // settings (GetUpdatedSharingInfo). False without a session or a staging folder.
    protected bool UpdateSharingInfo(bool analyzeOnly)
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return false;
      SharingInfo sharingInfo = sharingSession.SharingInfo;
      string validName = SharingUtilities.UpdateFileName(Name);
      sharingInfo.webItemName = Folder.Length > 0 ? Folder + "\\" + validName : validName;
      sharingInfo.webItemTitle = Name;
      sharingInfo.summary = Summary ?? string.Empty;
      sharingInfo.tags = GetTags();
      sharingInfo.originalAPRX = ArcGIS.Desktop.Core.Project.Current.PhysicalPath;
      sharingInfo.map20CIMPath = _activeMap?.URI ?? string.Empty;
      sharingInfo.viewerID = _currentViewerID;
      if (!analyzeOnly && !ArcGIS.Desktop.Internal.Core.LocationOptionsManager.GetStagingLocation(ref sharingInfo.stagingFolder, true, true))
        return false;
      sharingSession.SharingInfo = GetUpdatedSharingInfo(sharingInfo);
      return true;
    }

    // The service's name on the server (whitespace and characters a name can't hold replaced), in the server folder
    // where the service kind goes in one.
    protected string GetFullName(bool checkForFolder)
    {
      string serviceName = SharingUtilities.UpdateFileName(Name, true);
      return checkForFolder && !string.IsNullOrEmpty(ServerFolder) ? ServerFolder + "/" + serviceName : serviceName;
    }

    // Back from the properties panel to the page.
    public void GoBackToWebLayer()
    {
      ShowProperties = false;
      CurrentSOEType = null;
    }

    // Offline service definitions need no portal; otherwise the first failing portal check sets the pane's message.
    public virtual void UpdateSharingPaneMessage()
    {
      ShowSharingPaneErrorMessage = Visibility.Collapsed;
      if (!OfflineServiceDefinition && !DockPaneVM.IsPortal)
        SetSharingPaneErrorMessage(Resources.ShareUnsupportedPortalTooltip);
      else if (!OfflineServiceDefinition && DockPaneVM.IsReadOnlyPortal)
        SetSharingPaneErrorMessage(Resources.ReadOnlyPortalTooltip);
      UpdateShareStatus();
    }

    // The kinds of service the page shares, the manifest of each, and the configuration state that its pieces read
    // (each over the field that the page's main piece keeps).
    public bool DynamicMapService => _dynamicMapService;
    public FacadeManifest DynamicManifest => _dynamicManifest;
    public bool VectorTileService => _vectorTileService;
    public bool ImageService { get => _imageService; set => SetProperty(ref _imageService, value); }
    public ObservableCollection<TilingSchemaViewModel> TilingSchemaList => _tilingSchemaList ??= new ObservableCollection<TilingSchemaViewModel>();
    public bool SceneService => _sceneService;
    public bool FeatureService => _featureService;
    public bool ElevationService { get => _elevationService; set => SetProperty(ref _elevationService, value); }
    public TilingSchemaViewModel SelectedTilingSchema { get => _selectedTilingSchema; set => SetProperty(ref _selectedTilingSchema, value); }
    public bool HostedTileService => _hostedTileService;
    public bool Tiles3DService { get => _3dTilesService; set => SetProperty(ref _3dTilesService, value); }
    public bool InitializedManifest { get => _initializedManifest; set => SetProperty(ref _initializedManifest, value); }
    public FacadeManifest ImageServiceManifest => _imageManifest;
    public ObservableCollection<LayerConfigItemVM> LayerConfigsVM => _layerConfigsVM ??= new ObservableCollection<LayerConfigItemVM>();
    public FacadeManifest FeatureManifest => _featureManifest;
    public LayerConfigItemVM SelectedLayerConfig { get => _selectedLayerConfig; set => SetProperty(ref _selectedLayerConfig, value); }
    public FacadeManifest VectorTileManifest => _vectorTileManifest;
    public Map ActiveMap => _activeMap;
    public int SceneConfigTabIndex { get => _sceneConfigTabIndex; set => SetProperty(ref _sceneConfigTabIndex, value); }
    public string SelectedTilingSchemaName { get => _selectedTilingSchemaName; set => SetProperty(ref _selectedTilingSchemaName, value); }
    public ObservableCollection<ServiceItemBaseViewModel> NewServiceItem => _newServiceItem ??= new ObservableCollection<ServiceItemBaseViewModel>();
    public FacadeManifest TileManifest => _tileManifest;
    public bool IsLocalScene { get => _isLocalScene; set => SetProperty(ref _isLocalScene, value); }
    public bool ShowProperties { get => _showProperties; set => SetProperty(ref _showProperties, value); }
    public bool ManualBuildSceneCache { get => _manualBuildSceneCache; set => SetProperty(ref _manualBuildSceneCache, value); }
    public bool IsOverwriteCachedMapImageService => _isOverwriteCachedMapImageService;
    public int VectorTileConfigTabIndex { get => _vectorTileConfigTabIndex; set => SetProperty(ref _vectorTileConfigTabIndex, value); }
    public bool ShowConfig { get => _showConfig; set => SetProperty(ref _showConfig, value); }
    public bool ValidToOverwrite { get => _validToOverwrite; set => SetProperty(ref _validToOverwrite, value); }
    public bool AutoBuildSceneCache { get => _autoBuildSceneCache; set => SetProperty(ref _autoBuildSceneCache, value); }
    public ObservableCollection<LayerConfigItem> PolygonLayerConfigs => _polygonLayerConfigs ??= new ObservableCollection<LayerConfigItem>();
    public ObservableCollection<LayerConfigItem> PointLayerConfigs => _pointLayerConfigs ??= new ObservableCollection<LayerConfigItem>();
    public ObservableCollection<LayerConfigItem> LineLayerConfigs => _lineLayerConfigs ??= new ObservableCollection<LayerConfigItem>();
    public FacadeManifest ElevationServiceManifest => _elevationManifest;

    private CacheOption _cacheOption;
    public CacheOption CacheOption { get => _cacheOption; set => SetProperty(ref _cacheOption, value); }

    // What the shared scene layer is (its source and kind), set when the layers are read and cleared with the page.
    public bool Is3DMultiPatch { get; set; }
    public bool IsCADMultipatch { get; set; }
    public bool Is3DObject { get; set; }
    public bool Is3DLine { get; set; }
    public bool Is3DPoint { get; set; }
    public bool Is3DPolygon { get; set; }
    public bool IsPointCloud { get; set; }
    public bool Is3DBuilding { get; set; }
    public bool Is3DVoxel { get; set; }
    public bool IsIntegratedMesh { get; set; }
    public bool IsGaussianSplat { get; set; }
    public bool IsTiles3DLayer { get; set; }
    public bool IsShareSLPK { get; set; }
    public long SLPKFileSize { get; set; } = -1;
    public bool SceneOnly { get; set; }
    public bool For3DNonSceneOnly { get; set; }
    public bool IsOnlyHostedService { get; set; }
  }

  // The tabs of the web layer page's configuration (WebLayerConfigTabIndex): the advanced settings first, then the
  // layers' properties.
  internal enum WebLayerConfigTab
  {
    Advanced = 0,
    Properties = 1
  }
}
