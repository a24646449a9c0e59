/*
 * Drives sharing a locator as a portal item from the sharing pane. InitAsync records the share
 * mode, picks a federated server, opens a standalone connection when saving an offline service
 * definition, and loads server and portal folders. It then gates on sign-in, role and privilege,
 * base initialization, and server type and portal version. For overwrites, InitOverwriteInfo
 * verifies the existing item and copies its name, folders and categories into the pane.
 * IsValidToShare, GetDisabledTooltip and UpdateSharingPaneMessage repeat the portal, role and
 * federated-server checks so that the button state, tooltip and pane message agree, and offline
 * mode skips most server checks.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Specializes GeocodeViewModelBase for locator items; its overrides supply the manifest
  /// operation, the overwrite lookup and the text resources shown in the pane.
  /// </summary>
  internal class LocatorItemViewModel : GeocodeViewModelBase
  {
    /// <summary>
    /// Bit mask ANDed with DockPaneVM.UserPrivilege; a zero result means the publish privilege is
    /// absent, which blocks sharing unless an offline service definition is being saved.
    /// </summary>
    private const int PublishServerPrivilege = 131072;

    public LocatorItemViewModel()
      : base()
    {
      // The package type is set once here and is not changed anywhere else in this class.
      SetPackageType(esriPackageType.esriPackageType_LocatorItem);
    }

    /// <summary>
    /// Set by InitOverwriteInfo from the active portal, and later read by CheckCanOverwrite and
    /// UpdateOverwriteConfig.
    /// </summary>
    public string OverwrittenPortalURL { get; set; }

    public string OverwrittenAccount { get; set; }

    /// <summary>
    /// Set from the guid of the item being overwritten; CheckCanOverwrite, the service lookup and
    /// UpdateOverwriteConfig all use it.
    /// </summary>
    public string OverwriteItemID { get; set; }

    /// <summary>
    /// InitAsync resets this to true on every call and sets it to false only when the role or
    /// privilege check fails.
    /// </summary>
    public bool HasPublisherRights { get; set; }

    /// <summary>
    /// Returns null when the lookup throws, after tracing the exception; the project ID stays -1
    /// when no project is open.
    /// </summary>
    private async Task<string[]> GetAllPortalFolders()
    {
      int projectID = -1;
      if (Project.Current != null)
        projectID = Project.Current.GetID();
      string[] folders = null;
      try
      {
        folders = await SharingModule.GetPortalFoldersAsync(projectID, Progressor.None, -1);
      }
      catch (Exception exc)
      {
        Trace.WriteLine(exc.ToString());
      }
      return folders;
    }

    /// <summary>
    /// Checks run in a fixed order: offline bypass, null sign-on (false with no message), sign-in,
    /// role, then privilege. Each failing step after the null check sets its own pane message. The
    /// role is lowercased first, so "ORG_Admin" passes.
    /// </summary>
    private async Task<bool> CheckUserRoleAndPrivileges(SignOn signOn)
    {
      if (OfflineServiceDefinition)
        return true;
      if (signOn == null)
        return false;

      if (!DockPaneVM.IsSignedIn)
      {
        SetSharingPaneErrorMessage(SharingPaneViewRes.GS_SignInMessage);
        return false;
      }

      string userRole = string.Empty;
      userRole = await signOn.GetSignedOnUserRoleAsync(string.Empty);
      userRole = userRole.ToLower();
      if (userRole != "org_admin" && userRole != "org_publisher")
      {
        SetSharingPaneErrorMessage(SharingPaneViewRes.GS_UserRoleMessage);
        return false;
      }

      if ((DockPaneVM.UserPrivilege & PublishServerPrivilege) == 0)
      {
        SetSharingPaneErrorMessage(SharingPaneViewRes.GS_PublishServerPrivilegeWarning);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Fails without a pane message when the server-type lookup throws. Otherwise the type must
    /// equal "AGSServer" ignoring case and the portal must be at least 4.4, so a 4.3 portal gets
    /// GS_PortalMessage.
    /// </summary>
    private async Task<bool> CheckValidServerVersion()
    {
      if (OfflineServiceDefinition)
        return true;

      // Check if the target server type and the portal version are valid
      int mapViewProjectID = -1;
      if (Project.Current != null)
        mapViewProjectID = Project.Current.GetID();
      string serverType = string.Empty;
      try
      {
        serverType = await SharingModule.GetServerTypeAsync(mapViewProjectID, GetServerConnectionID().ToString(), Progressor.None);
      }
      catch (Exception exc)
      {
        Trace.WriteLine(exc.ToString());
        return false;
      }
      if (string.Compare(serverType, "AGSServer", true) != 0 || DockPaneVM.PortalVersion < new Version("4.4"))
      {
        SetSharingPaneErrorMessage(SharingPaneViewRes.GS_PortalMessage);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Joins the catalog path and item name with exactly one slash: "a/b" and "loc" give "a/b/loc",
    /// and so does "a/b/".
    /// </summary>
    private string GetFullOverwriteItemPath(ItemInfoValue? overwriteIiv)
    {
      if (!overwriteIiv.HasValue || !overwriteIiv.HasValue)
        return string.Empty;
      string catalogPath = overwriteIiv.Value.catalogPath;
      string itemName = overwriteIiv.Value.name;

      if (!catalogPath.EndsWith("/"))
        catalogPath += "/";
      return (catalogPath + itemName);
    }

    /// <summary>
    /// Runs only for offline service definitions and keeps the connection ID from Item1. InitAsync
    /// later leaves this value untouched in offline mode.
    /// </summary>
    private async Task InitForOfflineSD()
    {
      if (!OfflineServiceDefinition)
        return;
      SetPortalVersionForOfflineSD();
      var result = await SharingModule.AddStandaloneServerConnection(string.Empty);
      _serverConnectionID = result.Item1;
    }

    private void SetPortalVersionForOfflineSD()
    {
      if (!OfflineServiceDefinition)
        return;
      // Resets the dock pane to offline state, using a portal version built from the REST API
      // version string returned by Constants.GetRestAPIVersion.
      DockPaneVM.ResetForOfflineOrServer(new Version(Constants.GetRestAPIVersion(99d)), true);
    }

    /// <summary>
    /// Returns false at the first failed gate: role or privilege, base init, or server version.
    /// Folders and the federated server are loaded before these gates, so the lists are filled even
    /// when false is returned.
    /// </summary>
    public override async Task<bool> InitAsync(string locPath, bool configOnly = false, bool selectionOnly = false, ServiceItemViewModel configService = null, bool overwrite = false, string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteIiv = null, bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation = "")
    {
      PublishToStandaloneServer = false;
      SaveServiceDefinition = saveSD;
      OfflineServiceDefinition = offlineSD;
      ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;
      HasPublisherRights = true;
      // Each init builds a new root folder node, which drops any earlier folder tree.
      this._rootFolderItem = new ServiceFolderItemViewModel(null, null, true, Properties.Resources.MyContent);
      this._rootFolderItem.ItemType = ServiceItemType.ServiceItemTypeFolder;

      // select the hosted federated server if there is one; otherwise, select the first one
      this._selectedFederatedServer = DockPaneVM.FederatedServerInfos.FirstOrDefault(s => s.IsHosted);
      if (this._selectedFederatedServer == null && DockPaneVM.FederatedServerInfos.Count > 0)
        this._selectedFederatedServer = DockPaneVM.FederatedServerInfos.FirstOrDefault();

      // Must come before GetServerFolders, so that in offline mode the standalone connection
      // exists while folders are read.
      await InitForOfflineSD();
      await GetServerFolders(this._selectedFederatedServer);
      // Set after GetServerFolders, except offline, which keeps the standalone connection that
      // InitForOfflineSD stored. It is -1 when no federated server exists.
      if (!OfflineServiceDefinition)
        _serverConnectionID = (SelectedFederatedServer == null ? -1 : SelectedFederatedServer.Index);
      // Filters the federated servers down to those valid for the "GeocodeServer" type.
      // GetDisabledTooltip and UpdateSharingPaneMessage later check the count of that list.
      UpdateValidFederateServerInfo("GeocodeServer");
      NotifyPropertyChanged(() => SelectedFederatedServer);
      string[] folders = await GetAllPortalFolders();
      // The list is replaced under _locks; a null or empty result leaves it empty, and blank
      // folder names are dropped.
      lock (_locks)
      {
        _portalFolders.Clear();
        if (folders != null && folders.Length > 0)
          _portalFolders.AddRange(folders.Where(f => !string.IsNullOrEmpty(f)));
      }
      SignOn signOn = SharingModule.CoreInternal.GetSignOn();
      if (!await CheckUserRoleAndPrivileges(signOn))
      {
        HasPublisherRights = false;
        return false;
      }

      // Base initialization runs only after the role check passes, so users without publish rights
      // never reach it.
      if (!await base.InitAsync(locPath, configOnly, selectionOnly, configService, overwrite, targetServer, targetServerUrl, overwriteIiv, saveSD, offlineSD, serviceDefinitionSaveLocation))
        return false;

      if (!await CheckValidServerVersion())
        return false;

      UpdateSharingPaneMessage();
      return true;
    }

    /// <summary>
    /// Adds the publish-privilege bit test to the base rules; offline service definitions skip it.
    /// </summary>
    public override bool IsValidToShare()
    {
      if (!base.IsValidToShare())
        return false;

      // Check privilege
      if (!OfflineServiceDefinition)
      {
        if ((DockPaneVM.UserPrivilege & PublishServerPrivilege) == 0)
          return false;
      }
      return true;
    }

    protected override async Task<bool> InitializeManifest(string manifestPath)
    {
      // Uses the stage-and-upload-locator operation with an empty extra argument and the current
      // server connection.
      return await InitializeManifestImpl(manifestPath, eSharingOperation.StageAndUploadLocator, string.Empty,
        GetServerConnectionID());
    }

    /// <summary>
    /// In TestMode all lookups are skipped, and both display names are set to empty strings before
    /// returning true. Otherwise it returns false when the item info is missing, the find provider
    /// can't be built, the item can't be overwritten, the service has no name, or the item is a
    /// filter locator or flagged IsAGOL.
    /// </summary>
    protected override async Task<bool> InitOverwriteInfo(SharingSession sharingSession, ItemInfoValue? iiv)
    {
      if (sharingSession == null)
        return false;

      OverwrittenPortalURL = DockPaneVM.ActivePortalURL;
      OverwrittenAccount = DockPaneVM.SignedUserName;
      string serverName = string.Empty;
      string overwriteTitle = string.Empty;

      if (!FrameworkApplication.TestMode)
      {
        if (!iiv.HasValue)
          return false;

        // Must be set before CheckCanOverwrite, which reads it together with OverwrittenPortalURL.
        OverwriteItemID = iiv.Value.guid;
        string fullOverwritePath = GetFullOverwriteItemPath(iiv);
        FindProvider findProvider = FindProvider.Deserialize(await GeoDatabaseModule.Current.CatalogFindManager.GetFindProviderInfoAsync(ProjectID, fullOverwritePath, iiv.Value.name, false));
        if (findProvider == null)
          return false;

        // Before retrieve overwriteItem from opened sharingSession, need to check if the item in r2l exists (it might be deleted)
        if (!await CheckCanOverwrite())
        {
          SetSharingPaneErrorMessage(ItemDoesNotExistErrorMessage);
          return false;
        }

        _overwriteItem = await sharingSession.GetServiceInfoFromID(OverwrittenPortalURL, OverwriteItemID);
        // The item's categories replace any earlier ones, after sanitizing.
        MyCategories.Clear();
        MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));

        if (string.IsNullOrEmpty(_overwriteItem._serviceName))
        {
          SetSharingPaneErrorMessage(OverwriteNoNameErrorMessage);
          return false;
        }

        // Index -1 clears the list selection, so only the display name is shown, falling back to
        // the root-folder resource when the item has no service folder.
        ServerFolderSelectedIndex = -1;
        if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
          ServerFolderDisplayName = Properties.Resources.ServerFolderRoot;
        else
          ServerFolderDisplayName = _overwriteItem._serviceFolderName;

        if (!string.IsNullOrWhiteSpace(_overwriteItem._folderID))
        {
          // Resolves the folder ID to a name and writes that name to Folder, the display name and
          // the overwrite item so they stay consistent.
          string onlineFolder = await SharingUtilities.GetOnlineFolderNameAsync(_overwriteItem._folderID, -1);
          Folder = onlineFolder;
          PortalFolderDisplayName = Folder;
          _overwriteItem._folderName = onlineFolder;
          PortalFolderSelectedIndex = -1;
        }
        else
          PortalFolderDisplayName = GetPortalRootFolderName();
        if (PortalFolderIsDropDownOpen)
          PortalFolderIsDropDownOpen = false;

        if (iiv.HasValue)
          overwriteTitle = iiv.Value.title;

        serverName = _overwriteItem._serviceName;
        // Both rejection cases still fill the display names before returning false, so the pane
        // title can show which item was refused.
        if (findProvider.IsFilterLocator)
        {
          SetSharingPaneErrorMessage(SharingPaneViewRes.GS_OverwriteLocatorViewError);
          DisplayName = serverName;
          OverwriteDisplayName = overwriteTitle;
          return false;
        }
        if (findProvider.IsAGOL)
        {
          SetSharingPaneErrorMessage(SharingPaneViewRes.GS_OverwriteAGOError);
          DisplayName = serverName;
          OverwriteDisplayName = overwriteTitle;
          return false;
        }
      }

      DisplayName = serverName;
      OverwriteDisplayName = overwriteTitle;

      return true;
    }

    protected override async Task UpdateOverwriteConfig(int updateFlag)
    {
      await UpdateOverwriteConfigImpl(updateFlag, OverwriteItemID, OverwrittenPortalURL);
    }

    protected override async Task UpdateConfig()
    {
      await UpdateConfigImpl(eSharingOperation.StageAndUploadLocator, string.Empty, string.Empty);
    }

    /// <summary>
    /// Runs on the QueuedTask thread. A COMException yields false, and the out values are
    /// discarded.
    /// </summary>
    protected override async Task<bool> CheckCanOverwrite()
    {
      return await QueuedTask.Run(() =>
      {
        string tempConnectionFilePath;
        string serviceName;
        string folderName;
        string connErrMsg;
        try
        {
          return SharingModule.SharingService.CanOverwriteServiceID(OverwrittenPortalURL, OverwriteItemID, out tempConnectionFilePath, out serviceName, out folderName, out connErrMsg);
        }
        catch (COMException exc)
        {
          Trace.WriteLine(exc.ToString());
          return false;
        }
      });
    }

    /// <summary>
    /// Reasons are checked in a fixed priority order, and the first match wins. The
    /// federated-server message applies only from portal 3.10 upward; Version compares minor
    /// numbers as integers, so 3.9 is below 3.10 and gets no such message.
    /// </summary>
    public override string GetDisabledTooltip()
    {
      if (!DockPaneVM.IsPortal)
        return Properties.Resources.ArcgisOnlineNotSupportLocatorMessage;

      if (!DockPaneVM.HasPublishRole && !OfflineServiceDefinition)
        return Properties.Resources.NeedPrivilegeAccountTooltip;

      if (!OfflineServiceDefinition)
      {
        // check if we have valid federated servers
        if (ValidFederatedServerInfos.Count <= 0 && DockPaneVM.PortalVersion >= new Version("3.10"))
          return Properties.Resources.NoFederatedServerMessage;
      }

      if (!ValidToShare)
      {
        // When the base class gives no reason, the invalid-name message is used instead, if there
        // is one.
        string errorMsg = base.GetDisabledTooltip();
        if (string.IsNullOrEmpty(errorMsg) && !string.IsNullOrEmpty(InvalidNameMessage))
          errorMsg = InvalidNameMessage;
        return errorMsg;
      }
      return string.Empty;
    }

    public override string GetSuccessMessage()
    {
      // Both messages are filled with the current local time.
      if (SaveServiceDefinition)
        return string.Format(SharingPaneViewRes.GS_SaveSDToPortalSuccessMessage, DateTime.Now);
      return string.Format(SharingPaneViewRes.GS_SuccessMessage, DateTime.Now);
    }

    /// <summary>
    /// Uses the same order and conditions as GetDisabledTooltip, but also shows the message in the
    /// pane and returns false on the first failure.
    /// </summary>
    protected override bool UpdateSharingPaneMessage()
    {
      if (!base.UpdateSharingPaneMessage())
        return false;

      if (!DockPaneVM.IsPortal)
      {
        SharingPaneErrorMessage = Properties.Resources.ArcgisOnlineNotSupportLocatorMessage;
        ShowSharingPaneErrorMessage = Visibility.Visible;
        return false;
      }

      if (!DockPaneVM.HasPublishRole && !OfflineServiceDefinition)
      {
        SharingPaneErrorMessage = Properties.Resources.NeedPrivilegeAccountTooltip;
        ShowSharingPaneErrorMessage = Visibility.Visible;
        return false;
      }

      if (!OfflineServiceDefinition)
      {
        if (ValidFederatedServerInfos.Count <= 0 && DockPaneVM.PortalVersion >= new Version("3.10"))
        {
          SharingPaneErrorMessage = Properties.Resources.NoFederatedServerMessage;
          ShowSharingPaneErrorMessage = Visibility.Visible;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Priority order: overwrite title, then the offline save title with the source locator name,
    /// then the generic subtitle.
    /// </summary>
    protected override void SetTitle()
    {
      if (Overwrite)
        Title = string.Format(SharingPaneViewRes.GS_OverwriteLocatorItemTitle, OverwriteDisplayName);
      else if (OfflineServiceDefinition)
        Title = string.Format(SharingPaneViewRes.GS_SaveSDTitle, SourceLocatorName);
      else
        Title = SharingPaneViewRes.GS_PaneSubtitle;
    }

    public override string LoadMetadataFromService
    {
      get { return SharingPaneViewRes.GS_LoadLocatorItemMetadata; }
    }

    public override string LoadMetadataFromServiceTooltip
    {
      get { return SharingPaneViewRes.GS_LoadLocatorItemMetadataOptionTooltip; }
    }

    public override string LoadMetadataFromLocatorTooltip
    {
      get { return SharingPaneViewRes.GS_LoadLocatorMetadataForLocatorItemToolTip; }
    }

    public override string OverwriteServiceNotExistsErrorMessage
    {
      // Formatted with DisplayName, which InitOverwriteInfo sets from the existing service name.
      get { return string.Format(SharingPaneViewRes.GS_OverwriteLocatorNotExistWarningMessage, DisplayName); }
    }

    public override string OverwriteNoNameErrorMessage
    {
      get { return SharingPaneViewRes.GS_OverwriteNoNameLocatorErrorMessage; }
    }

    public override string OverwriteTitle
    {
      get { return string.Format(SharingPaneViewRes.GS_OverwriteLocatorItemTitle, DisplayName); }
    }

    internal override string PackageType
    {
      get { return Properties.Resources.LocatorLower; }
    }

    public override string FinishSharingMessage
    {
      get
      {
        // When only saving a service definition, the staging message replaces the publishing one.
        if (SaveServiceDefinition)
          return Properties.Resources.FinishStaging;
        return SharingPaneViewRes.FinishPublishing;
      }
    }

    public override string PortalFolderTooltip
    {
      get { return SharingPaneViewRes.GS_PortalFolderTooltip; }
    }
  }
}
