/*
 * Drives the sharing pane when geodata is published as a portal item, either to a federated server
 * of the signed-in portal or, in offline mode, as a service definition through a standalone
 * connection. InitAsync stores the mode flags, builds the root folder, picks a federated server,
 * loads server and portal folders, runs the base initialization and then gates on user role,
 * publish privilege, server type and portal version, reporting each failure through the pane's
 * error message. For overwrites, InitOverwriteInfo records the portal URL, account and item ID,
 * which CheckCanOverwrite and UpdateOverwriteConfig then read back, so it must run before either.
 * The remaining overrides supply titles, tooltips and resource strings for this item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using QuaneniaSoftware.Windows.Extensions;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Portal-item variant of the geodata view model; the overrides below fill base-class state
    /// such as _serverConnectionID, _rootFolderItem, _overwriteItem and the folder lists.
    /// </summary>
    internal class GeodataItemViewModel : GeodataViewModelBase
    {
        public GeodataItemViewModel()
            : base()
        {
            // The package type is set at construction, so it is already in place before InitAsync
            // runs.
            SetPackageType(esriPackageType.esriPackageType_GeodataItem);
        }

        #region properties
        /// <summary>
        /// These three values stay null until InitOverwriteInfo fills them from the active portal
        /// and the chosen item; CheckCanOverwrite and UpdateOverwriteConfig depend on them.
        /// </summary>
        public string OverwrittenPortalURL { get; set; }
        public string OverwrittenAccount { get; set; }
        public string OverwriteItemID { get; set; }
        #endregion

        #region private methods

        /// <summary>
        /// Returns the portal folder names for the current project, with -1 as the project ID when
        /// no project is open. An exception is only traced and yields null, so callers must treat
        /// null as "no folders".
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
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            return folders;
        }

        /// <summary>
        /// Offline service definitions pass at once. Otherwise a null sign-on fails with no
        /// message, and the user must be signed in, have role org_admin or org_publisher, and hold
        /// the publish-server-service privilege bit. Each of those three failures sets its own pane
        /// error message before returning false.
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
            // Lowering the role first makes the comparison case-insensitive, so "ORG_Publisher" is
            // accepted.
            userRole = userRole.ToLower();
            if (userRole != "org_admin" && userRole != "org_publisher")
            {
                SetSharingPaneErrorMessage(SharingPaneViewRes.GS_UserRoleMessage);
                return false;
            }

            // Bit test: if UserPrivilege does not contain the publish-server-service flag, the AND
            // gives 0 and publishing is refused.
            if ((DockPaneVM.UserPrivilege & (int)eUserPrivileges.ePrivilege_PublisherPublishServerService) == 0)
            {
                SetSharingPaneErrorMessage(SharingPaneViewRes.GS_PublishServerPrivilegeWarning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Offline mode passes. Otherwise the selected connection must report server type
        /// "AGSServer" (case-insensitive) and the portal version must be at least 4.4. For example,
        /// AGSServer on portal 4.3 fails because 4.3 &lt; 4.4. An exception from the type lookup
        /// returns false without a pane message.
        /// </summary>
        private async Task<bool> CheckValidServerVersion()
        {
            if (OfflineServiceDefinition)
                return true;

            int projectID = -1;
            if (Project.Current != null)
                projectID = Project.Current.GetID();

            string serverVersion = string.Empty;
            try
            {
                serverVersion = await SharingModule.GetServerTypeAsync(projectID, GetServerConnectionID().ToString(), Progressor.None);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }

            if ((string.Compare(serverVersion, "AGSServer", true) != 0) || DockPaneVM.PortalVersion < new Version("4.4"))
            {
                SetSharingPaneErrorMessage(SharingPaneViewRes.GS_PortalMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Joins the catalog path and name with exactly one slash: "a/b" with "x" and "a/b/" with
        /// "x" both give "a/b/x". A missing value gives an empty string.
        /// </summary>
        private string GetFullOverwriteItemPath(ItemInfoValue? overwriteIiv)
        {
            if (!overwriteIiv.HasValue || !overwriteIiv.HasValue)
                return string.Empty;

            string parentPath = overwriteIiv.Value.catalogPath;
            string name = overwriteIiv.Value.name;
            if (!parentPath.EndsWith("/"))
                parentPath += "/";
            return parentPath + name;
        }

        /// <summary>
        /// Offline mode only. The offline version is set first, then a standalone connection is
        /// added with an empty server argument. Its ID becomes the connection used by later steps,
        /// and the returned item info is discarded.
        /// </summary>
        private async Task InitForOfflineSD()
        {
            if (!this.OfflineServiceDefinition)
                return;

            SetPortalVersionForOfflineSD();

            var (connectionID, iivb) = await SharingModule.AddStandaloneServerConnection("");
            _serverConnectionID = connectionID;
        }

        private void SetPortalVersionForOfflineSD()
        {
            if (!this.OfflineServiceDefinition)
                return;

            // Puts the dock pane into offline state with a REST API version taken from the fixed
            // argument to GetRestAPIVersion.
            this.DockPaneVM.ResetForOfflineOrServer(new Version(Constants.GetRestAPIVersion(99.0)), isOffline: true);
        }

        #endregion

        #region override methods
        /// <summary>
        /// Order matters: flags first, then the server and folders, then base initialization, then
        /// the role and version gates. A false return means a gate failed, and the pane message has
        /// usually been set already.
        /// </summary>
        public override async Task<bool> InitAsync(
            string locPath, 
            bool configOnly = false, 
            bool selectionOnly = false,
            ServiceItemViewModel configService = null, 
            bool overwrite = false, 
            string targetServer = "",
            string targetServerUrl = "",
            ItemInfoValue? overwriteIiv = null,
            bool saveSD = false, 
            bool offlineSD = false,
            string serviceDefinitionSaveLocation = "")
        {
            // Portal-item publishing never targets a standalone server. The save and offline flags
            // are stored first because InitForOfflineSD and the checks below read them.
            PublishToStandaloneServer = false;
            SaveServiceDefinition = saveSD;
            OfflineServiceDefinition = offlineSD;
            ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;

            // Root node of the portal folder tree, labelled with the My Content resource and typed
            // as a folder.
            _rootFolderItem = new ServiceFolderItemViewModel(
                null,
                null,
                true,
                Properties.Resources.MyContent);
            _rootFolderItem.ItemType = ServiceItemType.ServiceItemTypeFolder;

            // Prefers the first hosted federated server and falls back to the first one listed. It
            // stays null when the list is empty.
            _selectedFederatedServer = DockPaneVM.FederatedServerInfos.FirstOrDefault((s) => { return s.IsHosted; });
            if (_selectedFederatedServer == null && DockPaneVM.FederatedServerInfos.Count > 0)
                _selectedFederatedServer = DockPaneVM.FederatedServerInfos.FirstOrDefault();

            // Must run before the connection-ID assignment below, so that offline mode already
            // holds its standalone connection ID.
            await this.InitForOfflineSD();

            await GetServerFolders(_selectedFederatedServer);
            // -1 marks that no server is selected. Offline keeps the standalone connection that
            // InitForOfflineSD stored.
            if (!OfflineServiceDefinition)
                _serverConnectionID = SelectedFederatedServer != null ? SelectedFederatedServer.Index : -1;
            // The valid-server list is refreshed for the GeodataServer type before bindings are
            // told that the selection changed.
            UpdateValidFederateServerInfo("GeodataServer");
            NotifyPropertyChanged("SelectedFederatedServer");

            // Folders are fetched outside the lock, and the list is replaced under _locks with
            // null or empty names dropped. A failed fetch leaves the list empty rather than stale.
            string[] folders = await GetAllPortalFolders();
            lock (_locks)
            {
                _portalFolders.Clear();
                if (folders != null && folders.Length > 0)
                    _portalFolders.AddRange(folders.Where(f => { return !string.IsNullOrEmpty(f); }));
            }

            // The base call always gets saveSD false and an empty save location, while offlineSD
            // passes through; the save flag was already stored above.
            if (!await base.InitAsync(locPath, configOnly, selectionOnly, configService, overwrite, 
                                        targetServer, targetServerUrl, overwriteIiv, false, offlineSD, ""))
                return false;

            // Role and server checks run only after base initialization succeeds.
            SignOn signOn = SharingModule.CoreInternal.GetSignOn();
            if (!await CheckUserRoleAndPrivileges(signOn))
                return false;

            if (!await CheckValidServerVersion())
                return false;

            // The return value is ignored: this only refreshes the pane message, so InitAsync can
            // return true while the pane shows a blocking message.
            UpdateSharingPaneMessage();

            UpdateShareStatus();

            return true;
        }

        /// <summary>
        /// Adds the publish-server-service privilege requirement to the base rules, except for
        /// offline service definitions.
        /// </summary>
        public override bool IsValidToShare()
        {
            if (!base.IsValidToShare())
                return false;

            if (!OfflineServiceDefinition && (DockPaneVM.UserPrivilege & (int)eUserPrivileges.ePrivilege_PublisherPublishServerService) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Geodata-item manifests use StageAndUploadGeodata with no target server URL and the
        /// current connection ID.
        /// </summary>
        protected override async Task<bool> InitializeManifest(string manifestPath)
        {
            return await InitializeManifestImpl(manifestPath, eSharingOperation.StageAndUploadGeodata, 
                "", GetServerConnectionID());
        }

        /// <summary>
        /// Records the portal URL and account first. Outside test mode it then requires an item,
        /// resolves its find provider from the full catalog path, confirms the item can be
        /// overwritten, and copies its categories, service name, server folder and portal folder
        /// into the pane. Filtered geodata views and IsAGOL providers are rejected. In test mode
        /// all of that is skipped and the method returns true with empty names.
        /// </summary>
        protected override async Task<bool> InitOverwriteInfo(SharingSession sharingSession, ItemInfoValue? iiv)
        {
            if (sharingSession == null)
                return false;

            OverwrittenPortalURL = DockPaneVM.ActivePortalURL;
            OverwrittenAccount = DockPaneVM.SignedUserName;
            string overwriteName = string.Empty;
            string overwriteTitle = string.Empty;

            if (!FrameworkApplication.TestMode)
            { 
                if (!iiv.HasValue)
                    return false;

                // Must be set before CheckCanOverwrite below, which reads OverwriteItemID.
                OverwriteItemID = iiv.Value.guid;

                string gpPath = GetFullOverwriteItemPath(iiv);
                string gpJson = await GeoDatabaseModule.Current.CatalogFindManager.GetFindProviderInfoAsync(ProjectID,
                    gpPath, iiv.Value.name, false);

                // A provider description that cannot be deserialized aborts without a pane
                // message.
                FindProvider fp = FindProvider.Deserialize(gpJson);
                if (fp == null)
                    return false;

                if (!await CheckCanOverwrite())
                {
                    SetSharingPaneErrorMessage(ItemDoesNotExistErrorMessage);
                    return false;
                }

                // Existing categories are replaced, not merged, by the sanitized categories of the
                // item being overwritten.
                _overwriteItem = await sharingSession.GetServiceInfoFromID(OverwrittenPortalURL,OverwriteItemID);
                MyCategories.Clear(); 
                MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));
                if (string.IsNullOrEmpty(_overwriteItem._serviceName))
                {
                    SetSharingPaneErrorMessage(OverwriteNoNameErrorMessage);
                    return false;
                }

                // Clearing the selection index lets the display name show the overwritten item's
                // folder; an empty folder name means the server root.
                ServerFolderSelectedIndex = -1;
                if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
                {
                    ServerFolderDisplayName = Properties.Resources.ServerFolderRoot;
                }
                else
                {
                    ServerFolderDisplayName = _overwriteItem._serviceFolderName;
                }

                // A folder ID is resolved to its name and stored in Folder, in the display text
                // and in the overwrite item. No ID means the item sits in the portal root.
                if (!string.IsNullOrWhiteSpace(_overwriteItem._folderID))
                {
                    string folderName = await SharingUtilities.GetOnlineFolderNameAsync(_overwriteItem._folderID, -1);
                    Folder = folderName;
                    PortalFolderDisplayName = Folder;
                    _overwriteItem._folderName = folderName;
                    PortalFolderSelectedIndex = -1;
                }
                else
                {
                    PortalFolderDisplayName = GetPortalRootFolderName();
                }
                if (PortalFolderIsDropDownOpen)
                    PortalFolderIsDropDownOpen = false;

                if (iiv.HasValue)
                    overwriteTitle = iiv.Value.title;
                overwriteName = _overwriteItem._serviceName;

                // The names are set before returning false so the pane still shows which item was
                // rejected.
                if (fp.IsFilterGeodata)
                {
                    SetSharingPaneErrorMessage(SharingPaneViewRes.GeodataService_OverwriteGeodataViewError);
                    DisplayName = overwriteName;
                    OverwriteDisplayName = overwriteTitle;
                    return false;
                }
                if (fp.IsAGOL)
                {
                    SetSharingPaneErrorMessage(SharingPaneViewRes.GS_OverwriteAGOError);
                    DisplayName = overwriteName;
                    OverwriteDisplayName = overwriteTitle;
                    return false;
                }
            }
            DisplayName = overwriteName;
            OverwriteDisplayName = overwriteTitle;
            return true;
        }

        /// <summary>
        /// Overwrite settings are keyed by the item ID and portal URL captured in
        /// InitOverwriteInfo.
        /// </summary>
        protected override async Task UpdateOverwriteConfig(int updateFlag)
        {
            await UpdateOverwriteConfigImpl(updateFlag, OverwriteItemID, OverwrittenPortalURL);
        }

        protected override async Task UpdateConfig()
        {
            await UpdateConfigImpl(eSharingOperation.StageAndUploadGeodata, "", "");
        }

        /// <summary>
        /// Runs the overwrite check on the QueuedTask thread. A COMException is traced and counts
        /// as "cannot overwrite"; any other exception propagates to the caller.
        /// </summary>
        protected override async Task<bool> CheckCanOverwrite()
        {
            return await QueuedTask.Run(() =>
            {
                try
                {
                    bool canOverwrite = SharingModule.SharingService.CanOverwriteServiceID(
                        OverwrittenPortalURL, this.OverwriteItemID,
                        out string itemFolder, out string itemFolderID, out string itemName, out string itemType);
                    return canOverwrite;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                return false;
            });
        }

        /// <summary>
        /// Checks in priority order: non-portal, missing publish role (online only), no valid
        /// federated server on portal 3.10 or later (online only). After that, when sharing is
        /// invalid, it returns the base reason or the invalid-name message. An empty string means
        /// nothing is disabled. Example: portal 3.9 with no valid servers skips the third check.
        /// </summary>
        public override string GetDisabledTooltip()
        {
            if (!DockPaneVM.IsPortal)
                return Properties.Resources.ArcgisOnlineNotSupportGeodataMessage;
            if (!DockPaneVM.HasPublishRole && !OfflineServiceDefinition)
                return Properties.Resources.NeedPrivilegeAccountTooltip;
            if (!this.OfflineServiceDefinition && this.ValidFederatedServerInfos.Count <= 0 && DockPaneVM.PortalVersion >= new Version("3.10"))
                return Properties.Resources.NoFederatedServerMessage;

            if (!this.ValidToShare)
            {
                string message = base.GetDisabledTooltip();
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(this.InvalidNameMessage))
                    message = this.InvalidNameMessage;
                return message;
            }
            return string.Empty;
        }
        
        /// <summary>
        /// The message is formatted with the current local time; saving a service definition gets
        /// its own wording.
        /// </summary>
        public override string GetSuccessMessage()
        {
            if (this.SaveServiceDefinition)
                return string.Format(SharingPaneViewRes.GeodataService_SaveServiceDefinitionSuccessMessage, DateTime.Now);

            return string.Format(SharingPaneViewRes.GeodataService_PublishSuccessMessage, DateTime.Now);
        }

        /// <summary>
        /// Uses the same conditions as the tooltip plus a minimum portal version of 9.2, which
        /// applies online and offline alike. It stops at the first failure, shows that message and
        /// returns false.
        /// </summary>
        public override bool UpdateSharingPaneMessage()
        {
            if (!base.UpdateSharingPaneMessage())
                return false;

            if (!DockPaneVM.IsPortal)
            {
                SharingPaneErrorMessage = Properties.Resources.ArcgisOnlineNotSupportGeodataMessage;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }
            if (!DockPaneVM.HasPublishRole && !OfflineServiceDefinition)
            {
                SharingPaneErrorMessage = Properties.Resources.NeedPrivilegeAccountTooltip;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }
            if (!OfflineServiceDefinition && this.ValidFederatedServerInfos.Count <= 0 && DockPaneVM.PortalVersion >= new Version("3.10"))
            {
                SharingPaneErrorMessage = Properties.Resources.NoFederatedServerMessage;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }
            if (DockPaneVM.PortalVersion < new Version("9.2"))
            {
                SharingPaneErrorMessage = Properties.Resources.WrongFederatedServerVersionForGeodataService;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }

            return true;
      }

        /// <summary>
        /// Overwrite takes precedence over offline. The overwrite title uses OverwriteDisplayName,
        /// while the other two use the source geodata name.
        /// </summary>
        protected override void SetTitle()
        {
            if (this.Overwrite)
                this.Title = (string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataItemTitle, OverwriteDisplayName));
            else if (OfflineServiceDefinition)
                this.Title = (string.Format(SharingPaneViewRes.GS_SaveSDTitle, this.SourceGeodataName));
            else
                this.Title = (string.Format(SharingPaneViewRes.GeodataService_GeodataPaneSubtitle,
                this.SourceGeodataName));
        }

        #endregion
        #region Resource string methods
        public override string LoadMetadataFromService
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataItemMetadata;
            }
        }
        public override string LoadMetadataFromServiceTooltip
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataItemMetadataOptionTooltip;
            }
        }
        public override string LoadMetadataFromGeodataTooltip
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataMetadataForGeodataItemToolTip;
            }
        }

        /// <summary>
        /// Formatted from the current DisplayName, so it names whatever InitOverwriteInfo last
        /// displayed.
        /// </summary>
        public override string OverwriteServiceNotExistsErrorMessage
        {
            get
            {
                return string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataNotExistWarningMessage, DisplayName);
            }
        }
        public override string OverwriteNoNameErrorMessage
        {
            get
            {
                return SharingPaneViewRes.GeodataService_OverwriteNoNameGeodataErrorMessage;
            }
        }
        public override string OverwriteTitle
        {
            get
            {
                return string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataItemTitle, DisplayName);
            }
        }
        internal override string PackageType
        {
            get
            {
                return Properties.Resources.GeodataLower;
            }
        }
        /// <summary>
        /// When only saving a service definition, the pane reports staging finished rather than
        /// publishing.
        /// </summary>
        public override string FinishSharingMessage
        {
            get
            {
                if (this.SaveServiceDefinition)
                    return Properties.Resources.FinishStaging;

                return SharingPaneViewRes.FinishPublishing;
            }
        }
        public override string PortalFolderTooltip
        {
            get
            {
                return SharingPaneViewRes.GeodataService_PortalFolderTooltip;
            }
        }
        #endregion
    }
}
