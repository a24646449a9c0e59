/*
 * Drives the sharing pane that publishes an already extracted cache file as a web layer to a
 * hosted federated server. InitAsync resets state, stores the cache path, picks the first hosted
 * server and derives the cache and service type from the file extension before it fetches the
 * manifest. The later calls depend on that type. UpdateNewContent builds the content tree shown to
 * the user from the same type. IsValidToShare and GetDisabledTooltip run matching portal, server
 * and privilege checks, so a blocked share can give its reason.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class PublishExtractCacheViewModel : WebLayerViewModel
  {
    public PublishExtractCacheViewModel()
      : base()
    {
      SetPackageType(esriPackageType.esriPackageType_WebLayer);
    }

    public override ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        // The header list is built once and then reused. It is rebuilt only when it is missing or
        // empty, and it always holds General followed by Content.
        if (_panelHeader == null || (_panelHeader != null && _panelHeader.Count() == 0))
        {
          _panelHeader = new ObservableCollection<PanelHeader>();
          PanelHeader generalHeader = new PanelHeader();
          generalHeader.Text = Properties.Resources.General;

          PanelHeader contentHeader = new PanelHeader();
          contentHeader.Text = Properties.Resources.Content;
          _panelHeader.Add(generalHeader);
          _panelHeader.Add(contentHeader);
        }
        return _panelHeader;
      }
    }
    public override async Task<bool> InitAsync(bool configOnly = false,
                                               bool selectionOnly = false,
                                               ServiceItemViewModel configService = null,
                                               bool overwrite = false,
                                               WebMapViewModel parent = null,
                                               bool imageService = false,
                                               bool isLERC = false,
                                               string rasterPath = "",
                                               string mapPath = "",
                                               string targetServer = "",
                                               string targetServerUrl = "",
                                               ItemInfoValue? overwriteServiceIvv = null,
                                               bool saveSD = false,
                                               bool offlineSD = false,
                                               string serviceDefinitionSaveLocation = "")
    {
      // Without an active sharing session nothing is initialized and the caller gets false.
      if (SharingModule.GetActiveSharingSession() == null)
        return false;
      Reset();
      // The path must be stored before SetExtractedCacheProps runs, because that method reads it
      // to choose the cache type, display name and title.
      _rasterDataPath = rasterPath;
      UpdateValidFederateServerInfo("MapServer");

      // Picks the first server flagged as hosted. If no server qualifies, the field stays null,
      // and the later checks that read SelectedFederatedServer rely on this choice.
      _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted == true);
      SetExtractedCacheProps();
      _featureService = false;
      ExtractedCacheService = true;
      _avoidCopyingData = true;
      _copyingData = false;
      await GetManifest((eSVCServiceType)(5),
                        "",
                         esriSVCServerType.esriSVCServerType_FullServer,
                        GetServerConnectionID(),
                        "");
      UpdateSharingPaneMessage();
      // The flags are cleared only after all setup and the manifest fetch are done, so the pane
      // starts unmodified and idle.
      IsModified = false;
      IsBusy = false;
      return true;
    }

    public override async Task UpdateNewContent(string folder, string name)
    {
      var retVal = SharingModule.GetServerConnectionID();
      ServiceFolderItemViewModel folderItem = null;

      // Scene layer is the default, so the scene service type and any unmatched type both produce
      // a web scene layer item.
      ServiceItemType type = ServiceItemType.ServiceItemTypeWebSceneLayer;
      if (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCacheVectorTileService)
        type = ServiceItemType.ServiceItemTypeVectorTileServiceLayer;
      else if (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCacheTileService)
        type = ServiceItemType.ServiceItemTypeWebTileLayer;
      else if (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCacheElevationService)
        type = ServiceItemType.ServiceItemTypeElevationServiceLayer;
      else if (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCache3DTilesService)
        type = ServiceItemType.ServiceItemType3DTilesService;

      lock (_locks)
      {
        // A folder node is created only for a non-empty folder name. An empty name places the
        // service directly under the root.
        if (folder.Length > 0)
        {
          folderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
          folderItem.Children.Clear();
        }
      }
      lock (_locks)
      {
        // Selection, children and NewServiceItem are cleared before the rebuild, so each call
        // replaces the tree instead of adding to it.
        _rootFolderItem.ItemSelection.ClearSelection();
        _rootFolderItem.Children.Clear();
        NewServiceItem.Clear();
        NewServiceItem.Add(_rootFolderItem);
        var aService = new ServiceItemViewModel(_rootFolderItem,
                                                 folder.Length > 0 ? folderItem : _rootFolderItem,
                                                 true,
                                                 name,
                                                 type, "", "", "");
        // Only 3D tiles services get a sub type, and it is taken from the integrated mesh flag.
        if (type == ServiceItemType.ServiceItemType3DTilesService)
          aService.SubType = ExtractedCache3DTilesIntegratedMesh ? "IntegratedMesh" : "3DObject";
        aService.Children.Clear();
        if (folder.Length == 0)
          _rootFolderItem.Children.Add(aService);
        else if (folderItem != null)
        {
          folderItem.Children.Add(aService);
          _rootFolderItem.Children.Add(folderItem);
        }
      }
    }
    private void SetExtractedCacheProps()
    {
      DisplayName = "Default";
      // The output name defaults to the file name without its extension.
      var outputName = Path.GetFileNameWithoutExtension(_rasterDataPath);
      var ext = Path.GetExtension(_rasterDataPath);
      if (string.Compare(ext, ".i3srest", true) == 0)
      {
        ExtractedCacheFileType = ExtractedCacheType.ExtractedCacheTypeI3srest;
        ExtractedCacheServiceType = WebLayerViewModel.ExtractedCacheSceneService;
      }
      else if (string.Compare(ext, ".eslpk", true) == 0)
      {
        // .eslpk files get the same file type and service type as .i3srest files.
        ExtractedCacheFileType = ExtractedCacheType.ExtractedCacheTypeI3srest;
        ExtractedCacheServiceType = WebLayerViewModel.ExtractedCacheSceneService;
      }
      else if (string.Compare(ext, ".tiles", true) == 0)
      {
        ExtractedCacheFileType = ExtractedCacheType.ExtractedCacheTypeTiles;
        ExtractedCacheServiceType = WebLayerViewModel.ExtractedCacheTileService;
      }
      else if (string.Compare(ext, ".vtiles", true) == 0)
      {
        ExtractedCacheFileType = ExtractedCacheType.ExtractedCacheTypeVTiles;
        ExtractedCacheServiceType = WebLayerViewModel.ExtractedCacheVectorTileService;
      }
      else if (string.Compare(ext, ".json", true) == 0)
      {
        ExtractedCacheFileType = ExtractedCacheType.ExtractedCacheType3DTiles;
        ExtractedCacheServiceType = WebLayerViewModel.ExtractedCache3DTilesService;
        // For .json the name comes from the containing folder. For C:\data\mesh\tileset.json the
        // directory is C:\data\mesh, so the name is mesh.
        outputName = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(_rasterDataPath).TrimEnd('\\'));
      }
      // An empty name keeps the Default display name, but the title is still formatted with the
      // raw name.
      if (!String.IsNullOrEmpty(outputName))
        DisplayName = SharingUtilities.UpdateFileName(outputName);

      Title = String.Format(Properties.Resources.SharingWebLayerTitle, outputName);
    }
    public override bool IsValidToShare()
    {
      // Rejects a non-portal, an older portal or a server below 10.99. A server at 11.2 passes
      // here but is rejected below for 3D tiles, which need 11.39.
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("10.1") ||
          SelectedFederatedServer.ServerVersion < 10.99)
        return false;
      if (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCache3DTilesService)
      {
        if (DockPaneVM.PortalVersion < new Version("2024.2") ||
            SelectedFederatedServer.ServerVersion < 11.39)
          return false;
      }
      if (!DockPaneVM.IsSignedIn)
        return false;

      // Both privilege bits must be set, and missing either one blocks sharing.
      if ((DockPaneVM.UserPrivilege & 131072) == 0 ||
        (DockPaneVM.UserPrivilege & 8388608) == 0)
        return false;

      // The base class rules decide only after all of these layer-specific checks pass.
      return base.IsValidToShare();
    }
    public override string GetDisabledTooltip()
    {
      // Checks run in a fixed order and the first failing condition picks the message, so portal
      // problems are reported before server and privilege problems.
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("10.1") ||
          (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCache3DTilesService && DockPaneVM.PortalVersion < new Version("2024.2")))
        return Properties.Resources.ShareUnsupportedPortalTooltip;
      // A server that is both read-only and unreachable is reported as unreachable.
      if (SelectedFederatedServer.IsReadOnly || !SelectedFederatedServer.IsServerAccessible)
      {
        if (SelectedFederatedServer.IsServerAccessible)
          return Properties.Resources.ReadOnlyFederatedServerTooltip;
        else
          return Properties.Resources.InAccessibleFederatedServerTooltip;
      }
      if (SelectedFederatedServer.ServerVersion < 10.99 ||
          (ExtractedCacheServiceType == WebLayerViewModel.ExtractedCache3DTilesService && SelectedFederatedServer.ServerVersion < 11.39))
        return Properties.Resources.ShareUnsupportFederatedServerTooltip;

      // The two privilege bits are tested separately here, each with its own tooltip. When both
      // are missing, the 8388608 bit is reported first.
      if ((DockPaneVM.UserPrivilege & 8388608) == 0)
        return Properties.Resources.NeedPrivilegeAccountTooltip;

      if ((DockPaneVM.UserPrivilege & 131072) == 0)
        return Properties.Resources.NoShareServerServicePrivilegeTooltip;

      return base.GetDisabledTooltip();
    }
    /// <summary>
    /// Always true for this layer type.
    /// </summary>
    public override bool IsPublishedToServer()
    {
      return true;
    }
  }
}
