/*
 * Reconciles per-layer configuration view models, chooses federated server connections, maps
 * service item types onto manifest service types, and prepares the overwrite and
 * sharing-permission state for a web map being shared. For an overwrite, InitialOverwriteInfo
 * loads the existing portal item and then calls UpdateSharingOptions to copy that item's access
 * and groups into DockPaneVM. ResetOverwriteInfo reapplies owner, group and folder state after a
 * sign-in change. UpdateSharingOptions and ResetOverwriteInfo read _overwriteItem, which in this
 * code is assigned only by InitialOverwriteInfo. CheckSharingOptionUpdate later turns the pane's
 * access and group choices into strings and asks the sharing service which existing items would
 * need their sharing changed. Changes to LayerConfigsVM are made under _locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using GISClient;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebMapViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
  {
    #region Functions

    /// <summary>
    /// Update layers configuration
    /// </summary>
    /// <param name="configItems"></param>
    /// <param name="updateVM">no need to clear LayerConfigsVM if configItems is the same as before</param>
    private void UpdateLayerConfigsVM(LayerConfigItems configItems, bool updateVM)
    {
      // A null config returns at once and leaves the existing view models untouched.
      if (configItems == null)
        return;

      // When updateVM is false, every existing view model is dropped, and the add loop below
      // rebuilds the list from configItems. When it is true, existing entries are matched by URL
      // and keep their state.
      if (!updateVM)
      {
        // Changes to LayerConfigsVM are made under _locks, but the reads in this method are not.
        lock (_locks)
        {
          LayerConfigsVM.Clear();
        }
      }

      try
      {
        // remove the VMs that no longer needed
        for (int i = LayerConfigsVM.Count - 1; i >= 0; i--)
        {
          // The loop walks backwards so that RemoveAt does not shift entries it has not visited
          // yet. Each view model is matched to the config layer whose uri equals its URL.
          var layerConfigItem = configItems.layers.Find(x => x.uri == LayerConfigsVM[i].URL);
          if (layerConfigItem == null)
          {
            lock (_locks)
            {
              LayerConfigsVM.RemoveAt(i);
            }
          }
          else
          {
            // A matched entry is refreshed in place from the new config item rather than
            // recreated.
            LayerConfigsVM[i].UpdateLayerInfo(layerConfigItem, false);
          }
        }

        // Second pass: adds a view model for each config layer whose uri has none yet. Example:
        // with view-model URLs {A, B} and config uris {B, C}, A is removed, B is updated and C is
        // added.
        foreach (var item in configItems.layers)
        {
          if (LayerConfigsVM.FirstOrDefault(x => x.URL == item.uri) == null)
          {
            lock (_locks)
            {
              LayerConfigsVM.Add(new LayerConfigItemVM(item, this));
            }
          }
        }
      }
      catch
      {
        // Any exception stops the reconciliation part-way and leaves the list partly updated. The
        // failure is reported in a message box, except in test mode, where it is swallowed.
        if (!FrameworkApplication.TestMode)
        {
          DialogManager.ShowMessageBox(Resources.UpdateLayerPublishingPropsFailMessage, Resources.ErrorTitle,
              MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Runs only for scenes. For each layer view model matched by URL, it copies the user's
    /// IncludeField choice onto the config field, but only for fields whose cachePresence is
    /// optional. Other fields keep their configured includeField.
    /// </summary>
    private async Task WriteBackLayerConfigsAsync()
    {
      if (!IsScene)
        return;

      // This call is awaited before the loop below reads LayerConfigs.
      await UpdateLayerConfigItemsAsync(true);

      foreach (var item in LayerConfigsVM)
      {
        var layer = LayerConfigs.layers.FirstOrDefault(u => u.uri == item.URL);
        if (layer != null)
        {
          foreach (var field in layer.fields)
          {
            LayerFieldVM vm = item.LayerFields.FirstOrDefault(u => u.FieldName == field.fieldName);
            if (vm != null && field.cachePresence == LayerFieldVM.CachePresentStateOptional)
            {
              field.includeField = vm.IncludeField;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns a federated server Index. With no filter, it returns the first hosted server, else
    /// the first server, else 0. A filter that contains '|' means any one listed type is enough;
    /// otherwise the filter is split on ';' and every listed type must be present. Hosted servers
    /// are tried before non-hosted ones. If no server matches, it returns the first server's index,
    /// and 0 when the list is empty.
    /// </summary>
    private int GetServerConnectionID(string serverTypes = "")
    {
      if (string.IsNullOrWhiteSpace(serverTypes))
      {
        ServerInfo serverInfo = DockPaneVM.FederatedServerInfos.FirstOrDefault(x => x.IsHosted);
        return serverInfo != null ? serverInfo.Index : DockPaneVM.FederatedServerInfos.Count > 0 ? DockPaneVM.FederatedServerInfos[0].Index : 0;
      }

      // Once a '|' is present, ';' is not used as a separator, so "A|B;C" splits into "A" and
      // "B;C".
      bool hasOrOperator = serverTypes.Contains('|');
      var serviceTypes = hasOrOperator ? serverTypes.Split('|') : serverTypes.Split(';');

      if (DockPaneVM.FederatedServerInfos.Count > 0)
      {
        foreach (ServerInfo info in DockPaneVM.FederatedServerInfos)
        {
          if (info.IsHosted)
          {
            // found starts true in all-of mode and is cleared at the first missing type; it starts
            // false in any-of mode and is set at the first present type. Example: for "A;B" on a
            // server with only A, found is false; for "A|B", it is true.
            bool found = !hasOrOperator;
            foreach (var type in serviceTypes)
            {
              if (hasOrOperator)
              {
                if (!info.ServerTypes.Contains(type))
                  continue;

                found = true;
                break;
              }
              else
              {
                if (!info.ServerTypes.Contains(type))
                {
                  found = false;
                  break;
                }
              }
            }

            if (found)
              return info.Index;
          }
        }

        // Same test for non-hosted servers, so a matching hosted server always wins over a
        // matching non-hosted one.
        foreach (ServerInfo info in DockPaneVM.FederatedServerInfos)
        {
          if (!info.IsHosted)
          {
            bool found = !hasOrOperator;
            foreach (var type in serviceTypes)
            {
              if (hasOrOperator)
              {
                if (!info.ServerTypes.Contains(type))
                  continue;

                found = true;
                break;
              }
              else
              {
                if (!info.ServerTypes.Contains(type))
                {
                  found = false;
                  break;
                }
              }
            }

            if (found)
              return info.Index;
          }
        }

        // No server passed the filter, so the first listed server is used instead of failing.
        return DockPaneVM.FederatedServerInfos[0].Index;
      }

      return 0;
    }

    /// <summary>
    /// Elevation layers get the fixed "ImageServiceLERC". Scene and 3D tiles items take their
    /// sub-type from their first child when that child is a ServiceLayerItemViewModel. Every other
    /// case, including an item with no children, yields an empty string.
    /// </summary>
    private string GetSubServiceType(ServiceItemViewModel serviceItem)
    {
      if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
        return "ImageServiceLERC";
      if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer || serviceItem.ItemType == ServiceItemType.ServiceItemType3DTilesService)
      {
        ServiceLayerItemViewModel child = (serviceItem.Children?.Count > 0 ? serviceItem.Children[0] : null) as ServiceLayerItemViewModel;
        if (child != null)
          return SharingUtilities.Get3DSubLayerType(child.layer);
      }
      return "";
    }

    /// <summary>
    /// Maps the item type to a service type, a sub-type and a server type, then renames the
    /// manifest path to follow the service name. Unmatched item types keep Unknown and lightweight
    /// online. The session's service config is updated only when the path actually changed.
    /// </summary>
    private void UpdateManifestPath(ServiceItemViewModel serviceItem)
    {
      if (serviceItem == null)
        return;

      SharingSession session = SharingModule.GetActiveSharingSession();
      if (session == null)
        return;

      GISClient.esriSVCServerType serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
      string subServiceType = "";
      eSVCServiceType svcType = eSVCServiceType.Unknown;
      if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
      {
        svcType = eSVCServiceType.FeatureServer;
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
      {
        svcType = eSVCServiceType.MapServer;
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
      {
        subServiceType = GetSubServiceType(serviceItem);
        // A by-reference scene service that is also supported goes to a full server. Any other
        // scene keeps the lightweight default server type.
        if (serviceItem.IsByRefSceneService && serviceItem.IsByRefSceneSupported)
        {
          svcType = eSVCServiceType.SceneServer;
          serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
        }
        else
        {
          svcType = eSVCServiceType.SceneServer;
        }
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
      {
        svcType = eSVCServiceType.ImageServer;
        subServiceType = "ImageServiceLERC";
        // Elevation layers use the portal server type on a portal and lightweight online
        // otherwise.
        serverType = DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_PortalServer : GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeKMLLayer)
      {
        svcType = eSVCServiceType.KMLServer;
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
      {
        svcType = eSVCServiceType.MapServer;
        serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemType3DTilesService)
      {
        svcType = eSVCServiceType.Tiles3DServer;
        subServiceType = GetSubServiceType(serviceItem);
      }
      else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeVideoService)
      {
        svcType = eSVCServiceType.VideoServer;
      }

      // The manifest is passed by ref to the session call. The old path stays in path so it can be
      // compared with the returned one.
      var manifest = serviceItem.ServiceManifest;
      var path = serviceItem.ManifestPath;
      serviceItem.ManifestPath = session.UpdateManifestPathFromServiceName(path, ref manifest);
      if (serviceItem.ManifestPath != path)
      {
        // The old and new paths are passed together with the types chosen above.
        session.UpdateServiceConfigManifestPath(path, serviceItem.ManifestPath, svcType, subServiceType, serverType, false);
      }
    }

    /// <summary>
    /// Copies Edit, HasCache and IsSplit from any old item tree that contains the same Layer, then
    /// recurses into the sub-items so nested settings carry over too. Every old entry is searched,
    /// so if several contain the layer, the last match wins.
    /// </summary>
    private void GetPreviousUpdate(LayerItem layerItem, List<LayerItem> oldItems)
    {
      foreach (var oldEntry in oldItems)
      {
        var temp = oldEntry.FindItem(layerItem.Layer);
        if (temp != null)
        {
          layerItem.Edit = temp.Edit;
          layerItem.HasCache = temp.HasCache;
          layerItem.IsSplit = temp.IsSplit;
          // also update sub layer items
          foreach (var subItem in layerItem.SubLayerItems)
          {
            GetPreviousUpdate(subItem, oldItems);
          }
        }
      }
    }

    /// <summary>
    /// Searches each top-level item tree through FindItem and returns the first hit, or null when
    /// no tree holds the layer.
    /// </summary>
    private LayerItem FindLayerItem(Layer layer)
    {
      LayerItem returnItem = null;

      foreach (var layerItem in this.LayerItems)
      {
        returnItem = layerItem.FindItem(layer);
        if (returnItem != null)
          break;
      }

      return returnItem;
    }

    /// <summary>
    /// Same search, keyed by index instead of layer.
    /// </summary>
    private LayerItem FindLayerItem(int index)
    {
      LayerItem returnItem = null;

      foreach (var layerItem in this.LayerItems)
      {
        returnItem = layerItem.FindItem(index);
        if (returnItem != null)
          break;
      }

      return returnItem;
    }

    /// <summary>
    /// For new, valid elevation or map image items, resets a ConnectionID of 0 or more to the
    /// default server choice when no federated server has that Index any more. Negative IDs and
    /// other item types are left alone.
    /// </summary>
    private void UpdateServerConnectionID()
    {
      if (SharingModule.GetActiveSharingSession() == null)
        return;

      foreach (var item in ServiceItemsVM)
      {
        if (item.IsValid && !item.ExistService)
        {
          if (item.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
          {
            if (item.ConnectionID >= 0 && DockPaneVM.FederatedServerInfos.FirstOrDefault(x => x.Index == item.ConnectionID) == null)
            {
              item.ConnectionID = GetServerConnectionID();
            }
          }
          else if (item.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
          {
            if (item.ConnectionID >= 0 && DockPaneVM.FederatedServerInfos.FirstOrDefault(x => x.Index == item.ConnectionID) == null)
            {
              item.ConnectionID = GetServerConnectionID();
            }
          }
        }
      }
    }

    /// <summary>
    /// A null item counts as unsupported.
    /// </summary>
    private bool IsServiceSupported(ServiceItemViewModel serviceItem)
    {
      if (serviceItem == null)
        return false;

      return IsServiceSupported(serviceItem.ItemType);
    }

    /// <summary>
    /// KML, vector tile, web feature and web tile types are allowed only when
    /// DockPaneVM.IsPublishSupportedPortal is true. Every other type is supported.
    /// </summary>
    private bool IsServiceSupported(ServiceItemType type)
    {
      switch (type)
      {
        case ServiceItemType.ServiceItemTypeKMLLayer:
        case ServiceItemType.ServiceItemTypeVectorTileServiceLayer:
          return DockPaneVM.IsPublishSupportedPortal;
        case ServiceItemType.ServiceItemTypeWebFeatureLayer:
        case ServiceItemType.ServiceItemTypeWebTileLayer:
          return DockPaneVM.IsPublishSupportedPortal;
      }

      return true;
    }

    /// <summary>
    /// Returns true (cannot split) for null input or a group layer. It also returns true when some
    /// composite layer in the map holds the layer beyond its first position inside a network
    /// analyst, parcel or subtype group layer. A plain top-level layer yields false.
    /// </summary>
    private bool IsSplitUnspportLayer(Map map, Layer layer)
    {
      if (map == null || layer == null)
        return true;

      // group contains no feature layer, so just filter it out
      if (layer is GroupLayer)
        return true;

      foreach (var child in map.Layers)
      {
        if (child is CompositeLayer && IsSplitUnspportLayer(child as CompositeLayer, layer))
          return true;
      }
      return false;
    }

    private bool IsSplitUnspportLayer(CompositeLayer container, Layer layer)
    {
      if (container == null || layer == null)
        return true;

      // index counts every child, composite or not, so it is the layer's position in this
      // container. Example: in a subtype group layer with children [X, Y], Y at index 1 gives true
      // and X at index 0 gives false.
      int index = 0;
      foreach (var child in container.Layers)
      {
        if (child is CompositeLayer)
        {
          // A nested hit returns true at once; a false result lets the scan go on.
          if (IsSplitUnspportLayer(child as CompositeLayer, layer))
            return true;
        }
        else if (child == layer)
        {
          if (container is NetworkAnalystLayer || container is ParcelLayer || container is SubtypeGroupLayer)
          {
            // leaf layer - we dont support splitting layers in these groups
            if (index > 0)
              return true;
          }
        }

        index++;
      }

      return false;
    }

    /// <summary>
    /// Reads the CookTilesLocally staging setting. Only a value whose string equals "true",
    /// ignoring case, counts; a null manifest or a missing value gives false.
    /// </summary>
    private bool IsCacheOnClient(FacadeManifest manifest)
    {
      if (manifest == null)
        return false;

      var value = manifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "");
      if (value == null)
        return false;

      return value.ToString().ToLower() == "true";
    }

    private bool IsServiceItemOnServer(ServiceItemViewModel serviceItem)
    {
      // Because && binds tighter than ||, elevation layers count only on a portal. Scene layers
      // count only as a supported by-reference service. The other listed types always count.
      if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer && DockPaneVM.IsPortal || // not valid for AGOL, needs to be a portal
          serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer ||
          serviceItem.ItemType == ServiceItemType.ServiceItemTypeImageServiceLayer ||
          serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebTool ||
          serviceItem.ItemType == ServiceItemType.ServiceItemTypeGeocodeService ||
          (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer && serviceItem.IsByRefSceneService && serviceItem.IsByRefSceneSupported)) // portal supports 3d cache by reference
        return true;

      return false;
    }

    /// <summary>
    /// Does nothing unless overwriting with an active session. It marks the overwrite valid and
    /// sets archive support: always outside a portal, and on a portal only from version 7.4. It
    /// then loads the item whose ID comes from the map URI and copies its title, folder, owner and
    /// reserved keywords.
    /// </summary>
    private async Task InitialOverwriteInfo()
    {
      if (!this.Overwrite)
        return;

      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return;

      // get overwriting item info
      OverwrittenPortalURL = DockPaneVM.ActivePortalURL;
      ValidToOverwrite = true;

      SupportArchiveWebMap = !DockPaneVM.IsPortal || (DockPaneVM.PortalVersion >= new Version("7.4"));
      ArchiveWebMap = SupportArchiveWebMap;

      OverwrittenItemID = await SharingModule.GetWebItemIDFromURL(_activeMap.URI);

      _overwriteItem = await sharingSession.GetServiceInfoFromID(OverwrittenPortalURL, OverwrittenItemID);
      DisplayName = _overwriteItem._serviceTitle;
      Title = _overwriteItem._serviceTitle;

      OverwrittenItemOwnerFolder = _overwriteItem._folderID;
      SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "owner", out string itemOwner);
      OverwrittenItemOwner = itemOwner;
      GetReservedKeywords(_overwriteItem._allProperties);

      // A signed-in user who differs from the item owner makes this a non-owner overwrite.
      // CheckSharingOptionUpdate then skips its work unless the user has the admin role.
      NonOwnerOverwrite = OverwrittenItemOwner != DockPaneVM.SignedUserName;
      if (!string.IsNullOrWhiteSpace(_overwriteItem._folderID))
      {
        // get folder name
        string folderName = await SharingUtilities.GetPortalFolderNameAsync(DockPaneVM.ActivePortalURL, OverwrittenItemOwner, _overwriteItem._folderID);

        // The folder name is looked up from the owner and folder ID. It is also stored on
        // _overwriteItem so that ResetOverwriteInfo can restore the display later.
        this.Folder = folderName;
        this.PortalFolderDisplayName = this.Folder;
        _overwriteItem._folderName = folderName;

        // Set the selected index to be -1 because we don't want to select a folder name within the drop down
        this.PortalFolderSelectedIndex = -1;
      }
      else
      {
        // A root-folder item shows the root folder name, and _folderName is not set in this
        // branch.
        this.PortalFolderDisplayName = this.GetPortalRootFolderName();
      }

      if (this.PortalFolderIsDropDownOpen)
        this.PortalFolderIsDropDownOpen = false;

      // update sharing options
      UpdateSharingOptions();
    }

    /// <summary>
    /// Copies the existing item's sharing into the pane. Both flags are cleared first. "public"
    /// sets Everyone and organization; "org" or "account" sets only organization, matched ignoring
    /// case. A missing access value leaves both off, meaning private. It also selects groups,
    /// replaces categories with the sanitized originals and turns UpdateSharing on.
    /// </summary>
    private void UpdateSharingOptions()
    {
      if (!this.Overwrite)
        return;

      DockPaneVM.Everyone = false;
      DockPaneVM.MyOrganization = false;

      // access
      SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "access", out string access);
      if (!string.IsNullOrEmpty(access))
      {
        if (access.ToLower() == "public")
        {
          DockPaneVM.Everyone = true;
          DockPaneVM.MyOrganization = true;
        }
        else if (access.ToLower() == "org" || access.ToLower() == "account")
        {
          DockPaneVM.MyOrganization = true;
        }
      }

      // shared group ids
      SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "groups", out string sharedGroups);
      // The raw groups string is kept so that ResetOverwriteInfo can reselect the same groups.
      _overwriteOrigSharedGroupIDs = sharedGroups;

      // update group item state
      if (DockPaneVM.GroupItems.Count > 0)
      {
        foreach (var item in DockPaneVM.GroupItems)
        {
          // A group is selected when its GroupID occurs within the stored groups string.
          item.Selected = _overwriteOrigSharedGroupIDs.Contains(item.GroupID);
        }
      }

      // store original categories
      MyCategories.Clear();
      MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));

      // update sharing
      UpdateSharing = true;
    }

    private async Task CheckSharingOptionUpdate()
    {
      // A non-owner overwrite by a user without the admin role leaves sharing untouched.
      if (Overwrite && NonOwnerOverwrite && !DockPaneVM.HasAdminRole)
        return;

      string access = "private";
      if (DockPaneVM.Everyone || DockPaneVM.MyOrganization)
      {
        // Everyone wins over organization, so both set gives "public".
        access = DockPaneVM.Everyone ? "public" : "org";
      }

      string groups = string.Empty;
      foreach (var item in DockPaneVM.GroupItems)
      {
        if (item.Selected)
        {
          // Builds a comma-joined list of selected group IDs; for example, selecting g1 and g3
          // gives "g1,g3".
          if (groups.Length > 0)
            groups += ",";
          groups += item.GroupID;
        }
      }

      // Private access with no groups needs no check, and UpdateSharing keeps its current value.
      if (access == "private" && string.IsNullOrEmpty(groups))
        return;

      // see if there are overlapping overwrite ids among the layers to determine
      // if the sharing options should be updated
      string canUpdateItems = string.Empty;
      string cannotUpdateItems = string.Empty;
      // The service call runs on the queued task. Any exception is treated as meaning no update is
      // needed.
      bool updateNeeded = await QueuedTask.Run(() =>
      {
        try
        {
          return SharingModule.SharingService.NeedUpdateSharingOptions(Project.Current.GetID(), _activeMap.URI, access, groups,
                            out canUpdateItems, out cannotUpdateItems);
        }
        catch (Exception)
        {
          return false;
        }
      });

      // Cleared on every run so that IDs and owners from an earlier check do not carry over.
      UpdateSharingItemIDs = "";
      UpdateSharingItemOwners = "";

      if (updateNeeded && !string.IsNullOrEmpty(canUpdateItems))
      {
        UpdateSharingViewModel model = new UpdateSharingViewModel(IsScene, IsLinkChart);

        // canUpdateItems holds records separated by ';', each with five '|' fields; records with
        // any other field count are skipped. Fields 2 and 3 are passed in swapped order to the
        // constructor.
        foreach (var item in canUpdateItems.Split(';'))
        {
          var parts = item.Split('|');
          if (parts.Count() == 5)
            model.UpdateItems.Add(new UpdateSharingItem(parts[0], parts[1], parts[3], parts[2], parts[4]));
        }

        // In test mode no dialog appears and UpdateSharing keeps its previous value.
        if (!FrameworkApplication.TestMode)
        {
          DialogManager.ShowDialog(model, null);
          UpdateSharing = model.DialogResult.GetValueOrDefault();
        }

        // Items that pass IsValidToShareToEveryOne go into the comma-joined ID and owner lists,
        // kept in the same order. The others are collected and named together in one information
        // message.
        if (UpdateSharing)
        {
          var invalidItems = new List<string>();
          foreach (var item in model.UpdateItems)
          {
            if (IsValidToShareToEveryOne(item))
            {
              if (UpdateSharingItemIDs.Length > 0)
                UpdateSharingItemIDs += ",";
              UpdateSharingItemIDs += item.ItemID;

              if (UpdateSharingItemOwners.Length > 0)
                UpdateSharingItemOwners += ",";
              UpdateSharingItemOwners += item.ItemOwner;
            }
            else
            {
              invalidItems.Add(item.ItemName);
            }
          }

          if (invalidItems.Count > 0)
          {
            string invalidItemsMsg = ArcGIS.Desktop.Sharing.Properties.Resources.PublicDataCollectionExistItemEnableShareErrorMessage;
            invalidItemsMsg += "\n";
            foreach (var item in invalidItems)
            {
              invalidItemsMsg += "\n";
              invalidItemsMsg += item;
            }
            DialogManager.ShowMessageBox(invalidItemsMsg, ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.UpdateSharingTitle, MessageBoxButton.OK, MessageBoxImage.Information);
          }
        }
      }
      else
      {
        // Nothing to update, or no updatable items were returned, so the sharing update is turned
        // off.
        UpdateSharing = false;
      }
    }

    private bool IsValidToShareToEveryOne(UpdateSharingItem item)
    {
      // Portal versions below 8.3 accept every item.
      if (DockPaneVM.PortalVersion < new Version("8.3"))
        return true;

      // if trying to share to eveyone, skip the Data Collection item existing in Survey123 V3 
      if (DockPaneVM.Everyone &&
        item.ItemTypeKeywords.Contains("Hosted Service") &&
        item.ItemTypeKeywords.Contains("Feature Service") &&
        item.ItemTypeKeywords.Contains("EditEnabled") &&
        !item.ItemTypeKeywords.Contains("Public Data Collection"))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Asks the sharing service for the item ID tied to this map in the current project, running on
    /// the queued task. Any exception yields "".
    /// </summary>
    private async Task<string> GetOverwriteItemID()
    {
      return await QueuedTask.Run(() =>
      {
        try
        {
          return SharingModule.SharingService.GetServiceItemIDFromData(Project.Current.GetID(), _activeMap.URI);
        }
        catch (Exception)
        {
          return "";
        }
      });
    }

    private bool IsServiceSupportedStandaloneTable(StandaloneTable table)
    {
      // Tables backed by a service are excluded. SQL query tables are accepted. Subtype group
      // tables are rejected only on portals older than 2024.1. All others are accepted.
      if (IsServiceTable(table))
        return false;

      if (((IInternalMapMember)table).DataConnection is CIMSqlQueryDataConnection)
      {
        // Portal supports CIMSqlQueryDataConnection since 3.5
        return true;
      }
      // Portal supports sublayers at Enterprise SGL 2024.1
      if (table is SubtypeGroupTable && DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("2024.1"))
      {
        return false;
      }
      return true;
    }

    private bool IsServiceTable(StandaloneTable table)
    {
      // A table without a standard data connection is not treated as a service table.
      var dataConnection = ((IInternalMapMember)table).DataConnection as CIMStandardDataConnection;
      if (dataConnection == null)
        return false;

      if (dataConnection.WorkspaceFactory == WorkspaceFactory.Service)
      {
        return true;
      }

      return false;
    }

    private string GetValidServiceName(ref Dictionary<string, List<LayerItem>> serviceMap, string extName, ref int count)
    {
      // The name is the cleaned map Name plus extName plus count. count is raised until no
      // "ReferenceService" entry has that name, compared ignoring case. Because count is passed by
      // ref, the next call resumes from the last number used. Example: with cleaned name N,
      // extName "_r" and count 1, if "N_r1" is taken the result is "N_r2" and count becomes 2. The
      // map must contain the "ReferenceService" key.
      string serviceName = string.Format("{0}{1}{2}", SharingUtilities.UpdateFileName(Name, true, false), extName, count);
      while (serviceMap["ReferenceService"].Find(x => x.Name.ToLower() == serviceName.ToLower()) != null)
      {
        serviceName = string.Format("{0}{1}{2}", SharingUtilities.UpdateFileName(Name, true, false), extName, ++count);
      }

      return serviceName;
    }

    /// <summary>
    /// Runs only for an overwrite with a signed-in user. It recomputes the non-owner flag, and when
    /// a non-owner becomes the owner it reselects the item's original groups. It also restores the
    /// folder display name from _overwriteItem.
    /// </summary>
    private void ResetOverwriteInfo()
    {
      if (!this.Overwrite)
        return;

      if (DockPaneVM.IsSignedIn)
      {
        bool wasNonOwnerOverwrite = NonOwnerOverwrite;
        NonOwnerOverwrite = DockPaneVM.SignedUserName != OverwrittenItemOwner;

        // restore original shared groups
        if (wasNonOwnerOverwrite && !NonOwnerOverwrite && DockPaneVM.GroupItems.Count > 0)
        {
          foreach (var item in DockPaneVM.GroupItems)
          {
            item.Selected = _overwriteOrigSharedGroupIDs.Contains(item.GroupID);
          }
        }

        if (this.PortalFolderDisplayName != _overwriteItem._folderName)
        {
          this.PortalFolderDisplayName = _overwriteItem._folderName;
          if (this.PortalFolderIsDropDownOpen)
            this.PortalFolderIsDropDownOpen = false;
        }
      }
    }

    private bool IsGlobalSceneTilingSchemeWGS84()
    {
      // Only a scene in local viewing mode can qualify.
      if (!IsScene || DockPaneVM.CurrentMapView.MapViewingMode != MapViewingMode.SceneLocal)
        return false;

      if (ServiceItemsVM == null)
        return false;

      // True when any new, valid elevation or hosted map service item has a cache tiling scheme
      // whose spatial reference WKID is 4326, which is WGS84 geographic.
      for (int index = 0; index < ServiceItemsVM.Count; index++)
      {
        ServiceItemViewModel item = ServiceItemsVM[index];
        if (item.IsValid && !item.ExistService)
        {
          // elevation and hosted layers are both 3dcache
          if (item.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer || item.ItemType == ServiceItemType.ServiceItemTypeHostedMapService)
          {
            if (item.ServiceManifest != null &&
              item.ServiceManifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference.WKID == 4326)
              return true;
          }
        }
      }

      return false;
    }

    #endregion

    /// <summary>
    /// Keeps only the two workforce keywords found in typeKeywords, comma-joined in a fixed order.
    /// Example: both present gives "Workforce Worker,Workforce Dispatcher"; neither present gives
    /// an empty string.
    /// </summary>
    private void GetReservedKeywords(string properties)
    {
      SharingUtilities.GetParameterFromList(properties, "typeKeywords", out string typeKeywords);
      string reservedKeyword = string.Empty;
      if (typeKeywords.Contains("Workforce Worker"))
      {
        reservedKeyword += "Workforce Worker";
      }
      if (typeKeywords.Contains("Workforce Dispatcher"))
      {
        if (!string.IsNullOrEmpty(reservedKeyword))
          reservedKeyword += ",";
        reservedKeyword += "Workforce Dispatcher";
      }

      OverwrittenItemReservedKeyword = reservedKeyword;
    }

    /// <summary>
    /// Reset on each call, then set when any top-level layer reports an in-memory database. The
    /// scan stops at the first hit.
    /// </summary>
    private void CheckInMemoryDB()
    {
      HasInMemoryDB = false;
      foreach (var layer in ActiveMap.Layers)
      {
        if (SharingUtilities.HasInMemoryDB(layer))
        {
          HasInMemoryDB = true;
          break;
        }
      }
    }

    private bool IsLinkChartUnsupported()
    {
      // Link charts are unsupported on portals older than 2024.1.
      if (IsLinkChart && DockPaneVM.PortalVersion < new Version("2024.1"))
      {
        return true;
      }
      return false;
    }
  }
}
