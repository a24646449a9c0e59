/*
 * Drives the sharing pane when geodata is published as a service directly to a standalone server.
 * InitAsync opens a connection to the target server, takes the URL and version from the connection
 * info, rejects versions below 3.10, wraps the connection in a ServerInfo that becomes the
 * selected server, loads its folders and only then runs the base initialization. Overwrite starts
 * from the existing service's URL: InitOverwriteInfo parses the name and folder from it and stores
 * the URL for CheckCanOverwrite before fetching the service's current settings. The other
 * overrides supply titles, tooltips and resource strings for this package type.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class GeodataServiceViewModel : GeodataViewModelBase
    {
        /// <summary>
        /// Holds the URL passed to InitAsync, or the connection's own URL when that was blank. It
        /// feeds the root folder label, the manifest and the config.
        /// </summary>
        private string _targetServerUrl;

        public GeodataServiceViewModel() : base()
        {
            SetPackageType(esriPackageType.esriPackageType_GeodataService);
        }

        public string TargetServerUrl { get { return _targetServerUrl; } }
        public string OverwrittenServerServiceURL { get; set; }

        /// <summary>
        /// Fixed values: the instance-type choice is hidden and a dedicated instance is always
        /// reported.
        /// </summary>
        public bool ShowInstancesType { get { return false; } }

        public bool DedicatedInstance { get { return true; } }

        #region override methods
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
            // The PKI check uses the URL argument as given, before the blank-URL fallback below.
            PublishToStandaloneServer = true;
            PKIStandaloneServer = await SharingUtilities.IsPKIServer(targetServerUrl);
            _targetServerUrl = targetServerUrl;
            SaveServiceDefinition = saveSD;
            OfflineServiceDefinition = offlineSD;
            ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;

            // A negative connection ID means the server connection could not be made; the pane
            // shows a warning and initialization stops.
            var (connectionID, iivb) = await SharingModule.AddStandaloneServerConnection(targetServer);            
            _serverConnectionID = connectionID;
            if (_serverConnectionID < 0)
            {
                SharingPaneErrorMessage = Properties.Resources.ServerConnectionWarningMsg;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }

            ItemInfoValueBasic serverConnectionInfo = iivb;

            if (string.IsNullOrWhiteSpace(_targetServerUrl))
                _targetServerUrl = serverConnectionInfo.m_url;

            _rootFolderItem = new ServiceFolderItemViewModel(
                null,
                null,
                true,
                _targetServerUrl);
            _rootFolderItem.ItemType = ServiceItemType.ServiceItemTypeStandaloneServer;
            // With no portal involved, the pane is marked signed in and non-portal. PortalVersion
            // holds the REST version derived from the server's own version, so a result below 3.10
            // stops here.
            DockPaneVM.IsSignedIn = true;
            DockPaneVM.IsPortal = false;
            DockPaneVM.PortalVersion = new Version(Constants.GetRestAPIVersion(serverConnectionInfo.m_serverVersion));
            if (DockPaneVM.PortalVersion < new Version("3.10"))
            {
                SharingPaneErrorMessage = Properties.Resources.UnSupportStandaloneServerTooltip;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }
            // The new ServerInfo uses the connection ID as its index, and that index is what
            // GetArcGISServerFolders passes when listing folders.
            _selectedFederatedServer = new ServerInfo(_serverConnectionID,
                serverConnectionInfo.m_isHosted,
                serverConnectionInfo.m_isFederatedServer,
                serverConnectionInfo.m_serverIsReadOnly,
                serverConnectionInfo.m_userInAdminGroup,
                serverConnectionInfo.m_allowGPService,
                serverConnectionInfo.m_isKnowledgeServer,
                serverConnectionInfo.m_isEndeavour,
                true,
                serverConnectionInfo.m_adminUrl, serverConnectionInfo.m_url,
                serverConnectionInfo.m_serverTypes,
                serverConnectionInfo.m_serverRole,
                serverConnectionInfo.m_serverVersion,null,"");

            // Folders are loaded before base initialization so the folder list exists when the
            // base code runs.
            await GetArcGISServerFolders(SelectedFederatedServer);

            // Unlike the portal-item variant, every argument, including saveSD and the save
            // location, is passed through unchanged.
            if (!await base.InitAsync(locPath, configOnly, selectionOnly, configService, overwrite, targetServer, targetServerUrl, overwriteIiv, saveSD, offlineSD, serviceDefinitionSaveLocation))
                return false;

            // The message result is ignored; InitAsync still returns true when the pane shows a
            // blocking message.
            UpdateValidFederateServerInfo("GeodataServer");
            UpdateSharingPaneMessage();

            return true;
        }

        /// <summary>
        /// Service manifests use StageAndUploadGeodataService with the resolved target URL and the
        /// connection ID.
        /// </summary>
        protected override async Task<bool> InitializeManifest(string manifestPath)
        {
            return await InitializeManifestImpl(manifestPath, eSharingOperation.StageAndUploadGeodataService,
                TargetServerUrl, GetServerConnectionID());
        }

        /// <summary>
        /// iiv?.url passes null when no item is given. The parsed name is shown and the title is
        /// set before CheckCanOverwrite, so the pane names the service even when the check fails.
        /// The stored URL must be set before that check, which reads it.
        /// </summary>
        protected override async Task<bool> InitOverwriteInfo(SharingSession sharingSession, ItemInfoValue? iiv)
        {
            if (!SharingUtilities.ExtractServiceNameFromURL(iiv?.url, out string overwriteName,
                out string overwriteFolder, out string overwriteType))
                return false;

            DisplayName = overwriteName;
            OverwriteDisplayName = overwriteName;
            SetTitle();
            OverwrittenServerServiceURL = iiv?.url;
            if (!await CheckCanOverwrite())
                return false;

            // The current settings of the GeoDataServer service are fetched by connection ID, name
            // and folder; an empty folder name means the server root.
            _overwriteItem = await sharingSession.GetServerServiceInfo(_serverConnectionID.ToString(),
                overwriteName,
                overwriteFolder,
                eSVCServiceType.GeoDataServer);
            ServerFolderSelectedIndex = -1;
            if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
            {
                ServerFolderDisplayName = Properties.Resources.ServerFolderRoot;
            }
            else
            {
                ServerFolderDisplayName = _overwriteItem._serviceFolderName;
            }

            return true;
        }

        /// <summary>
        /// A server service has no portal item, so the item ID and portal URL are empty.
        /// </summary>
        protected override async Task UpdateOverwriteConfig(int updateFlag)
        {
            await UpdateOverwriteConfigImpl(updateFlag, "", "");
        }
        /// <summary>
        /// Returns the base task directly instead of awaiting it; the caller awaits the same work.
        /// </summary>
        protected override Task UpdateConfig()
        {
            return UpdateConfigImpl(eSharingOperation.StageAndUploadGeodataService, _targetServerUrl, GetServerConnectionID().ToString());
        }

        /// <summary>
        /// Adds a server-version support check after the base checks pass.
        /// </summary>
        public override bool UpdateSharingPaneMessage()
        {
            if (!base.UpdateSharingPaneMessage())
                return false;

            if (!IsGeodataSupportedByServerVersion)
            {
                SharingPaneErrorMessage = Properties.Resources.GeodataNotSupportedByServerVersion;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }

            return true;
        }

       /// <summary>
       /// Without an active session it returns false and sets no message. When the server refuses,
       /// a non-blank itemName is used as the pane message; otherwise a generic message is shown.
       /// </summary>
       protected override async Task<bool> CheckCanOverwrite()
        {
            SharingSession sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return false;

            var (canOverwrite, itemFolder, itemFolderID, itemName, itemType) =
                await sharingSession.CanOverwriteServerService(_serverConnectionID.ToString(), OverwrittenServerServiceURL);

            if (!canOverwrite)
            {
                string message = string.IsNullOrWhiteSpace(itemName) ?
                    SharingPaneViewRes.GeodataService_UnableToOverwriteGeodataService : itemName;
                SetSharingPaneErrorMessage(message);
            }
            return canOverwrite;
        }

        /// <summary>
        /// Overwrite takes precedence over offline, as in the portal-item variant.
        /// </summary>
        protected override void SetTitle()
        {
            if (this.Overwrite)
                this.Title = (string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataServiceTitle,
                    OverwriteDisplayName));
            else if (OfflineServiceDefinition)
                this.Title = (string.Format(SharingPaneViewRes.GS_SaveSDTitle, this.SourceGeodataName));
            else
                this.Title = (string.Format(Properties.Resources.PublishGeodataServiceTitle,
                    this.SourceGeodataName));
        }
        #endregion

        #region
        /// <summary>
        /// A server REST version below 3.10 overrides every other reason. Otherwise the base reason
        /// or the invalid-name message applies while sharing is invalid.
        /// </summary>
        public override string GetDisabledTooltip()
        {
            if (DockPaneVM.PortalVersion < new Version("3.10"))
                return Properties.Resources.UnSupportStandaloneServerTooltip;

            if (!this.ValidToShare)
            {
                string message = base.GetDisabledTooltip();
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(this.InvalidNameMessage))
                    message = this.InvalidNameMessage;
                return message;
            }

            return string.Empty;
        }

        public override string GetSuccessMessage()
        {
            if (this.SaveServiceDefinition)
                return string.Format(SharingPaneViewRes.GeodataService_SaveServiceDefinitionSuccessMessage, DateTime.Now);

            return string.Format(SharingPaneViewRes.GeodataService_PublishSuccessMessage, DateTime.Now);
        }

        #endregion
        #region Resource string methods
        public override string LoadMetadataFromService
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataServiceMetadata;
            }
        }
        public override string LoadMetadataFromServiceTooltip
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataServiceMetadataOptionTooltip;
            }
        }
        public override string LoadMetadataFromGeodataTooltip
        {
            get
            {
                return SharingPaneViewRes.GeodataService_LoadGeodataMetadataForServiceToolTip;
            }
        }
        public override string OverwriteServiceNotExistsErrorMessage
        {
            get
            {
                return string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataServiceNotExistWarningMessage, DisplayName);
            }
        }
        public override string OverwriteNoNameErrorMessage
        {
            get
            {
                return SharingPaneViewRes.GeodataService_OverwriteNoNameGeodataServiceErrorMessage;
            }
        }
        public override string OverwriteTitle
        {
            get
            {
                return string.Format(SharingPaneViewRes.GeodataService_OverwriteGeodataServiceTitle, DisplayName);
            }
        }
        internal override string PackageType
        {
            get
            {
                return Properties.Resources.ServiceLower;
            }
        }
        public override string FinishSharingMessage
        {
            get
            {
                if (this.SaveServiceDefinition)
                    return Properties.Resources.FinishStaging;

                return SharingPaneViewRes.FinishPublishing;
            }
        }
        #endregion
        #region server services
        /// <summary>
        /// Folders already loaded for a server are reused, and only the default selection is
        /// applied. Otherwise the collection is created with the root entry first, names are
        /// fetched on the QueuedTask thread, and blank names are skipped. If the fetch throws, only
        /// the root entry remains, and because ServerFolder is blank the selection then goes from
        /// -1 to 0, the root.
        /// </summary>
        private async Task GetArcGISServerFolders(ServerInfo serverInfo)
        {
            if (serverInfo == null)
                return;

            if (serverInfo.Folders != null && serverInfo.Folders.Count > 0)
            {
                if (ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(ServerFolder))
                    ServerFolderSelectedIndex = 0;
                return;
            }

            serverInfo.Folders = new ObservableCollection<FolderItem>();
            // Lets WPF bindings observe this collection while it is changed under serverInfo.Lock
            // from other threads.
            BindingOperations.EnableCollectionSynchronization(serverInfo.Folders, serverInfo.Lock);

            serverInfo.Folders.Add(new FolderItem(Properties.Resources.ServerFolderRoot, true, false, true));

            string[] folders = null;
            await QueuedTask.Run(() =>
            {
                try
                {
                    folders = SharingModule.SharingService.GetServerFolders(ProjectID, serverInfo.Index.ToString());
                }
                catch
                {
                    ServerFolderSelectedIndex = -1;
                }
            },
            Progressor.None);
            if (folders != null)
            {
                foreach (string folder in folders)
                {
                    if (!string.IsNullOrWhiteSpace(folder))
                        serverInfo.Folders.Add(new FolderItem(folder, false, false, false));
                }
            }
            // Raises a change for the Folders property so bindings reload the list.
            NotifyPropertyChanged("Folders");

            if (ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(ServerFolder))
                ServerFolderSelectedIndex = 0;
        }
        #endregion
    }
}
