using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// The data stores pane: the data stores registered with a federated server of the active portal (as the sharing
  /// engine lists them), their selection, the engine's validation results, and what the signed-in user may do with them.
  /// </summary>
  internal class ManageDataStoresPaneViewModel : DockPane
  {
    internal const string PaneID = "esri_sharing_manageDataStoresPane";

    private readonly object _lock = new object();
    private ServerInfo _selectedFederatedServer;

    public ManageDataStoresPaneViewModel()
    {
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(DataStores, _lock);
    }

    public bool Initialized { get; private set; }
    // Set while the pane has been set up but not yet shown (the show button then sets it up again next time).
    public bool FirstInitilized { get; set; }

    public bool IsUserRoleAdmin { get; private set; }
    public string SignedInUserName { get; private set; }
    public bool PublisherHasRegisterDataStorePrivilege { get; private set; }

    public ObservableCollection<ServerInfo> FederatedServers { get; } = new ObservableCollection<ServerInfo>();
    public ObservableCollection<DataStoreViewModel> DataStores { get; } = new ObservableCollection<DataStoreViewModel>();
    public List<DataStoreViewModel> SelectedDataStores { get; } = new List<DataStoreViewModel>();

    public ServerInfo SelectedFederatedServer
    {
      get => _selectedFederatedServer;
      set
      {
        if (SetProperty(ref _selectedFederatedServer, value, () => SelectedFederatedServer))
          _ = GetDataStores();
      }
    }

    /// <summary>
    /// Reads who is signed in to the active portal and what they may do, and the portal's federated servers; the server
    /// of the given URL (else the first) is selected and its data stores listed.
    /// </summary>
    public async Task InitAsync(string serverURL)
    {
      Initialized = false;
      var sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
      string portalURL = await SignOn.GetActivePortalAsync();
      var signOn = SharingModule.CoreInternal.GetSignOn();
      SignedInUserName = signOn == null ? string.Empty : await signOn.GetSignedOnUsernameAsync(portalURL);
      string role = signOn == null ? string.Empty : await signOn.GetSignedOnUserRoleAsync(portalURL);
      IsUserRoleAdmin = role == "org_admin";
      if (sharingPane != null)
      {
        await sharingPane.UpdatePrivilegeAsync(-1);
        PublisherHasRegisterDataStorePrivilege = IsUserRoleAdmin ||
          (sharingPane.UserPrivilege & (int)eUserPrivileges.ePrivilege_PublisherRegisterDataStores) != 0;
      }

      FederatedServers.Clear();
      foreach (var connection in await SharingModule.GetServerConnectionsAsync(portalURL, false, string.Empty))
      {
        var iivb = connection.Value;
        FederatedServers.Add(new ServerInfo(connection.Key, iivb.m_isHosted, iivb.m_isFederatedServer, iivb.m_serverIsReadOnly,
          iivb.m_userInAdminGroup, iivb.m_allowGPService, iivb.m_isKnowledgeServer, iivb.m_isEndeavour, false, iivb.m_adminUrl,
          iivb.m_url, iivb.m_serverTypes, iivb.m_serverRole, iivb.m_serverVersion, null));
      }
      _selectedFederatedServer = FederatedServers.FirstOrDefault(s => !string.IsNullOrEmpty(serverURL) && s.URL == serverURL)
        ?? FederatedServers.FirstOrDefault();
      NotifyPropertyChanged(() => SelectedFederatedServer);
      await GetDataStores();
      FirstInitilized = true;
      Initialized = true;
    }

    /// <summary>The selected server's data stores, then their validation (whose results come back one at a time).</summary>
    public async Task GetDataStores()
    {
      var server = SelectedFederatedServer;
      DataStoreItem[] items = null;
      if (server != null)
        items = await QueuedTask.Run(() => SharingModule.DataStoreManagerSubService.GetDataStores(SharingModule.CurrentProjectID, server.Index.ToString()));
      lock (_lock)
      {
        SelectedDataStores.Clear();
        DataStores.Clear();
        foreach (var item in items ?? new DataStoreItem[0])
          DataStores.Add(new DataStoreViewModel(item));
      }
      if (server != null && items != null && items.Length > 0)
        await QueuedTask.Run(() => SharingModule.DataStoreManagerSubService.ValidateDataStores(SharingModule.CurrentProjectID,
          server.Index.ToString(), items.Select(i => i.name).ToArray()));
    }

    public void CheckSelectedDataStores(DataStoreViewModel dataStore, bool selected)
    {
      if (selected && !SelectedDataStores.Contains(dataStore))
        SelectedDataStores.Add(dataStore);
      else if (!selected)
        SelectedDataStores.Remove(dataStore);
    }

    // A data store's validation result from the engine.
    public void UpdateDataStoreStatus(DataStoreItem dataStoreItem)
    {
      lock (_lock)
        DataStores.FirstOrDefault(d => d.DataStoreItem.name == dataStoreItem.name && !d.DataStoreItem.isPortalDataStoreItem)?.EditItem(dataStoreItem);
    }

    // A portal data store's validation result on one of its servers.
    public void UpdatePortalDataStoreStatus(string serverId, DataStoreItem dataStoreItem, string errorMessage)
    {
      lock (_lock)
        DataStores.FirstOrDefault(d => d.DataStoreItem.isPortalDataStoreItem && d.DataStoreItem.itemid == dataStoreItem.itemid)?.EditItem(dataStoreItem);
    }

    // A data store was registered or edited in its dialog: the list is read again.
    public void OnDialogClose(RegisterDataSpaceItemViewModelbase dialog) => _ = GetDataStores();
  }
}
