using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  // The web map page's services as its steps read them: the draft a new service starts from, what the services need of
  // the portal and its federated servers, their names, the layers shared with everyone, the page's tabs and the
  // configuration modes it offers.
  internal partial class WebMapViewModel
  {
    // The kinds of federated server that the web map's new services need (set with the page's content).
    private bool _hasElevationService;
    private bool _needFederatedImageServer;
    private bool _needFederatedMapServer;
    private bool _needFederatedMapAndImageServer;
    private bool _needFederatedMapOrImageServer;

    private ObservableCollection<PanelHeader> _panelHeader;

    // The pane's tabs for a web map: general, configuration and content (the messages tab is added when sharing runs).
    public ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        if (_panelHeader == null || _panelHeader.Count == 0)
          _panelHeader = new ObservableCollection<PanelHeader> { new PanelHeader { Text = Resources.General },
            new PanelHeader { Text = Resources.Configuration }, new PanelHeader { Text = Resources.Content } };
        return _panelHeader;
      }
    }

    // The ways the web map's layers may be shared, one a configuration mode.
    private ObservableCollection<WebMapConfigViewModel> _configurationModeItems;
    public ObservableCollection<WebMapConfigViewModel> ConfigurationModeItems =>
      _configurationModeItems ??= new ObservableCollection<WebMapConfigViewModel>(
        Enum.GetValues<ConfigurationMode>().Select(mode => new WebMapConfigViewModel(mode, string.Empty, mode.ToString(), mode.ToString(), string.Empty, string.Empty)));

    // Some of the map's layers stay local (they go to no service of the web map).
    public bool HasLocalLayer => LayerItems.Any(item => item.LayerServiceType == ServiceType.LayerServiceTypeUnsupportLayer);

    private System.Collections.Generic.IEnumerable<ServiceItemViewModel> NewServices => ServiceItemsVM.Where(item => item.IsValid && !item.ExistService);

    // A web map that makes no service of its own needs no publishing privilege.
    private bool IsNoPublishWebMap() => !NewServices.Any();

    // Hosted services (feature, tile, scene, elevation and hosted map image layers) need the portal's hosting server.
    private bool IsWebMapNeedHostServer() => NewServices.Any(item => item.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer
      || item.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer || item.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer
      || item.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer || item.ItemType == ServiceItemType.ServiceItemTypeHostedMapService);

    // Another service of the web map already takes the name.
    public bool IsWebLayerNameInUse(ServiceItemViewModel serviceItem, string name) =>
      ServiceItemsVM.Any(item => item != serviceItem && string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));

    // A new feature service that allows editing (other than adding only) can't be shared with everyone on a portal of
    // 8.3 and later.
    private bool HasInvalidPublicLayer(bool showMessage)
    {
      if (!DockPaneVM.Everyone || DockPaneVM.PortalVersion < new Version("8.3"))
        return false;
      var invalid = NewServices.Where(item => item.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer && item.ServiceManifest != null
        && item.ServiceManifest.GetCapabilities(string.Empty).Any(c => c.enabled && (c.name == "Update" || c.name == "Delete"))).ToList();
      if (invalid.Count > 0 && showMessage)
        Framework.Dialogs.MessageBox.Show(Resources.PublicDataCollectionExistItemEnableShareErrorMessage + "\n\n" + string.Join("\n", invalid.Select(item => item.Name)));
      return invalid.Count > 0;
    }

    // The page's content after its layers or services changed: the kinds of federated server that the new services need,
    // and the messages and share status that follow from them.
    public void UpdateContent()
    {
      _hasElevationService = NewServices.Any(item => item.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer);
      bool mapServer = NewServices.Any(item => item.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer || item.ItemType == ServiceItemType.ServiceItemTypeWMSLayer
        || item.ItemType == ServiceItemType.ServiceItemTypeKMLLayer);
      bool imageServer = NewServices.Any(item => item.ItemType == ServiceItemType.ServiceItemTypeImageServiceLayer);
      _needFederatedMapAndImageServer = mapServer && imageServer;
      _needFederatedMapServer = mapServer && !imageServer;
      _needFederatedImageServer = imageServer && !mapServer;
      _needFederatedMapOrImageServer = NewServices.Any(item => item.ItemType == ServiceItemType.ServiceItemTypeVectorTileServiceLayer && item.IsEdit);
      NotifyPropertyChanged(nameof(HasSubService));
      UpdateSharingPaneMessage();
      UpdateShareStatus();
    }

    // The analyzer's solution for a service whose layer IDs clash: the service's layers take IDs of their own (its draft
    // stops using the map's layer IDs) and the draft is saved.
    public Task<bool> AutoAssignLayerIDs(ServiceItemViewModel serviceItem)
    {
      var manifest = serviceItem?.ServiceManifest;
      if (manifest == null || !manifest.SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "false"))
        return Task.FromResult(false);
      return Task.FromResult(manifest.SaveManifest(serviceItem.ManifestPath));
    }

    // The draft of a new service of the web map, made by the engine from the map's layers that go to it.
    private async Task CreateDefaultManifest(ServiceItemViewModel serviceItem)
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null || serviceItem == null || _activeMap == null)
        return;
      string layerList = string.Join("|", serviceItem.Children.OfType<ServiceLayerItemViewModel>().Where(child => child.layer != null).Select(child => child.layer.URI));
      string tableList = string.Join("|", serviceItem.Children.OfType<ServiceLayerItemViewModel>().Where(child => child.table != null).Select(child => child.table.URI));
      var (serviceType, serverType) = serviceItem.ItemType switch
      {
        ServiceItemType.ServiceItemTypeWebTileLayer => (eSVCServiceType.MapServer, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline),
        ServiceItemType.ServiceItemTypeWebSceneLayer => (eSVCServiceType.SceneServer, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline),
        ServiceItemType.ServiceItemTypeVectorTileServiceLayer => (eSVCServiceType.VectorTileServer, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline),
        ServiceItemType.ServiceItemTypeElevationServiceLayer => (eSVCServiceType.ImageServer, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline),
        ServiceItemType.ServiceItemTypeImageServiceLayer => (eSVCServiceType.ImageServer, GISClient.esriSVCServerType.esriSVCServerType_FullServer),
        ServiceItemType.ServiceItemTypeMapImageLayer => (eSVCServiceType.MapServer, GISClient.esriSVCServerType.esriSVCServerType_FullServer),
        _ => (eSVCServiceType.FeatureServer, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline),
      };
      int connectionID = serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer ? GetServerConnectionID() : 0;
      var result = await sharingSession.GetServiceConfiguration(serviceItem.ManifestPath, serviceType, serviceItem.SubType, serverType, connectionID,
        _activeMap.URI, layerList, tableList, serviceItem.Name, DefaultTilingSchemeFile, false, true, -1, true,
        DockPaneVM.CurrentMapView?.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal);
      if (result == null)
        return;
      serviceItem.ServiceManifest = result.Item1;
      serviceItem.ManifestPath = result.Item2;
    }
  }

  internal partial class ServiceItemViewModel
  {
    // The service's layer rows take the layers' publishing settings as the engine gives them again.
    public void UpdateServiceLayerConfigs(LayerConfigItems layerConfigs)
    {
      foreach (var child in Children.OfType<ServiceLayerItemViewModel>())
        child.LayerConfigs = layerConfigs;
    }
  }
}
