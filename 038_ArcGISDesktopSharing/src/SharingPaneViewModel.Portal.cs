using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  // What the sharing pane reads of the target portal and its signed-in user: the user's role and privileges and groups
  // (from the portal's record of the signed-in user), the portal's categories and the user's tags, whether the portal is
  // read-only, its federated servers (from the module's server connections), and the map view that the pane shares from.
  internal partial class SharingPaneViewModel
  {
    // The portal's names of the privileges that the pages test, with the bit that each sets.
    private static readonly Dictionary<string, eUserPrivileges> _privilegeBits = new Dictionary<string, eUserPrivileges>(StringComparer.OrdinalIgnoreCase)
    {
      ["portal:user:updateItems"] = eUserPrivileges.ePrivilege_UserEdit,
      ["portal:admin:assignToGroups"] = eUserPrivileges.ePrivilege_AdminAssignToGroups,
      ["portal:admin:changeUserRoles"] = eUserPrivileges.ePrivilege_AdminAhangeUserRoles,
      ["portal:admin:deleteGroups"] = eUserPrivileges.ePrivilege_AdminDeleteGroups,
      ["portal:admin:deleteItems"] = eUserPrivileges.ePrivilege_AdminDeleteItems,
      ["portal:admin:deleteUsers"] = eUserPrivileges.ePrivilege_AdminDeleteUsers,
      ["portal:admin:disableUsers"] = eUserPrivileges.ePrivilege_AdminDisableUsers,
      ["portal:admin:inviteUsers"] = eUserPrivileges.ePrivilege_AdminInviteUsers,
      ["portal:admin:reassignGroups"] = eUserPrivileges.ePrivilege_AdminReassignGroups,
      ["portal:admin:reassignItems"] = eUserPrivileges.ePrivilege_AdminReassignItems,
      ["portal:admin:updateGroups"] = eUserPrivileges.ePrivilege_AdminUpdateGroups,
      ["portal:admin:updateItems"] = eUserPrivileges.ePrivilege_AdminUpdateItems,
      ["portal:admin:updateUsers"] = eUserPrivileges.ePrivilege_AdminUpdateUsers,
      ["portal:publisher:publishServerServices"] = eUserPrivileges.ePrivilege_PublisherPublishServerService,
      ["portal:publisher:publishServerGPServices"] = eUserPrivileges.ePrivilege_PublisherPublishGPService,
      ["portal:publisher:publishFeatures"] = eUserPrivileges.ePrivilege_PublisherPublishFeatures,
      ["portal:publisher:publishScenes"] = eUserPrivileges.ePrivilege_PublisherPublishScenes,
      ["portal:publisher:publishTiles"] = eUserPrivileges.ePrivilege_PublisherPublishTiles,
      ["portal:user:createGroup"] = eUserPrivileges.ePrivilege_UserCreateGroup,
      ["portal:user:createItem"] = eUserPrivileges.ePrivilege_UserCreateItem,
      ["portal:publisher:registerDataStores"] = eUserPrivileges.ePrivilege_PublisherRegisterDataStores,
      ["portal:user:joinNonOrgGroup"] = eUserPrivileges.ePrivilege_UserJoinNonOrgGroup,
      ["portal:user:shareGroupToOrg"] = eUserPrivileges.ePrivilege_UserShareGroupToOrg,
      ["portal:user:shareGroupToPublic"] = eUserPrivileges.ePrivilege_UserShareGroupToPublic,
      ["portal:user:shareToGroup"] = eUserPrivileges.ePrivilege_UserShareToGroup,
      ["portal:user:shareToOrg"] = eUserPrivileges.ePrivilege_UserShareToOrg,
      ["portal:user:shareToPublic"] = eUserPrivileges.ePrivilege_UserShareToPublic,
    };

    private const eUserPrivileges PublishPrivileges = eUserPrivileges.ePrivilege_PublisherPublishFeatures |
      eUserPrivileges.ePrivilege_PublisherPublishTiles | eUserPrivileges.ePrivilege_PublisherPublishScenes |
      eUserPrivileges.ePrivilege_PublisherPublishServerService;

    public bool CanShareToEveryOne => (_userPrivilege & (int)eUserPrivileges.ePrivilege_UserShareToPublic) != 0;
    public bool CanShareToOrganization => (_userPrivilege & (int)eUserPrivileges.ePrivilege_UserShareToOrg) != 0;
    public bool HasPublishPrivilege => (_userPrivilege & (int)PublishPrivileges) != 0;
    public bool HasOrganization => !string.IsNullOrEmpty(OrganizationName);

    public ObservableCollection<TagItem> CategorySchemaItems { get; private set; } = new ObservableCollection<TagItem>();
    public List<string> TagsSchemaItems { get; } = new List<string>();

    public bool IsPortalSupport3DTiles { get; private set; }
    public bool IsPortalSupportLocalWebScene => IsSceneServiceSupportedPortal;
    // Set when the portal tells that its servers take document databases.
    public bool IsNoDocDBSupported { get; set; }

    // The portal's record of the signed-in user or of itself (community/self, portals/self); null when it can't be read.
    private async Task<JObject> GetPortalSelfAsync(string resource)
    {
      if (string.IsNullOrEmpty(ActivePortalURL))
        return null;
      string token = await SharingModule.CoreInternal.GetSignOn().GetTokenAsync(ActivePortalURL);
      string url = $"{ActivePortalURL.TrimEnd('/')}/sharing/rest/{resource}?f=json" + (string.IsNullOrEmpty(token) ? string.Empty : "&token=" + Uri.EscapeDataString(token));
      return await QueuedTask.Run(() =>
      {
        var response = new EsriHttpClient().Get(url);
        if (response == null || !response.IsSuccessStatusCode)
          return null;
        string json = response.Content?.ReadAsStringAsync().Result;
        try { return string.IsNullOrEmpty(json) ? null : JObject.Parse(json); }
        catch (Newtonsoft.Json.JsonException) { return null; }
      });
    }

    // The user's role and privileges as one mask (the role bits and the privilege bits of eUserPrivileges).
    public async Task UpdatePrivilegeAsync(int connectionID = -1)
    {
      var self = await GetPortalSelfAsync("community/self");
      int mask = 0;
      switch ((string)self?["role"])
      {
        case "org_admin": mask |= (int)eUserPrivileges.eRoleAdmin; break;
        case "org_publisher": mask |= (int)eUserPrivileges.eRolePublisher; break;
        case "org_user": mask |= (int)eUserPrivileges.eRoleUser; break;
      }
      foreach (var privilege in self?["privileges"]?.Values<string>() ?? Enumerable.Empty<string>())
        if (_privilegeBits.TryGetValue(privilege, out var bit))
          mask |= (int)bit;
      _userPrivilege = mask;
      if (self?["role"] != null)
        UserRole = (string)self["role"];
      NotifyPropertyChanged(nameof(CanShareToEveryOne));
      NotifyPropertyChanged(nameof(CanShareToOrganization));
    }

    // The groups that the user can share to.
    public async Task UpdateGroupItemsAsync(int connectionID = -1)
    {
      var self = await GetPortalSelfAsync("community/self");
      var groups = self?["groups"] as JArray;
      GroupItems = groups == null ? null
        : new ObservableCollection<GroupItem>(groups.Select(g => new GroupItem((string)g["id"], (string)g["title"])));
      NotifyPropertyChanged(nameof(GroupItems));
      NotifyPropertyChanged(nameof(ValidGroupItems));
    }

    public async Task UpdateCategorySchemaItemsAsync(int connectionID = -1)
    {
      var self = await GetPortalSelfAsync("portals/self/categorySchema");
      CategorySchemaItems = SharingUtilities.GetCategorySchemaItems(self?["categorySchema"]?.ToString(Newtonsoft.Json.Formatting.None));
      NotifyPropertyChanged(nameof(CategorySchemaItems));
    }

    public async Task UpdateTagsSchemaItemsAsync(int connectionID = -1)
    {
      var signOn = SharingModule.CoreInternal.GetSignOn();
      string[] tags = signOn == null ? null : await QueuedTask.Run(() => signOn.GetUserTags(ActivePortalURL));
      TagsSchemaItems.Clear();
      TagsSchemaItems.AddRange(tags ?? Array.Empty<string>());
    }

    public async Task UpdateIsReadOnlyPortalAsync(int connectionID = -1)
    {
      var self = await GetPortalSelfAsync("portals/self");
      IsReadOnlyPortal = (bool?)self?["isReadOnly"] ?? false;
    }

    public async Task CheckIsPortalSupport3DTiles() =>
      IsPortalSupport3DTiles = await QueuedTask.Run(() => SharingModule.SharingService.Is3DTilesSupportedPortal());

    // The federated servers of the portal's server connections that offer one of the given kinds of service (all for none).
    private void UpdateFederatedServerInfo(string serverTypes)
    {
      FederatedServerInfos.Clear();
      var types = (serverTypes ?? string.Empty).Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (var connection in _serverConnectionItemInfos)
      {
        var iivb = connection.Value;
        if (types.Length > 0 && !types.Any(t => (iivb.m_serverTypes ?? string.Empty).Contains(t, StringComparison.OrdinalIgnoreCase)))
          continue;
        FederatedServerInfos.Add(new ServerInfo(connection.Key, iivb.m_isHosted, iivb.m_isFederatedServer, iivb.m_serverIsReadOnly,
          iivb.m_userInAdminGroup, iivb.m_allowGPService, iivb.m_isKnowledgeServer, iivb.m_isEndeavour, false, iivb.m_adminUrl,
          iivb.m_url, iivb.m_serverTypes, iivb.m_serverRole, iivb.m_serverVersion, null));
      }
    }

    // Reads the portal's server connections again.
    public async Task UpdateFederatedServer()
    {
      _serverConnectionItemInfos = await SharingModule.GetServerConnectionsAsync(SharingTargetURLOverwrite ?? ActivePortalURL, false, string.Empty);
      UpdateFederatedServerInfo(string.Empty);
    }

    // A selected group changes what sharing with everyone means: the sharing level's bindings read it again.
    public void UpdateEveryOne()
    {
      NotifyPropertyChanged(nameof(Everyone));
      NotifyPropertyChanged(nameof(MyOrganization));
    }

    // The map view that the pane shares from is the active one.
    public bool IsRightActiveMapView() => _currentMapView == null || SharingModule.MappingInternal.ActiveMapView == _currentMapView;

    // Brings the pane of the map view that the pane shares from to the front.
    public void ActivateCurrentMapView()
    {
      var pane = FrameworkApplication.Panes.OfType<IMapPane>()
        .FirstOrDefault(p => p.MapView != null && SharingModule.MappingInternal.GetInternalMapView(p.MapView) == _currentMapView) as Pane;
      pane?.Activate();
    }
  }
}
