using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  // The sharing pane's own state: its pages, the page and sharing type shown, the portal details that InitAsync
  // reads, and the groups and sharing level that the pages share an item with.
  internal partial class SharingPaneViewModel
  {
    // Slot 0 holds the web map page and slot 1 the web layer page (InitAsync reads them by index); the other pages
    // are added on first use.
    private readonly List<object> _viewModels = new List<object>();
    private bool _initialized;
    private Item _historyItem;
    private MapViewInternal _currentMapView;
    private string _sharingTargetURLOverwrite;
    private Dictionary<int, ItemInfoValueBasic> _serverConnectionItemInfos = new Dictionary<int, ItemInfoValueBasic>();
    private int _userPrivilege;

    private object _currentViewModel;
    public object CurrentViewModel { get => _currentViewModel; set => SetProperty(ref _currentViewModel, value); }

    private SharingType _currentSharingType = SharingType.None;
    public SharingType CurrentSharingType { get => _currentSharingType; set => SetProperty(ref _currentSharingType, value); }

    private string _tabText;
    public string TabText { get => _tabText; set => SetProperty(ref _tabText, value); }

    public Item HistoryItem { get => _historyItem; set => _historyItem = value; }
    public MapViewInternal CurrentMapView => _currentMapView;
    public bool CurrentMapHasBasemap { get; set; }
    public string SharingTargetURLOverwrite => _sharingTargetURLOverwrite;
    public int UserPrivilege => _userPrivilege;

    public string ActivePortalURL { get; set; }
    public Version PortalVersion { get; set; }
    public bool IsPortal { get; set; }
    public bool IsEndeavour { get; set; }
    public bool IsPKIEnabled { get; set; }
    public bool IsReverseProxyPortal { get; set; }
    public bool IsPublishSupportedPortal { get; set; }
    public string UserRole { get; set; }
    public string PortalSubscription { get; set; }
    public string OrganizationName { get; set; }
    public string SignedUserName { get; set; }
    public bool IsSignedIn { get; set; }
    public bool IsReadOnlyPortal { get; set; }
    public bool IsSceneServiceSupportedPortal { get; set; }
    public Version PreviousPortalVersion { get; set; }
    public bool PreviousIsPortal { get; set; }
    public bool HasAdminRole => UserRole == "org_admin";
    public bool HasPublishRole => HasAdminRole || UserRole == "org_publisher";

    // The federated servers that the target portal offers for the kind of service being shared.
    public ObservableCollection<ServerInfo> FederatedServerInfos { get; } = new ObservableCollection<ServerInfo>();

    // An offline service definition or a standalone server is shared as to a portal (or not) of the given version.
    internal void ResetForOfflineOrServer(Version version, bool isOffline = false)
    {
      PortalVersion = version;
      IsPortal = isOffline;
    }

    private bool _everyone, _myOrganization;
    public bool Everyone { get => _everyone; set => SetProperty(ref _everyone, value); }
    public bool MyOrganization { get => _myOrganization; set => SetProperty(ref _myOrganization, value); }

    public ObservableCollection<GroupItem> GroupItems { get; private set; }
    public bool ValidGroupItems => GroupItems != null;
    public List<string> SelectedGroupIDs => GroupItems?.Where(g => g.Selected).Select(g => g.GroupID).ToList() ?? new List<string>();
    public List<string> SelectedGroupNames => GroupItems?.Where(g => g.Selected).Select(g => g.GroupName).ToList() ?? new List<string>();

    public void ClearSelectedGroups()
    {
      foreach (var group in GroupItems ?? Enumerable.Empty<GroupItem>())
        group.Selected = false;
    }

    internal AnalyzerResultsViewModel AnalyzerResultsVM { get; } = new AnalyzerResultsViewModel();

    protected override Task InitializeAsync() => InitializeAsyncInternal();

    // Makes the two pages that InitAsync expects in the first slots and reads who is signed in to the target portal;
    // InitAsync waits until this has run.
    internal async Task InitializeAsyncInternal()
    {
      if (_viewModels.Count == 0)
      {
        _viewModels.Add(new WebMapViewModel());
        _viewModels.Add(new WebLayerViewModel());
      }
      ActivePortalURL = await GetTargetPortal();
      var core = SharingModule.CoreInternal.GetSignOn();
      if (core != null)
      {
        IsSignedIn = await core.GetIsSignedInAsync(ActivePortalURL, true);
        IsPortal = await core.IsPortalAsync(ActivePortalURL);
        PortalVersion = await core.GetPortalVersionAsync(ActivePortalURL);
        IsPublishSupportedPortal = await core.IsPortalPublishSupportedAsync(ActivePortalURL);
        IsSceneServiceSupportedPortal = await core.IsPortalSceneServiceSupportedAsync(ActivePortalURL);
      }
      _initialized = true;
    }

    // The registry's overwrite URL when one is set, else the active portal.
    private async Task<string> GetTargetPortal() =>
      string.IsNullOrEmpty(_sharingTargetURLOverwrite) ? await SignOn.GetActivePortalAsync() : _sharingTargetURLOverwrite;

    // Packages are made locally: no federated server is asked for them.
    private static bool IsPackageType(SharingType sharingType) =>
      sharingType == SharingType.PackageLayer || sharingType == SharingType.PackageBasemap || sharingType == SharingType.PackageDataFile ||
      sharingType == SharingType.PackageProject || sharingType == SharingType.PackageTemplate ||
      sharingType == SharingType.PackageGeoprocessingLayer || sharingType == SharingType.PackageMobileMapPackage;

    // Back to sharing with the owner only.
    private void ResetSharingLevel()
    {
      Everyone = false;
      MyOrganization = false;
    }

    internal Task<bool> SetCurrentViewModel(SharingType sharingType, string dataPath, string targetServer, string targetServerUrl,
      ItemInfoValue? overwriteServiceIvv, string serviceDefinitionSaveLocation = "", string externalSessionID = "") =>
      InitAsync(sharingType, dataPath, null, targetServer, targetServerUrl, overwriteServiceIvv.HasValue, overwriteServiceIvv,
        _historyItem, serviceDefinitionSaveLocation, externalSessionID);

    internal void CloseDockPane()
    {
      FrameworkApplication.State.Deactivate("esri_sharing_sharingDocPaneState");
      Hide();
    }
  }
}
