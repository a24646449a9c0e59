/*
 * Drives the sharing pane that publishes the standalone videos selected in the contents pane as a
 * video service on a federated video server. InitAsync either loads an existing service
 * configuration, or gathers the selected videos into VideoItems, joins their URIs into the data
 * path, takes the name, summary and tags from the first video and fetches the manifest.
 * UpdateNewContent turns VideoItems into a content tree with one child per video, and ResetEx
 * empties the list again. VideoItems is bound to the UI and synchronized on the inherited _locks
 * object. The readiness checks and pane messages gate sharing on portal version, an available
 * video server and two privilege bits.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Sharing
{
  internal class PublishVideoServiceViewModel : WebLayerViewModel
  {
    /// <summary>
    /// Holds the videos being shared. InitAsync fills it, UpdateNewContent reads it and ResetEx
    /// clears it.
    /// </summary>
    private ObservableCollection<StandaloneVideo> _videoItems = null;
    public ObservableCollection<StandaloneVideo> VideoItems
    {
      get { return _videoItems; }
      set
      {
        SetProperty(ref _videoItems, value, () => VideoItems);
      }
    }
    public PublishVideoServiceViewModel()
      : base()
    {
      SetPackageType(esriPackageType.esriPackageType_WebLayer);
      _videoItems = new ObservableCollection<StandaloneVideo>();
      // Registering the collection with _locks lets WPF bindings follow changes made on other
      // threads, as long as writers hold the same lock, as ResetEx and UpdateNewContent do.
      BindingOperations.EnableCollectionSynchronization(_videoItems, _locks);
    }
    public override ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        // Built once with the General, Configuration and Content headers, and rebuilt only when it
        // is missing or empty.
        if (_panelHeader == null || (_panelHeader != null && _panelHeader.Count() == 0))
        {
          _panelHeader = new ObservableCollection<PanelHeader>();
          PanelHeader generalHeader = new PanelHeader();
          generalHeader.Text = Properties.Resources.General;
          PanelHeader configurationHeader = new PanelHeader();
          configurationHeader.Text = Properties.Resources.Configuration;
          PanelHeader contentHeader = new PanelHeader();
          contentHeader.Text = Properties.Resources.Content;
          _panelHeader.Add(generalHeader);
          _panelHeader.Add(configurationHeader);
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
      if (SharingModule.GetActiveSharingSession() == null)
        return false;
      Reset();

      // The input parameters must be stored first, because the code below reads ConfigOnly and the
      // target server values.
      SetInputParams(configOnly, selectionOnly, configService, overwrite, parent, 
                     rasterPath, targetServer, targetServerUrl, saveSD, offlineSD, serviceDefinitionSaveLocation);

      SetMapView();
      Title = Properties.Resources.ShareVideoLayerTitle;
      UpdateValidFederateServerInfo("VideoServer");

      // Chooses the first valid server whose ServerTypes string is exactly VideoServer. The field
      // is null if no server matches.
      _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.ServerTypes == "VideoServer");
      // Configuration-only mode loads the existing service settings. It skips gathering videos and
      // fetching the manifest.
      if (ConfigOnly)
        await InitConfigOnly();
      else
      {
        string videoItemPath = "";
        foreach (var aVideoLayer in SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos)
        {
          _videoItems.Add(aVideoLayer);
          // The URIs are joined with a pipe, so two videos with URIs a and b give the data path
          // a|b.
          if (videoItemPath != "")
            videoItemPath += "|";
          videoItemPath += aVideoLayer.URI;
        }

        _rasterDataPath = videoItemPath;
        // The name, summary and tags come only from the first selected video. A missing snippet
        // becomes an empty summary.
        DisplayName = SharingUtilities.UpdateFileName(_videoItems[0].Name);
        ItemInfoValue? ivv = await ItemInfoHelper.GetItemInfoValueForSharingAsync(_videoItems[0].URI);
        if (ivv.HasValue)
        {
          Summary = ivv.Value.snippet == null ? String.Empty : ivv.Value.snippet;
          SetTags(ivv.Value.tags);
        }
        _featureService = false;
        VideoService = true;
        _avoidCopyingData = true;
        _copyingData = false;
        await GetManifest((eSVCServiceType)(5),
                          "",
                           esriSVCServerType.esriSVCServerType_FullServer,
                          GetServerConnectionID(),
                          "");
      }
      UpdateSharingPaneMessage();
      IsModified = false;
      // The flags are cleared only after the pane message is updated, so the pane starts
      // unmodified and idle.
      IsBusy = false;
      return true;
    }
    public override void ResetEx()
    {
      // Clears the base state first, then empties the video list under the lock that is shared
      // with the bindings.
      base.ResetEx();
      lock (_locks)
      {
        _videoItems.Clear();
      }
    }
    public override async Task UpdateNewContent(string folder, string name)
    {
      var retVal = SharingModule.GetServerConnectionID();

      ServiceFolderItemViewModel folderItem = null;
      // The item type is fixed to video service, whatever the content.
      ServiceItemType type = ServiceItemType.ServiceItemTypeVideoService;
      lock (_locks)
      {
        if (folder.Length > 0)
        {
          folderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
          folderItem.Children.Clear();
        }
      }
      lock (_locks)
      {
        // Each call rebuilds the tree from scratch: the root, an optional folder, the service, and
        // one layer child for each video.
        _rootFolderItem.ItemSelection.ClearSelection();
        _rootFolderItem.Children.Clear();
        NewServiceItem.Clear();
        NewServiceItem.Add(_rootFolderItem);
        var aService = new ServiceItemViewModel(_rootFolderItem,
                                                 folder.Length > 0 ? folderItem : _rootFolderItem,
                                                 true,
                                                 name,
                                                 type, "", "", "");
        aService.Children.Clear();
        foreach (StandaloneVideo aVideo in _videoItems)
        {
          // Each video becomes a child layer node of the service, in the same order as VideoItems.
          ServiceLayerItemViewModel vm = new ServiceLayerItemViewModel(_rootFolderItem, aService, true, aVideo, ServiceType.LayerServiceTypeFeatureService, null, false, false, false);
          aService.Children.Add(vm);
        }
        if (folder.Length == 0)
          _rootFolderItem.Children.Add(aService);
        else if (folderItem != null)
        {
          folderItem.Children.Add(aService);
          _rootFolderItem.Children.Add(folderItem);
        }
      }
    }
    public override void UpdateSharingPaneMessage()
    {
      // Both messages are hidden first. The rules are then tested in order and only the first
      // match sets the message. Offline service definitions return early and skip
      // UpdateShareStatus.
      ShowSharingPaneErrorMessage = Visibility.Collapsed;
      ShowHostedTableMessage = Visibility.Collapsed;
      if (OfflineServiceDefinition)
        return;
      if (!DockPaneVM.IsPortal)
      {
        SharingPaneErrorMessage = Properties.Resources.ShareUnsupportedPortalTooltip;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }
      else if (DockPaneVM.IsReadOnlyPortal)
      {
        SharingPaneErrorMessage = Properties.Resources.ReadOnlyPortalTooltip;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }
      else if (DockPaneVM.PortalVersion <= new Version("2025.1"))
      {
        SharingPaneErrorMessage = Properties.Resources.ShareUnsupportedPortalTooltip;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }
      else if (ValidFederatedServerInfos.Count <= 0)
      {
        SharingPaneErrorMessage = Properties.Resources.NoVideoServerMessage;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }
      else if ((DockPaneVM.UserPrivilege & 131072) == 0 || 
        (DockPaneVM.UserPrivilege & 8388608) == 0)
      {
        SharingPaneErrorMessage = Properties.Resources.NeedPrivilegeAccountTooltip;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }
      // The share status is refreshed whether or not a message was shown.
      UpdateShareStatus();
    }
    public override bool IsValidToShare()
    {
      // Requires a portal of at least 2025.2 and at least one valid video server before sign-in
      // and both privilege bits are checked.
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("2025.2") || ValidFederatedServerInfos.Count == 0)
        return false;
      if (!DockPaneVM.IsSignedIn)
        return false;

      if ((DockPaneVM.UserPrivilege & 131072) == 0 || 
        (DockPaneVM.UserPrivilege & 8388608) == 0)
        return false;

      return base.IsValidToShare();
    }
    public override string GetDisabledTooltip()
    {
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("2025.2"))
        return Properties.Resources.ShareUnsupportedPortalTooltip;

      if (ValidFederatedServerInfos.Count <= 0)
        return Properties.Resources.NoVideoServerMessage;

      // The privilege bits are reported one at a time, with the 8388608 bit first, so each tooltip
      // names a single missing privilege.
      if ((DockPaneVM.UserPrivilege & 8388608) == 0)
        return Properties.Resources.NeedPrivilegeAccountTooltip;

      if ((DockPaneVM.UserPrivilege & 131072) == 0)
        return Properties.Resources.NoShareServerServicePrivilegeTooltip;

      return base.GetDisabledTooltip();
    }
    public override string GetShareTooltip()
    {
      return Properties.Resources.ShareVideoLayerTooltip;
    }
    /// <summary>
    /// Always false, so no server folder is offered for video services.
    /// </summary>
    public override bool ShowFederatedServerFolder
    {
      get  { return false; }
    }
    internal override void InitService(ServiceItemViewModel serviceItem)
    {
      // Sets the video service flags and then reads the VideoResolutions staging setting from the
      // service's manifest.
      _avoidCopyingData = true;
      _copyingData = false;
      _featureService = false;
      _dynamicMapService = false;
      VideoService = true;
      _selectedLayerType = SharingLayerTypeOption.SharingLayerType_3DTiles;
      VideoServiceManifest = serviceItem.ServiceManifest;
      if (VideoServiceManifest != null)
      {
        object resolution = VideoServiceManifest.GetProperty("VideoResolutions", ePropertySet.ePropertySetStagingSettings, "");
        if (resolution != null)
        {
          // The setting is a comma-separated list matched without regard to case. For example,
          // sd,FHD sets the SD and FHD flags. Empty entries are dropped and unknown entries are
          // ignored.
          string[] resolutions = resolution.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          foreach (string str in resolutions)
          {
            if (str.ToString().ToUpper() == "SD")
              SDVideoResultion = true;
            else if (str.ToString().ToUpper() == "HD")
              HDVideoResultion = true;
            else if (str.ToString().ToUpper() == "FHD")
              FHDVideoResultion = true;
          }
        }
        else
        {
          // When there is no VideoResolutions value, all three resolution flags are turned off.
          SDVideoResultion = false;
          HDVideoResultion = false;
          FHDVideoResultion = false;
        }
      }
    }
  }
}
