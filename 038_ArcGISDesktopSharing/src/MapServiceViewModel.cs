/*
 * Sets up the sharing pane for publishing or staging a map image service to a standalone server.
 * InitAsync is the entry point: it needs an active sharing session, opens the server connection
 * and, when existing service info is passed, loads that service for overwrite. It then checks the
 * server's REST version, runs a series of checks and loads the service manifest, then fills the
 * configuration properties. It returns false wherever setup cannot go on. The other overrides
 * supply map-service titles, tooltips, messages, the item type and the sharing operation, with
 * SaveServiceDefinition choosing staging text over publishing text.
 */
using System;
using System.Linq;

using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Sharing;

using ESRI.ArcGIS.ItemIndex;
using Version = System.Version;


namespace ArcGIS.Desktop.Sharing
{  
    internal class MapServiceViewModel : WebLayerViewModel 
    {
        private string _mapPath;

        /// <summary>
        /// Server name passed to InitAsync and used to open the standalone server connection;
        /// TargetServerUrl exposes the base class's URL field, which InitAsync fills from the
        /// connection when blank.
        /// </summary>
        private string _targetServer;
        public string TargetServer
        {
            get { return _targetServer; }
        }
        public string TargetServerUrl
        {
            get { return _targetServerUrl; }
        }

        public string MapPath
        {
            get { return _mapPath; }
        }

        /// <summary>
        /// Only hides the pane's error message; no new message text is set.
        /// </summary>
        public override void UpdateSharingPaneMessage()
        {
            ShowSharingPaneErrorMessage = Visibility.Collapsed;
        }

        public override string FinishSharingMessage
        {
            get
            {
                if (this.SaveServiceDefinition)
                {
                    return Resources.FinishStaging;
                }
                else
                {
                    return SharingPaneViewRes.FinishPublishing;
                }
            }
        }

        /// <summary>
        /// Returns true unconditionally for this view model.
        /// </summary>
        public override bool SupportDynamicMapServer
        {
            get { return true; }
        }

        /// <summary>
        /// Id stored by InitAsync from the server connection; a negative id makes InitAsync stop
        /// with a warning.
        /// </summary>
        internal override int GetServerConnectionID()
        {
            return _serverConnectionID;
        }

        internal override string GetCacheAutoDisabledTooltip()
        {
            return SharingPaneViewRes.MapServiceCacheAutoDisabledTooltip;
        }

        /// <summary>
        /// Marks the view model as not a feature service and sets the map service package type
        /// before InitAsync runs.
        /// </summary>
        public MapServiceViewModel() : base()
        {
            _featureService = false;

            SetPackageType(esriPackageType.esriPackageType_MapService);
        }

        ~MapServiceViewModel()
        {
        }

        /// <summary>
        /// Order matters: later steps read the connection id, server version and overwrite item set
        /// by earlier steps, and the many early returns leave the pane partly set up with false
        /// returned.
        /// </summary>
        public override async Task<bool> InitAsync(bool configOnly = false, bool selectionOnly = false, ServiceItemViewModel configService = null, bool overwrite = false, WebMapViewModel parent = null, bool imageService = false, bool isLERC = false, string rasterPath = "", string mapPath = "", string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteServiceIvv = null, bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation="")
        {           
            SharingSession session = SharingModule.GetActiveSharingSession();
            // Without an active sharing session it returns false before any state changes.
            if (session == null) return false;

            Reset();
            _isMapService = true;
            _targetServer = targetServer;
            _targetServerUrl = targetServerUrl;

            _mapPath = mapPath;
            SelectedIndex = 0;
            
            SaveServiceDefinition = saveSD;
            OfflineServiceDefinition = offlineSD;
            ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;

            PublishToStandaloneServer = true;

            // The PKI check uses the URL as passed in, before it may be filled from the connection
            // further down.
            PKIStandaloneServer = await SharingUtilities.IsPKIServer(targetServerUrl);

            _rootFolderItem = new ServiceFolderItemViewModel(null, null, true, _targetServerUrl);
            _rootFolderItem.ItemType = ServiceItemType.ServiceItemTypeStandaloneServer;

            // Takes the map and viewer id from the dock pane's current map view, so a map view
            // must be active.
            _activeMap = DockPaneVM.CurrentMapView.Map;

            _currentViewerID = (DockPaneVM.CurrentMapView as Internal.Mapping.View).ViewerID;

            ExtentOption = ExtentOption.UseMapExtent;
            ValidAreaofInterest = Visibility.Collapsed;
            await GetAreaOfInterestList();

            // The service name is derived from the map name; if that comes back empty, "Default"
            // is used.
            DisplayName = SharingUtilities.UpdateFileName(_activeMap.Name, isServiceName: true);
            if (DisplayName.Length == 0) DisplayName = "Default";
            if (SaveServiceDefinition)
            {
                Title = string.Format(Resources.StageWebLayerTitle, _activeMap.Name);
            }
            else
            {
                Title = string.Format(Resources.PublishMapServiceTitle, _activeMap.Name);
            }

            // Refresh server connection
            var serverIVB = await SharingModule.AddStandaloneServerConnection(_targetServer);
            // Item1 is the connection id; a negative id means the connection failed, so the
            // warning is shown and false returned.
            _serverConnectionID = serverIVB.Item1;

            if (_serverConnectionID < 0)
            {
                SharingPaneErrorMessage = Resources.ServerConnectionWarningMsg;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }

            var ivb = serverIVB.Item2;

            // A URL passed to InitAsync wins; the connection's URL is used only when none was
            // given.
            if (string.IsNullOrWhiteSpace(_targetServerUrl))
            {
                _targetServerUrl = ivb.m_url;
            }

            string mapName = "";
            // Overwrite mode depends only on whether existing service item info was passed.
            Overwrite = overwriteServiceIvv.HasValue;
            if (Overwrite)
            {
                string overwriteName, overwriteFolder, baseURL;
                // The service URL is split into name, folder and base URL; an unparsable URL
                // returns false without a message.
                if (!SharingUtilities.ExtractServiceNameFromURL(overwriteServiceIvv?.url, out overwriteName, out overwriteFolder, out baseURL))
                {
                    return false;
                }

                DisplayName = overwriteName;
                OverwriteDisplayName = overwriteName;
                Title = string.Format(Resources.OverwriteServiceTitleFormat, OverwriteDisplayName);
                OverwrittenServerServiceURL = overwriteServiceIvv?.url;

                // Of the returned tuple, Item1 says whether overwrite is allowed, Item4 carries
                // error text, Item5 the map name, Item2 the list handed to ExtractExistingSOEs and
                // Item3 the property list searched for isCachedMap.
                var retValue =
                           await session.CanOverwriteServerService(_serverConnectionID.ToString(), OverwrittenServerServiceURL);
                if (!retValue.Item1)
                {
                    // Shows the server's own message when given, else the generic cannot-overwrite
                    // text.
                    if (string.IsNullOrWhiteSpace(retValue.Item4))
                    {
                        DialogManager.ShowMessageBox(Resources.CannotOverwriteMapServiceErrorMessage,
                        Resources.OverwriteService, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        DialogManager.ShowMessageBox(retValue.Item4,
                        Resources.OverwriteService, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    
                    return false;
                }

                // Get the map name to overwrite...
                if (retValue.Item5 != null)
                {
                    mapName = retValue.Item5;
                }

                _overwriteItem = await session.GetServerServiceInfo(_serverConnectionID.ToString(), overwriteName, overwriteFolder, eSVCServiceType.MapServer);

                // No folder is chosen by index; the display name comes from the existing service,
                // with an empty folder name shown as the root label.
                ServerFolderSelectedIndex = -1;
                if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
                {
                    ServerFolderDisplayName = Resources.ServerFolderRoot;
                }
                else
                {
                    ServerFolderDisplayName = _overwriteItem._serviceFolderName;
                }

                ExtractExistingSOEs(retValue.Item2);
                LoadExistedServiceLayerInfo();
                // Get isCachedMap from props..
                string strIsCachedMap;
                // Set only when the property is present, and only an exact "true" counts, so
                // "True" gives false.
                if (SharingUtilities.GetParameterFromList(retValue.Item3, "isCachedMap", out strIsCachedMap))
                {
                    _overwriteItem._isCachedMap = strIsCachedMap == "true";
                }
            }

            if (OfflineServiceDefinition)
            {
                // For offline service definitions a fixed server version replaces the connection's
                // before the REST version is derived.
                ivb.m_serverVersion = 10.91;
            }

            DockPaneVM.ResetForOfflineOrServer(new Version(Constants.GetRestAPIVersion(ivb.m_serverVersion)));
            // Versions compare part by part, so "3.9" is below "3.10" (9 < 10) and stops setup
            // with the unsupported-server message.
            if (DockPaneVM.PortalVersion < new Version("3.10"))
            {
                SharingPaneErrorMessage = Resources.UnSupportStandaloneServerTooltip;
                ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
            }

            //Always update privilege for standalone server since we need get server role and instance type to filter advanced resources.    
            if (!OfflineServiceDefinition)
            {
                // Skipped for offline service definitions.
                await DockPaneVM.UpdatePrivilegeAsync(-1);   
            }

            // Save off the upload key...
            _manifestPath = session.GetCurrentServiceKey();

            // Check to see if the map service name and folder can use its serviceID, is it unique, etc...    
            await CheckUseServiceID();
            await CheckMosaicDataset();
            await CheckServerCacheDirectory();
            await CheckDefaultDMap107Server();
            // Set summary and tags, etc
            ItemInfoValue? iiv = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(_activeMap.URI);
            // Summary and tags come from the map's item info only when it exists; a null snippet
            // becomes an empty summary.
            if (iiv.HasValue)
            {
                Summary = iiv.Value.snippet== null? string.Empty: iiv.Value.snippet;
                SetTags(iiv.Value.tags);
            }

            ValidName = Visibility.Collapsed;
            _uploadOnline = true;
            SaveLocal = false;

            IsScene = false; 

            _hostedTileService = false;
            _vectorTileService = false;
            _featureService = false;
            _sceneService = false;
            // Of the service kinds only the dynamic map service is on, and data is referenced
            // rather than copied by default.
            _dynamicMapService = true;
            _enableByRefFeature = false;
            _avoidCopyingData = true;
            _copyingData = false;

            // Init the tiling scheme options
            var dpiDefault = await InitTileTilingScheme();
            // Load the serviceresource.xml...
            await GetManifest(eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), dpiDefault);

            // Cache off current server connection details
            // Store the current setting...
            _selectedFederatedServer = new ServerInfo(_serverConnectionID, ivb.m_isHosted, ivb.m_isFederatedServer,
                ivb.m_serverIsReadOnly, ivb.m_userInAdminGroup, ivb.m_allowGPService, ivb.m_isKnowledgeServer, ivb.m_isEndeavour,
                true, ivb.m_adminUrl, ivb.m_url, ivb.m_serverTypes, ivb.m_serverRole, ivb.m_serverVersion, null);

            // Check services directory for orphaned ArcGISCache
            // Need to do this after call to getmanifest for federated server selection caching
            await CheckOrphanedCache();

            if (Overwrite) // need to (re)config
            {
                // The layer type follows whether the existing service references its data or holds
                // a copy.
                AvoidCopyingData = _overwriteItem._byRef;
                SelectedLayerType = AvoidCopyingData? SharingLayerTypeOption.SharingLayerType_MapImage_ByRef:
                                                            SharingLayerTypeOption.SharingLayerType_MapImage_ByValue;

                await UpdateOverwriteConfig(1);

                var unSupportExtensions = GetUnsupportExtensions();
                // Skipped in test mode; the extension names lose "Server" and are upper-cased,
                // e.g. "KmlServer,WFSServer" shows as "KML,WFS". Anything but OK cancels setup.
                if (unSupportExtensions.Length > 0 && !Framework.FrameworkApplication.TestMode)
                {
                    if (DialogManager.ShowMessageBox(Resources.OverwriteServiceMissExtWarningFormat + unSupportExtensions.Replace("Server", "").ToUpper(),
                        Resources.OverwriteService, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                    {
                        return false;
                    }
                }

                // A changed instance type needs an explicit Yes to go on.
                if (IsOverwriteInstanceTypeChanged())
                {
                    if (DialogManager.ShowMessageBox(Resources.InstanceTypeChangedOverwriteServiceMsg, Resources.OverwriteService, MessageBoxButton.YesNo,
                       MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                }

                // overwrite properties
                await PopulateMapImageServiceConfigurationPropertiesAsync(overwriteServiceIvv);
                LoadCustomSOE(true);
                // The map name to overwrite is stored in the staging settings only when a manifest
                // exists; it stays empty when Item5 was null.
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    manifest.SetProperty("OverWriteMapName", ePropertySet.ePropertySetStagingSettings, mapName);
                }

            }
            else
            {
                // A new service takes its properties from the map's item info, which may have no
                // value.
                await PopulateMapImageServiceConfigurationPropertiesAsync(iiv);

                LoadCustomSOE(false);
            }

            //Set default value
            SetDefaultSyncOptions();

            // These run only after the properties and custom extensions are loaded, as the final
            // setup steps.
            InitializedManifest = true;
            NotifyConfigUIChange();
            SetActiveConfig();

            SetOfflineSDDefaults();

            await CheckCatalogLayer();

            // Cleared after every setup assignment above, followed by the busy flag.
            IsModified = false;
            IsBusy = false;
            return true;
        }

        public override void SelectedTabChanged()
        {
            // Only the tab at index 2 refreshes its content, using the current folder and service
            // name.
            if (SelectedIndex == 2) 
                UpdateNewContent(ServerFolder, Name);
        }

        public override string GetShareTooltip()
        {
            if (SaveServiceDefinition)
            {
                return Resources.SaveAsServiceDefinitionTooltip;
            }
            else
            {
                return Resources.PublishMapServiceTooltip;
            }
        }

        protected override SharingInfo GetUpdatedSharingInfo(SharingInfo sharingInfo)
        {
            // Updates the given object in place and returns that same instance.
            sharingInfo.sharingOperation = eSharingOperation.eSharingOperationBothService;
            sharingInfo.targetServerURL = TargetServerUrl;
            return sharingInfo;
        }

        protected override ServiceItemType GetServiceItemType()
        {
            return ServiceItemType.ServiceItemTypeMapService;
        }

        protected override string GetConfigPropertyTitle()
        {
            return Resources.MapServiceProperties;
        }
    }
}
