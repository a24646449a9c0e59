using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// A service of the sharing pane's service tree, with the settings that its configuration page keeps for it
  /// (its manifest, folders, tiling scheme, connection) while the web map's services are configured one by one.
  /// </summary>
  internal partial class ServiceItemViewModel : ServiceItemBaseViewModel
  {
    public ServiceItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded, string name,
      ServiceItemType itemType, string portalFolder = "", string serverFolder = "", string manifestPath = "")
      : base(root, parent, isExpanded)
    {
      Name = name;
      ItemType = itemType;
      PortalFolder = portalFolder;
      ServerFolder = serverFolder;
      ManifestPath = manifestPath;
    }

    public string TypeName { get; set; }
    public string SubType { get; set; }
    public string ServiceURI { get; set; }

    /// <summary>False when the service can't be published as configured; only valid services are staged.</summary>
    public bool IsValid { get; set; } = true;

    /// <summary>True when the service stands on the server already (it is referenced, not published).</summary>
    public bool ExistService { get; set; }

    public FacadeManifest ServiceManifest { get; set; }
    public string ManifestPath { get; set; }
    public string PortalFolder { get; set; }
    public int PortalFolderSelectedIndex { get; set; } = -1;
    public string ServerFolder { get; set; }
    public int ServerFolderSelectedIndex { get; set; } = -1;

    /// <summary>The federated server the service goes to; -1 when none is chosen.</summary>
    public int ConnectionID { get; set; } = -1;

    public bool IsEdit { get; set; }
    public bool IsCached { get; set; }
    public bool HasMosaic { get; set; }
    public string TilingSchemeSourceName { get; set; }
    public bool IsTilingSchemeSameAsService { get; set; }
    public bool IsByRefSceneService { get; set; }
    public bool IsByRefSceneSupported { get; set; }
    // Whether the scene service may be cached on the server, and edited where it references its data.
    public bool IsSceneCacheOnServerSupported { get; set; }
    public bool IsByRefSceneEditSupported { get; set; }
    public bool ManualBuildSceneCache { get; set; }
    public bool IsCustomizedName { get; set; }
    public bool IsCustomizedSummary { get; set; }
    public bool IsCustomizedTags { get; set; }

    /// <summary>The scene or map image service published with this one, whose manifest is configured in its place.</summary>
    public ServiceItemViewModel SceneServiceVM { get; set; }
    public ServiceItemViewModel MapImageServiceVM { get; set; }
  }

  /// <summary>
  /// A layer or standalone table of a service in the service tree. Its service ID is read from the layer's
  /// definition when the IDs are shown or the service is overwritten (the overwrite check matches layers by it).
  /// </summary>
  internal class ServiceLayerItemViewModel : ServiceItemBaseViewModel
  {
    public readonly Layer layer;
    public readonly StandaloneTable table;

    public ServiceLayerItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded, MapMember member,
      ServiceType serviceType, LayerConfigItems layerConfigs, bool editable, bool isFeatureServiceByRefSupported,
      bool showServiceLayerID, bool overwrite = false)
      : base(root, parent, isExpanded)
    {
      layer = member as Layer;
      table = member as StandaloneTable;
      Name = member?.Name;
      ItemType = table != null ? ServiceItemType.ServiceItemTypeTable : ServiceItemType.ServiceItemTypeLayer;
      LayerServiceType = serviceType;
      LayerConfigs = layerConfigs;
      Editable = editable;
      IsFeatureServiceByRefSupported = isFeatureServiceByRefSupported;
      ShowServiceLayerID = showServiceLayerID;
      if (showServiceLayerID || overwrite)
        _ = ReadServiceIDAsync();
    }

    private async System.Threading.Tasks.Task ReadServiceIDAsync()
    {
      ServiceID = layer != null ? await SharingUtilities.GetServiceLayerID(layer) : await SharingUtilities.GetServiceTableID(table);
      NotifyPropertyChanged(nameof(ServiceID));
    }

    public ServiceType LayerServiceType { get; }

    /// <summary>The scene service's layer settings (null for other services).</summary>
    public LayerConfigItems LayerConfigs { get; set; }

    public bool ShowServiceLayerID { get; }
    public bool Editable { get; set; }
    public bool IsFeatureServiceByRefSupported { get; set; }
    public string TypeName { get; set; }
    public string LayerServiceURL { get; set; }
  }

  /// <summary>A raster data set that a service (or its tile package) is published from.</summary>
  internal class ServiceDataItemViewModel : ServiceItemBaseViewModel
  {
    public ServiceDataItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded, string name, string dataPath)
      : base(root, parent, isExpanded)
    {
      Name = name;
      DataPath = dataPath;
    }

    public string DataPath { get; }
  }
}
