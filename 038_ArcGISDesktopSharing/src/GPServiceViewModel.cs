/*
 * Prepares a view model that publishes geoprocessing tools as a GP service to a standalone server,
 * or saves them as a service definition. InitAsync wraps InitAsyncImpl. InitAsyncImpl resets
 * state, opens the server connection, and checks license, privilege and server version. It then
 * handles an optional overwrite, loads the toolbox from a history item or a project item into task
 * view models, and fetches and applies the service manifest. GetDisabledTooltip and IsValidToShare
 * repeat the same license, version and privilege checks so the UI stays consistent with init.
 * UpdateServiceItems builds the preview tree from the fields that init fills in.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GISClient;
using System.Xml.Linq;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// The constructor sets _isGPService so shared base logic treats this view model as a GP
    /// service rather than a web tool.
    /// </summary>
    internal class GPServiceViewModel : GPSharingWebToolViewModel
    {
        public override string DataOptionInfoTip
        {
            get
            {
                // Offline service definitions get their own data tip because no server is
                // involved.
                if (OfflineServiceDefinition)
                    return SharingPaneViewRes.DataInfo_OfflineSDWebTool;
                return SharingPaneViewRes.DataInfo_GPService;
            }
        }
        /// <summary>
        /// Assigned only in InitAsyncImpl; exposed read-only.
        /// </summary>
        private string _targetServer;
        public string TargetServer { get { return _targetServer; } }
        /// <summary>
        /// Taken from the InitAsyncImpl argument, or from the connection's URL when that argument
        /// is blank.
        /// </summary>
        private string _targetServerUrl;
        public string TargetServerUrl { get { return _targetServerUrl; } }
        /// <summary>
        /// Filled by CanShareGPServerStandalone; while true, init stops, IsValidToShare returns
        /// false and the license tooltip is shown.
        /// </summary>
        private bool _hasBasicLicense;
        public GPServiceViewModel() : base()
        {
            _isGPService = true;
        }

        /// <summary>
        /// Returns the ID stored by InitAsyncImpl from AddStandaloneServerConnection; the ID is not
        /// queried again.
        /// </summary>
        internal override int GetServerConnectionID()
        {
            return _serverConnectionID;
        }
        protected override SharingInfo SetGPServiceProperties(SharingInfo sharingInfo)
        {
            // The operation value is the publishing operation plus the GP-server mode, combined by
            // adding the enum values.
            sharingInfo.sharingOperation = eSharingOperation.eSharingPublishing
                + (int)eSharingMode.eSharingGPServer;
            sharingInfo.targetServerURL = _targetServerUrl;
            return sharingInfo;
        }

        /// <summary>
        /// Initializes a GP service from a GP Item.
        /// </summary>
        /// <param name="targetServer">GP Server name.</param>
        /// <param name="targetServerUrl">GP Server URL.</param>
        /// <param name="overwrite">Overwrite existing or publish new.</param>
        /// <param name="overwriteIiv">Overwrite service if overwrite set to true.</param>
        /// <param name="saveSD">Save Service Definition to Disk.</param>
        /// <param name="offlineSD">Save Service Definition to Disk for offline use.</param>
        /// <param name="serviceDefinitionSaveLocation">Location to Save Service Definition.</param>
        public override async Task<bool> InitAsync(string targetServer = "", string targetServerUrl = "",
            bool overwrite = false, ItemInfoValue? overwriteIiv = null, bool saveSD = false,
            bool offlineSD = false, string serviceDefinitionSaveLocation = "")
        {
            // Stays false unless InitAsyncImpl completes and returns true.
            bool retVal = false;
            try
            {
                retVal = await InitAsyncImpl(targetServer, targetServerUrl, overwrite, overwriteIiv, saveSD,
                   offlineSD, serviceDefinitionSaveLocation);
            }
            catch
            {
                // Any exception from InitAsyncImpl is swallowed here; the status banners are
                // hidden and the name is cleared, so a failed init leaves a blank pane instead of
                // a crash.
                ShowSuccess = Visibility.Collapsed;
                ShowError = Visibility.Collapsed;
                DisplayName = String.Empty;
            }
            return retVal;

        }
        public async Task<bool> InitAsyncImpl(string targetServer = "", string targetServerUrl = "",
            bool overwrite = false, ItemInfoValue? overwriteIiv = null, bool saveSD = false,
            bool offlineSD = false, string serviceDefinitionSaveLocation = "")
        {
            // Without an active session, init returns before any state is touched.
            SharingSession sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return false;

            // Reset runs before any field is assigned, so nothing from an earlier init mixes with
            // this one.
            Reset();

            PublishToStandaloneServer = true;
            // The PKI check uses the URL as passed in, before the fallback to the connection's URL
            // further down.
            PKIStandaloneServer = await SharingUtilities.IsPKIServer(targetServerUrl);

            _targetServer = targetServer;
            _targetServerUrl = targetServerUrl;

            SaveServiceDefinition = saveSD;
            OfflineServiceDefinition = offlineSD;
            ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;

            // no manifest initialially for embedded sites since no internet - so must create from scratch
            _manifestPath = "";
            _manifest = null;

            SetPackageType(esriPackageType.esriPackageType_GPService);

            // 
            // Header in Panel, "General" etc
            //
            _panelHeader = new System.Collections.ObjectModel.ObservableCollection<PanelHeader>();

            //
            // add all valid *tools*
            //
            IEnumerable<Item> allHistoryItems = GPSharingHelper.GetValidHistoryItems();
            // Each valid history item is wrapped and appended to _allHistoryItems.
            foreach (Item aHistoryItem in allHistoryItems)
            {
                _allHistoryItems.Add(new HistoryItem(aHistoryItem));
            }

            // Get the current map
            // 
            if (SharingModule.MappingInternal.ActiveMapView != null)
                _activeMap = SharingModule.MappingInternal.ActiveMapView.Map;

            // The shared item may be a history item or a project item; the name comes from
            // whichever it is, and "Default" is used when that name is empty.
            IHistoryItem initialHistory = _initialSharedItem as IHistoryItem;
            DisplayName = initialHistory != null ? initialHistory.Name : _initialSharedItem.Title;
            if (DisplayName.Length == 0)
                DisplayName = "Default";

            // Item1 is the connection ID and Item2 the server's details; a negative ID shows the
            // connection warning and ends init.
            Tuple<int, ItemInfoValueBasic> ret = await SharingModule.AddStandaloneServerConnection(_targetServer);
            _serverConnectionID = ret.Item1;
            if (_serverConnectionID < 0)
            {
                SharingPaneErrorMessage = Properties.Resources.ServerConnectionWarningMsg;
                ShowSharingPaneErrorMessage = System.Windows.Visibility.Visible;
                return false;
            }

            // These server details are used later even offline, because the REST API version is
            // derived from their server version.
            ItemInfoValueBasic iiv_federatedServer = ret.Item2;
            if (string.IsNullOrWhiteSpace(_targetServerUrl))
                _targetServerUrl = iiv_federatedServer.m_url;

            // set target info
            if (OfflineServiceDefinition)
            {
                // Offline saves have no target server, so the license and privilege checks are
                // skipped.
                _selectedFederatedServer = null;
            }
            else
            {
                // Starts true, so if CanShareGPServerStandalone throws, the exception is swallowed
                // and the privilege is assumed.
                bool hasGPServerSharingPriv = true;
                // The sharing service call runs on the QueuedTask worker thread, and init awaits
                // it before reading either out value.
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        SharingModule.SharingService.CanShareGPServerStandalone(
                                     Project.Current.GetID(), _serverConnectionID.ToString(), out hasGPServerSharingPriv, out _hasBasicLicense);
                    }
                    catch (Exception ) { }
                });

                // A Basic license cannot publish GP services, so init stops here.
                if (_hasBasicLicense)
                {
                    SharingPaneErrorMessage = Properties.Resources.GPServiceNotSupportedByLicense;
                    ShowSharingPaneErrorMessage = System.Windows.Visibility.Visible;
                    return false;
                }

                // The server info is stored before the privilege check, so it stays available to
                // GetDisabledTooltip even when init stops on a missing privilege.
                _selectedFederatedServer = new ServerInfo(
                    _serverConnectionID,
                    iiv_federatedServer.m_isHosted,
                    iiv_federatedServer.m_isFederatedServer,
                    iiv_federatedServer.m_serverIsReadOnly,
                    iiv_federatedServer.m_userInAdminGroup,
                    hasGPServerSharingPriv,
                    iiv_federatedServer.m_isKnowledgeServer,
                    iiv_federatedServer.m_isEndeavour,
                    true,
                    iiv_federatedServer.m_adminUrl,
                    iiv_federatedServer.m_url,
                    iiv_federatedServer.m_serverTypes,
                    iiv_federatedServer.m_serverRole,
                    iiv_federatedServer.m_serverVersion,
                    null,
                    "");

                // Without the GP sharing privilege, the admin-privilege message is shown and init
                // fails.
                if (!hasGPServerSharingPriv)
                {
                    SharingPaneErrorMessage = Properties.Resources.GPServiceNeedAdminPrivilegeTooltip;
                    ShowSharingPaneErrorMessage = System.Windows.Visibility.Visible;
                    return false;
                }

                // Only set after the license and privilege checks pass.
                _selectedFederatedServerIsAccessible = true;
            }

            // Overwrite mode is on whenever overwriteIiv has a value.
            Overwrite = overwriteIiv.HasValue;
            if (Overwrite)
            {
                string overwriteName, overwriteFolder, overwriteCurrentType;
                // Splits the existing service URL into its service name, folder and type.
                if (!SharingUtilities.ExtractServiceNameFromURL(overwriteIiv?.url, out overwriteName,
                    out overwriteFolder, out overwriteCurrentType))
                    return false; // invalid URL - should never happen

                // When overwriting, the service keeps its existing name, and the title shows it.
                DisplayName = overwriteName;
                OverwriteDisplayName = overwriteName;
                Title = string.Format(Properties.Resources.OverwriteServiceTitleFormat, OverwriteDisplayName);
                OverwrittenServerServiceURL = overwriteIiv?.url;

                // Item1 says whether overwrite is allowed. Item2 feeds ExtractExistingSOEs. Item3
                // holds the settings parsed below. Item4 is a server message shown instead of the
                // generic one when it is not blank.
                Tuple<bool, string, string, string> ret1 = await sharingSession.CanOverwriteGPService(_serverConnectionID.ToString(),
                    OverwrittenServerServiceURL);

                if (!ret1.Item1)
                {
                    if (string.IsNullOrWhiteSpace(ret1.Item4))
                        DialogManager.ShowMessageBox(Properties.Resources.CannotOverwriteMapServiceErrorMessage, Properties.Resources.OverwriteGPServiceCaption,
                           MessageBoxButton.OK, MessageBoxImage.Error);
                    else
                        DialogManager.ShowMessageBox(ret1.Item4, Properties.Resources.OverwriteGPServiceCaption,
                           MessageBoxButton.OK, MessageBoxImage.Error);
                    return false; 
                }
                // Gets the existing service's folder, connection and by-reference flag for use in
                // the overwrite configuration.
                _overwriteItem = await sharingSession.GetServerServiceInfo(_serverConnectionID.ToString(),
                    overwriteName, overwriteFolder, eSVCServiceType.GPServer);
                // The folder index is -1, and only the display name shows the existing service's
                // folder; a blank folder name shows as the root.
                ServerFolderSelectedIndex = -1;
                if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
                    ServerFolderDisplayName = Properties.Resources.ServerFolderRoot;
                else
                    ServerFolderDisplayName = _overwriteItem._serviceFolderName;

                // The user must confirm with OK; any other answer cancels init.
                if (DialogManager.ShowMessageBox(Properties.Resources.OverwriteGPServiceWarningMessage,
                    Properties.Resources.OverwriteGPServiceCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning) !=
                        MessageBoxResult.OK)
                    return false;

                ExtractExistingSOEs(ret1.Item2);
                // Item3 is colon-separated name|value pairs in a fixed order of execution type,
                // output map image layer and max records. For example
                // "a|esriExecutionTypeAsynchronous:b|true:c|1000" gives asynchronous mode, map
                // image output and 1000 records.
                var properties = ret1.Item3.Split(':').ToList<string>();
                AsynchronousExecutionMode = (properties[0].Split('|').ToList<string>()[1] == "esriExecutionTypeAsynchronous") ? true : false;
                OutputMapImageLayer = (properties[1].Split('|').ToList<string>()[1] == "true") ? true : false;
                MaxRecordsReturned = Convert.ToInt32(properties[2].Split('|').ToList<string>()[1]);

            }

            // The pane is reset for the server's REST API version derived from the connection's
            // server version.
            DockPaneVM.ResetForOfflineOrServer(new Version(Constants.GetRestAPIVersion(iiv_federatedServer.m_serverVersion)), true);

            // Online publishing to servers at version 10.31 or lower is refused.
            if (!OfflineServiceDefinition && _selectedFederatedServer is not null && _selectedFederatedServer.ServerVersion <= 10.31)
            {
                SharingPaneErrorMessage = Properties.Resources.GPServiceNotSupportedByServerVersion;
                ShowSharingPaneErrorMessage = System.Windows.Visibility.Visible;
                return false;
            }

            // Update privilege and usage 
            if (!OfflineServiceDefinition)
                await DockPaneVM.UpdatePrivilegeAsync(-1);

            // init from initial history
            // or if from new proj item, must init differently
            //
            List<GeoprocessingProjectItem> validToolItems = new List<GeoprocessingProjectItem>();
            // Item1 is a status code, where 0 means success, and Item2 is the toolbox XML parsed
            // below.
            Tuple<int, string> apiRet;
            // A history item initializes from its data. A project item first collects its valid
            // tools, and the first one is the item the user started from.
            if (initialHistory != null)
                apiRet = await SharingModule.InitTaskToolboxAsync(Project.Current.GetID(), initialHistory.Data?.ToString());
            else if (_initialSharedItem is GeoprocessingProjectItem gp)
            {
                // Fills validToolItems; if no valid tool is found, init fails.
                await FindValidNonContainerItems(gp, validToolItems, false);
                if (validToolItems.Count == 0)
                    return false;

                // first item on list is the item we came from
                //
                apiRet = await SharingModule.InitTaskToolboxNonHistoryAsync(validToolItems[0].GPItemInfo.GetPath());
            }
            else
                return false;

            // A non-zero status hides the banners, clears the name and fails init.
            if (apiRet.Item1 != 0)
            {
                this.ShowSuccess = Visibility.Collapsed;
                this.ShowError = Visibility.Collapsed;
                this.DisplayName = string.Empty;
                return false;
            }

            // The root's path attribute becomes _initialTbxPath, which is passed to
            // GetServiceConfiguration and later restored as the resource's on-premise path.
            XDocument doc = XDocument.Parse(apiRet.Item2);

            // update specific properties of the viewmodel
            _initialTbxPath = doc.Root.Attribute("path").Value;

            if (initialHistory != null)
            {
                // A history start yields one task view model tied to its history item.
                HistoryItem aHistoryItem = new HistoryItem(_initialSharedItem);
                _addedTaskVMs.Add(new GPTaskViewModel(aHistoryItem, doc, this));
                _addedHistory.Add(aHistoryItem);
            }
            else if (_initialSharedItem is GeoprocessingProjectItem)
            {
                // A project-item start adds its first tool with no history item, then adds the
                // remaining valid tools.
                _addedTaskVMs.Add(new GPTaskViewModel(null, doc, this));

                if (validToolItems.Count > 1)
                {
                    // add all Geoprocessing items in the Catalog
                    //
                    await AddNonHistoryItems(validToolItems.Skip(1));
                }
            }
            else
                return false;

            // select final added _addedTaskVMs item
            CurrentToolItem = _addedTaskVMs.Last<GPTaskViewModel>();
            // With several tools, the current tool is the last one appended, not the one the user
            // started from.
            CurrentToolItem.IsSelected = true;

            // A new service takes the current tool's name; an overwrite keeps the name from the
            // service URL.
            if (!Overwrite)
                DisplayName = CurrentToolItem.DisplayName;

            // get manifest
            //
            _uploadOnline = !OfflineServiceDefinition;
            // _manifestPath is empty at this point, so the configuration is built fresh. Item1 is
            // the manifest and Item2 its path; a null result clears the busy flag and fails init.
            Tuple<FacadeManifest, string, eSVCServiceType, string> manret = await sharingSession.GetServiceConfiguration(
                _manifestPath,
                eSVCServiceType.GPServer,
                "",
                GISClient.esriSVCServerType.esriSVCServerType_FullServer,
                this.GetServerConnectionID(),
                _activeMap != null ? _activeMap.URI : "",
                _initialTbxPath,
                "",
                DisplayName,
                "",   // summary
                true, // usemainmap
                true, // capabilities
                -1,
                false,  // FeatureSerivceExcludeSystemLayers
                false,  // excludeObjectLinks
                false,
                OfflineServiceDefinition,
                SaveServiceDefinition);

            if (manret == null)
            {
                IsBusy = false;
                return false;
            }
            _manifest = manret.Item1;
            _manifestPath = manret.Item2;
            // An overwrite reapplies the configuration against the existing service, keeps its
            // by-reference flag and reloads its settings from the manifest.
            if (Overwrite)
            {
                FacadeManifest manifest = await sharingSession.UpdateOverwriteServiceConfig(
                    _manifestPath,
                    eSVCServiceType.GPServer,
                    "",
                    this.Name,
                    _overwriteItem._serviceFolderName,
                    OverwriteItemItemID,
                    OverwrittenPortalURL,
                    1, // esriSharingOverwriteServiceType_OverwriteService
                    _overwriteItem._connectionID);
                manifest.SetByReferenceFlag(_overwriteItem._byRef);
                _manifest = manifest;

                // reset GP TBX location on disk, since it will have changed to new temp loc & name

                SVCManifest svc = _manifest.GetSVCManifest();
                svc.Resources[0].OnPremisePath = _initialTbxPath;

                // Load WebTool Settings from manifest
                //
                string msgLevel = (string)_manifest.GetProperty("showMessages", ePropertySet.ePropertySetConfigurationProperties, "");
                // The stored level is matched to the _messageLevels keys ignoring case; an unknown
                // or empty value falls back to the default level.
                MessageLevel = _messageLevels.Keys.FirstOrDefault(x => string.Equals(x, msgLevel, StringComparison.OrdinalIgnoreCase),
                                                                        _defaultMessageLevel);

                // Capabilities are comma-separated; for example "Uploads, Validate" sets both
                // flags after trimming and ignoring case. Other tokens are ignored, and neither
                // flag is set to false here.
                string webcaps = (string)_manifest.GetProperty("webCapabilities", ePropertySet.ePropertySetInfo, "");
                string[] tokens = webcaps?.Split(',');
                foreach (string item in tokens)
                {
                    string dispItem = item.Trim();
                    if (string.Compare(dispItem, "Uploads", true) == 0)
                        Upload = true;
                    else if (string.Compare(dispItem, "Validate", true) == 0)
                        ValidateCapability = true;
                }

                // Load WebTool Instances Settings from manifest
                try
                {
                    // Each instance and timeout value is parsed on its own; a missing or
                    // non-numeric value throws, is swallowed and leaves that property as it was.
                    MinInstances = int.Parse($"{_manifest.GetProperty("MinInstances", ePropertySet.ePropertySetProps, "")}");
                }
                catch { }
                try
                {
                    MaxInstances = int.Parse($"{_manifest.GetProperty("MaxInstances", ePropertySet.ePropertySetProps, "")}");
                }
                catch { }
                try
                {
                    MaxUsageTime = int.Parse($"{_manifest.GetProperty("UsageTimeout", ePropertySet.ePropertySetProps, "")}");
                }
                catch { }
                try
                {
                    MaxWaitTime = int.Parse($"{_manifest.GetProperty("WaitTimeout", ePropertySet.ePropertySetProps, "")}");
                }
                catch { }
                try
                {
                    MaxIdleTime = int.Parse($"{_manifest.GetProperty("IdleTimeout", ePropertySet.ePropertySetProps, "")}");
                }
                catch { }
                // tags is actually part of item info and not properties
                // I added it as a pseudoproperty for WebTools
                //
                string tags = string.Join(',', svc.ItemInfo.Tags);
                // For example, tags x and y are appended as "tags|x,y;".
                _overwriteItem._allProperties += $"{"tags"}|{tags};";

            }
            else
                sharingSession.SetCurrentConfiguration(_manifestPath, eSVCServiceType.GPServer, "",
                                                   esriSVCServerType.esriSVCServerType_FullServer, this.GetServerConnectionID(), false);

            // Server folders are loaded for the selected server, which is null for offline saves.
            await GetServerFolders(SelectedFederatedServer);

            // An overwrite keeps the title set earlier from the existing service name.
            if (OfflineServiceDefinition)
                Title = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
            else if (!Overwrite)
                Title = Properties.Resources.PublishGPServiceTitle;

            // set up listbox
            Attachments.Clear();
            SelectedIndex = 0;

            this.ShowSuccess = Visibility.Collapsed;
            this.ShowError = Visibility.Collapsed;

            // The headers are cleared and then replaced by three sections, except in test mode,
            // where they stay empty.
            _panelHeader.Clear();
            if (!FrameworkApplication.TestMode)
            {
                _panelHeader = new ObservableCollection<PanelHeader>
                {
                    new PanelHeader { Text = Properties.Resources.General },
                    new PanelHeader { Text = Properties.Resources.Configuration },
                    new PanelHeader { Text = Properties.Resources.Content },
                };
            }

            //
            // some UI settings from _initialHistItem
            //

            if (!Overwrite)
            {
                // New services get fixed defaults. An overwrite keeps the values parsed from the
                // existing service and loads its metadata instead.
                AsynchronousExecutionMode = true;
                MaxRecordsReturned = 1000;
                OutputMapImageLayer = false;
                SaveLocal = false;
                UploadOnline = !OfflineServiceDefinition;
                WPS = false;
                Upload = false;
                ValidateCapability = false;
                AvoidCopyingData = true;
                CopyData = false;
                MessageLevel = _defaultMessageLevel;
                LoadMetadataFromHistory(0);
            }
            else
                LoadMetadataFromService();

            // Cleared last so that the defaults and loaded values above do not count as user
            // edits.
            IsModified = false;
            return true;
        }

        public override string GetDisabledTooltip()
        {
            // The checks run in a fixed order of license, server version and then privilege,
            // matching IsValidToShare, so the tooltip names the first failing reason.
            if (!OfflineServiceDefinition)
            {
                if (_hasBasicLicense)
                {
                    return Properties.Resources.GPServiceNotSupportedByLicense;
                }
                else if (_selectedFederatedServer != null)
                {
                    if (_selectedFederatedServer.ServerVersion <= 10.31)
                    {
                        return Properties.Resources.GPServiceNotSupportedByServerVersion;
                    }
                    else if (!_selectedFederatedServer.IsAllowGPService)
                    {
                        return Properties.Resources.GPServiceNeedAdminPrivilegeTooltip;
                    }
                }
            }

            return base.GetDisabledTooltip();
        }
        /// <summary>
        /// Saving a service definition gets its own tooltip; otherwise the publish caption is used.
        /// </summary>
        public override string GetShareTooltip()
        {
            if (SaveServiceDefinition)
                return Properties.Resources.SaveAsServiceDefinitionTooltip;
            return Properties.Resources.PublishGPServiceCaption;
        }
        /// <summary>
        /// Online sharing is blocked by a Basic license, a server at version 10.31 or lower, or a
        /// missing GP privilege. With no selected server, the base rules decide.
        /// </summary>
        public override bool IsValidToShare()
        {
            if (!OfflineServiceDefinition)
            {
                if (_hasBasicLicense)
                {
                    return false;
                }
                else if (_selectedFederatedServer != null)
                {
                    if (_selectedFederatedServer.ServerVersion <= 10.31)
                    {
                        return false;
                    }
                    else if (!_selectedFederatedServer.IsAllowGPService)
                    {
                        return false;
                    }
                }
            }
            return base.IsValidToShare();
        }
        /// <summary>
        /// Adds or removes a single task node when the tree already exists; otherwise it rebuilds
        /// the whole tree as root, optional folder, service and then tasks.
        /// </summary>
        protected override void UpdateServiceItems(GPTaskViewModel singleItemToAdd = null,
            GPTaskViewModel singleItemToRemove = null)
        {
            // update info in _webtoolOrServiceItem TreeViewItemViewModel
            //
            if (singleItemToAdd != null && _webtoolOrServiceItem != null && ServiceItems.Count > 0)
            {
                _webtoolOrServiceItem.Children.Add(singleItemToAdd);
                return;
            }

            if (singleItemToRemove != null && _webtoolOrServiceItem != null && ServiceItems.Count > 0)
            {
                _webtoolOrServiceItem.Children.Remove(singleItemToRemove);
                return;
            }
            // The root node is labelled with the no-connection text for offline saves, or with the
            // server URL otherwise.
            string serverUrl = OfflineServiceDefinition ? Properties.Resources.NoConnection : _targetServerUrl;
            ServiceFolderItemViewModel tmpRootFolder = new ServiceFolderItemViewModel(null, null, true, serverUrl);
            ServiceFolderItemViewModel startFolder = tmpRootFolder;

            // A folder level is added only when a server folder is chosen; otherwise the service
            // sits directly under the root.
            if (!string.IsNullOrEmpty(ServerFolder))
            {
                ServiceFolderItemViewModel tmpSubFolder = new ServiceFolderItemViewModel(tmpRootFolder,
                    tmpRootFolder, true, ServerFolder);
                tmpSubFolder.Children.Clear();
                tmpRootFolder.Children.Add(tmpSubFolder);
                startFolder = tmpSubFolder;
            }
            _webtoolOrServiceItem = new ServiceFolderItemViewModel(startFolder, startFolder, true, Name);
            _webtoolOrServiceItem.ItemType = ServiceItemType.ServiceItemTypeGPService;
            _webtoolOrServiceItem.Children.Clear();
            startFolder.Children.Add(_webtoolOrServiceItem);

            // now add added tasks
            //
            foreach (GPTaskViewModel item in _addedTaskVMs)
            {
                _webtoolOrServiceItem.Children.Add(item);
            }
            // ServiceItems always ends up holding exactly the one new root.
            ServiceItems.Clear();
            ServiceItems.Add(tmpRootFolder);
        }
    }
}
