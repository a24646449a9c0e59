/*
 * Keeps the service manifests behind a web map, scene or link chart sharing pane in step with the
 * user's choices. ChangeManifestAsync does the main pass: it can reload the default tiling scheme,
 * removes the session configs of services that became invalid, asks the active sharing session to
 * build a manifest for each new valid service, and then adjusts some properties by portal version.
 * The tiling scheme, elevation error and cache-on-client methods edit the same ServiceItemsVM
 * manifests, and they create a default manifest first when an item has none. _locks guards edits
 * to ServiceItemsVM and to the elevation fields, while _generatingServiceMap marks that a manifest
 * pass is running. The remaining methods derive pane messages, share validity and overwrite status
 * from DockPaneVM state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using GISClient;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebMapViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Rebuilds manifests to match the current ServiceItemsVM list and returns at once when
        /// there is no active sharing session. Once IsBusy is set, every later return path clears
        /// it again. Passing true refreshes DefaultTilingSchemeName and DefaultTilingSchemeFile for
        /// scenes and link charts before any manifest is generated, and the same flag is also
        /// forwarded to every UpdateServiceConfig call.
        /// </summary>
        public async Task ChangeManifestAsync(bool reloadBasemapTilingScheme = false)
        {
            var sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return;

            IsBusy = true;

            // Refreshes layer configs first, so UpdateServiceLayerConfigs further down receives
            // the current LayerConfigs. UpdateLayerConfigItemsAsync does nothing unless the
            // document is a scene.
            await UpdateLayerConfigItemsAsync(true);

            int count = 0;
            // Waits up to about 1.5 seconds (5 tries of 300 ms) for another run to finish
            // generating. It yields the calling thread while it waits, and after the fifth try it
            // carries on even if the flag is still set.
            while (_generatingServiceMap && count < 5)
            {
                count++;
                await Task.Delay(300);
            }

            // Set before any session work starts. Each exit path below clears it again, including
            // the early returns and the exception handler.
            _generatingServiceMap = true;

            if (reloadBasemapTilingScheme)
            {
                // Only scenes and link charts reload their default here. For maps, the flag still
                // reaches UpdateServiceConfig, but DefaultTilingSchemeName and
                // DefaultTilingSchemeFile stay as they are.
                if (IsScene || IsLinkChart)
                {
                    Tuple<string, string> tilingSchemeFile;
                    if (IsScene)
                        tilingSchemeFile = await SharingModule.GetSceneDefaultTilingSchemeFileAsync(Project.Current.GetID(), _activeMap.URI, true);
                    else
                        tilingSchemeFile = await SharingModule.GetLinkChartDefaultTilingSchemeFileAsync(Project.Current.GetID(), _activeMap.URI, true);
                    // A null lookup result keeps the previous default name and file.
                    if (tilingSchemeFile != null)
                    {
                        DefaultTilingSchemeName = tilingSchemeFile.Item1;
                        DefaultTilingSchemeFile = tilingSchemeFile.Item2;
                    }
                }
            }

            // Delete unchecked/deleted services
            try
            {
                // Walks the list from the end so that RemoveAt(i - 1) never shifts an item that
                // has not been visited yet. For example, with three items where the middle one is
                // invalid, the loop checks indexes 2, 1 and 0, removes index 1, and index 0 is
                // still checked afterwards.
                lock (_locks)
                {
                    for (int i = this.ServiceItemsVM.Count; i > 0; i--)
                    {
                        // Only items that are no longer valid and already have a manifest lose
                        // their session config and their place in the list. Invalid items without
                        // a manifest stay in ServiceItemsVM.
                        if (!this.ServiceItemsVM[i - 1].IsValid && this.ServiceItemsVM[i - 1].ServiceManifest != null)
                        {
                            // Delete created temporary files
                            var serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
                            string subType = "";
                            eSVCServiceType serviceType = (eSVCServiceType)(-1);
                            if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
                                serviceType = eSVCServiceType.FeatureServer;
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
                                serviceType = eSVCServiceType.MapServer;
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
                            {
                                subType = GetSubServiceType(ServiceItemsVM[i - 1]);
                                // A by-reference scene service that is also supported is removed
                                // as a map server config on a full server. Any other scene layer
                                // is removed as a feature server config on the default server
                                // type.
                                if (ServiceItemsVM[i - 1].IsByRefSceneService && ServiceItemsVM[i - 1].IsByRefSceneSupported)
                                {
                                    serviceType = eSVCServiceType.MapServer;
                                    serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                                }
                                else
                                    serviceType = eSVCServiceType.FeatureServer;
                            }
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                            {
                                serviceType = eSVCServiceType.MapServer;
                                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
                            {
                                serviceType = eSVCServiceType.ImageServer;
                                subType = "ImageServiceLERC";
                                // For elevation layers, the server type is lightweight on-premise
                                // when DockPaneVM reports a portal and lightweight online
                                // otherwise.
                                serverType = this.DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_LightweightOnPremise : GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemType3DTilesService)
                            {
                                serviceType = eSVCServiceType.FeatureServer;
                                subType = GetSubServiceType(ServiceItemsVM[i - 1]);
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeVideoService)
                            {
                                serviceType = eSVCServiceType.ImageServer;
                                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                            }
                            // ChangeConfigMode repeats this same mapping from item type to server,
                            // service and sub type. A new item type has to be added in both places
                            // or its removal will get the wrong arguments.
                            sharingSession.RemoveServiceConfig(ServiceItemsVM[i - 1].ManifestPath, serverType, serviceType, subType);
                            ServiceItemsVM.RemoveAt(i - 1);
                        }
                    }
                }

                // Generate manifest for new services
                for (int i = 0; i < ServiceItemsVM.Count; i++)
                {
                    // Only items that are not already existing services get a manifest generated.
                    // Existing services are skipped entirely.
                    if (!this.ServiceItemsVM[i].ExistService)
                    {
                        string newServiceUrl = "";
                        string oldManifestPath = this.ServiceItemsVM[i].ManifestPath;
                        string serviceName = this.ServiceItemsVM[i].Name;
                        eSVCServiceType serviceType = (eSVCServiceType)(-1);
                        string subType = "";
                        if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
                            serviceType = eSVCServiceType.FeatureServer;
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
                            serviceType = eSVCServiceType.MapServer;
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
                        {
                            subType = GetSubServiceType(this.ServiceItemsVM[i]);
                            if (this.ServiceItemsVM[i].IsByRefSceneService && this.ServiceItemsVM[i].IsByRefSceneSupported)
                                serviceType = eSVCServiceType.MapServer;
                            else
                                serviceType = eSVCServiceType.FeatureServer;
                        }
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
                        {
                            serviceType = eSVCServiceType.ImageServer;
                            subType = "ImageServiceLERC";
                            // A new connection is picked with GetServerConnectionID("") when
                            // ConnectionID is negative or no longer matches the Index of any entry
                            // in FederatedServerInfos. For example, ConnectionID 2 with federated
                            // indexes 0 and 1 gets replaced.
                            if (this.ServiceItemsVM[i].ConnectionID < 0 || this.DockPaneVM.FederatedServerInfos.FirstOrDefault(x => x.Index == this.ServiceItemsVM[i].ConnectionID) == null)
                                this.ServiceItemsVM[i].ConnectionID = GetServerConnectionID("");
                        }
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeKMLLayer)
                        {
                            serviceType = eSVCServiceType.KMLServer;
                        }
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                        {
                            serviceType = eSVCServiceType.MapServer;
                            if (this.ServiceItemsVM[i].ConnectionID < 0 || this.DockPaneVM.FederatedServerInfos.FirstOrDefault(x => x.Index == this.ServiceItemsVM[i].ConnectionID) == null)
                                this.ServiceItemsVM[i].ConnectionID = GetServerConnectionID("");
                        }
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemType3DTilesService)
                        {
                            serviceType = eSVCServiceType.FeatureServer;
                            subType = GetSubServiceType(this.ServiceItemsVM[i]);
                        }
                        else if (this.ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeVideoService)
                        {
                            serviceType = eSVCServiceType.ImageServer;
                            // Video services always take the connection returned for
                            // "VideoServer", which overwrites any earlier ConnectionID.
                            this.ServiceItemsVM[i].ConnectionID = this.GetServerConnectionID("VideoServer");
                        }
                        // The type mapping and connection fixes above also run for invalid items.
                        // Only items that are valid and have a manifest are sent to the session.
                        if (this.ServiceItemsVM[i].IsValid && this.ServiceItemsVM[i].ServiceManifest != null)
                        {
                            // Builds two strings from the item's children. Layer children are
                            // handled by AddLayerItemToList, and data children are appended by
                            // DataPath with "|" separators. For example, with no layer entries,
                            // data paths A and B give "A|B".
                            string serviceLayerIndexes = string.Empty;
                            string tableIndexes = string.Empty;
                            foreach (var item in this.ServiceItemsVM[i].Children)
                            {
                                ServiceLayerItemViewModel serviceLayerVM = item as ServiceLayerItemViewModel;
                                ServiceDataItemViewModel serviceDataVM = item as ServiceDataItemViewModel;
                                if (serviceLayerVM != null)
                                {
                                    AddLayerItemToList(serviceLayerVM, ref serviceLayerIndexes, ref tableIndexes);
                                }
                                else if (serviceDataVM != null)
                                {
                                    if (serviceLayerIndexes != "")
                                        serviceLayerIndexes += "|";
                                    serviceLayerIndexes += serviceDataVM.DataPath;
                                }
                            }
                            // The returned tuple supplies the new manifest as Item1 and its path
                            // as Item2. Every service type is updated here with the lightweight
                            // online server type, even those that are removed with a full or
                            // on-premise server type.
                            var result = await sharingSession.UpdateServiceConfig(this.ServiceItemsVM[i].ManifestPath, serviceType, subType, this.ServiceItemsVM[i].ConnectionID,
                                serviceName, newServiceUrl, this._activeMap != null ? _activeMap.URI : "",
                                serviceLayerIndexes, tableIndexes, this.DefaultTilingSchemeFile, reloadBasemapTilingScheme, false, false, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                            // A null result ends the whole pass. Later items are left untouched,
                            // and ResetOverwriteInfo, the pane message update and the Everyone
                            // check at the end are all skipped.
                            if (result == null)
                            {
                                _generatingServiceMap = false;
                                IsBusy = false;
                                return;
                            }
                            lock (_locks)
                            {
                                // The path and manifest are replaced together under _locks, so
                                // other readers never see a new path paired with an old manifest.
                                this.ServiceItemsVM[i].ManifestPath = result.Item2;
                                this.ServiceItemsVM[i].ServiceManifest = result.Item1;
                                // Reset TilingSchemeSourceName and IsTilingSchemeSameAsService
                                if (ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeWebTileLayer ||
                                    ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer ||
                                    ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                                {
                                    // For tile, elevation and map image items, the staged
                                    // TileCacheSchemaFile is compared with
                                    // DefaultTilingSchemeFile. On a match, the default name
                                    // becomes the source name, and the item counts as matching the
                                    // service only when that name contains neither "Suggested-"
                                    // nor "Customized-". A null property leaves both values as
                                    // they were.
                                    var tilingSchmeFile = ServiceItemsVM[i].ServiceManifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "");
                                    if (tilingSchmeFile != null)
                                    {
                                        ServiceItemsVM[i].IsTilingSchemeSameAsService = false;
                                        ServiceItemsVM[i].TilingSchemeSourceName = "";
                                        if (tilingSchmeFile.ToString() == DefaultTilingSchemeFile)
                                        {
                                            ServiceItemsVM[i].IsTilingSchemeSameAsService = !DefaultTilingSchemeName.Contains("Suggested-") && !DefaultTilingSchemeName.Contains("Customized-");
                                            ServiceItemsVM[i].TilingSchemeSourceName = DefaultTilingSchemeName;
                                        }
                                    }
                                }

                                // For scene layers on portals below version 5.1, local tile
                                // cooking is switched off after every regeneration. This also
                                // overrides any choice made through SetCacheOnClient.
                                if (ServiceItemsVM[i].ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer && DockPaneVM.PortalVersion < new System.Version("5.1"))
                                {
                                    ServiceItemsVM[i].ServiceManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "false");
                                }
                                //for version ealier than 8.3
                                if (this.DockPaneVM.PortalVersion < new System.Version("8.3"))
                                {
                                    // Only the exact string "true" is changed to "false". Any
                                    // other value, or a missing one, is left as it is.
                                    if (Convert.ToString(ServiceItemsVM[i].ServiceManifest.GetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "")) == "true")
                                    {
                                        ServiceItemsVM[i].ServiceManifest.SetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "false");
                                    }
                                }
                            }

                            // Runs outside the lock, after the new manifest is in place, so the
                            // layer configs are applied to the regenerated manifest.
                            this.ServiceItemsVM[i].UpdateServiceLayerConfigs(this.LayerConfigs);
                        }
                    }
                }
                // When the configuration panel is shown, the panel is pointed at the selected
                // service's manifest. If the selection is not a ServiceItemViewModel, the pass
                // ends here, skipping ResetOverwriteInfo and the later pane updates.
                if (ShowConfig)
                {
                    var v = _selectedService as ServiceItemViewModel;
                    if (v == null)
                    {
                        _generatingServiceMap = false;
                        IsBusy = false;
                        return;
                    }

                    // A scene sub-service wins over a map image sub-service. Either one, when
                    // present, supplies the manifest the panel shows.
                    if (v.SceneServiceVM != null)
                        v = v.SceneServiceVM;
                    else if (v.MapImageServiceVM != null)
                        v = v.MapImageServiceVM;

                    // The video panel only receives the path. The general panel also reloads its
                    // content through UpdateConfigOnlyManifest.
                    if (ConfigVideoLayer)
                    {
                        VideoServiceConfigVM.SetManifestPath(v.ManifestPath);
                    }
                    else
                    {
                        ServiceConfigVM.SetManifestPath(v.ManifestPath);
                        await ServiceConfigVM.UpdateConfigOnlyManifest(v);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during removal or generation clears both flags, shows the message
                // and returns without the final status updates.
                _generatingServiceMap = false;
                IsBusy = false;
                Framework.Dialogs.MessageBox.Show(ex.Message);
                return;
            }

            _generatingServiceMap = false;

            ResetOverwriteInfo();

            UpdateSharingPaneMessage();

            // Public sharing is turned off when a non-scene document is in copy-edit mode, or when
            // HasInvalidPublicLayer(false) reports a layer that cannot be shared publicly.
            if (DockPaneVM.Everyone)
            {
                if ((!IsScene && SelectedConfigMode.ConfigMode == ConfigurationMode.ConfigurationCopyEditMode) ||
                    HasInvalidPublicLayer(false))
                    DockPaneVM.Everyone = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Does nothing for non-scene documents. Otherwise it refreshes LayerConfigs and then
        /// pushes them into the view models on the UI thread with the synchronous
        /// Dispatcher.Invoke, which waits until that update finishes. The update flag is passed
        /// through unchanged.
        /// </summary>
        public async Task UpdateLayerConfigItemsAsync(bool update = false)
        {
            if (!IsScene)
                return;
            await SetLayerConfigItems();
            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateLayerConfigsVM(LayerConfigs, update);
            });
        }

        /// <summary>
        /// The steps run in a fixed order: layer items, layer configs, a content refresh on the UI
        /// thread, and then the manifest rebuild, so that ChangeManifestAsync sees the refreshed
        /// content. Only after that do the configuration panel's viewing mode and tiling scheme
        /// checks run, followed by the share status.
        /// </summary>
        public async Task UpdateViewingMode()
        {
            await UpdateLayerItemsAsync();
            await UpdateLayerConfigItemsAsync(true);
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateContent();
            }));
            await ChangeManifestAsync();

            if (ShowConfig)
            {
                await ServiceConfigVM.UpdateViewingMode();
                await ServiceConfigVM.CheckTilingSchemeUpdates();
            }

            UpdateShareStatus();
        }

        /// <summary>
        /// Hides the message first, then shows the text of the first condition that applies, in
        /// this order: read-only portal, missing publish privilege, unsupported link chart, then
        /// the hosting and federated server checks. When no condition applies, the message stays
        /// collapsed.
        /// </summary>
        public void UpdateSharingPaneMessage()
        {
            ShowSharingPaneErrorMessage = Visibility.Collapsed;

            // Check publish privilege
            if (DockPaneVM.IsPortal && DockPaneVM.IsReadOnlyPortal)
            {
                SharingPaneErrorMessage = Resources.ReadOnlyPortalTooltip;
                ShowSharingPaneErrorMessage = Visibility.Visible;
            }
            else if (!DockPaneVM.HasPublishPrivilege && !IsNoPublishWebMap())
            {
                SharingPaneErrorMessage = Resources.NeedPrivilegeAccountTooltip;
                ShowSharingPaneErrorMessage = Visibility.Visible;
            }
            else if (IsLinkChartUnsupported())
            {
                SharingPaneErrorMessage = DockPaneVM.IsPortal ? Resources.PortalNotSupportLinkChartMessage : Resources.AGONotSupportLinkChartMessage;
                ShowSharingPaneErrorMessage = Visibility.Visible;
            }
            else
            {
                // On a portal where publishing is not supported, a missing federated server is
                // reported first. Only when federated servers exist is the need for a hosting
                // server checked.
                if (!DockPaneVM.IsPublishSupportedPortal && !IsNoPublishWebMap())
                {
                    if (DockPaneVM.FederatedServerInfos.Count <= 0)
                    {
                        SharingPaneErrorMessage = Resources.NoFederatedServerMessage;
                        ShowSharingPaneErrorMessage = Visibility.Visible;
                    }
                    else if (IsWebMapNeedHostServer())
                    {
                        SharingPaneErrorMessage = Resources.NoHostingServerMessage;
                        ShowSharingPaneErrorMessage = Visibility.Visible;
                    }
                }
                else if (_hasElevationService || _needFederatedImageServer
                    || _needFederatedMapServer || _needFederatedMapAndImageServer || _needFederatedMapOrImageServer)
                {
                    if (DockPaneVM.IsPortal && DockPaneVM.FederatedServerInfos.Count <= 0)
                    {
                        SharingPaneErrorMessage = Resources.NoFederatedServerMessage;
                        ShowSharingPaneErrorMessage = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the file to every valid, new tile, elevation or map image item. It returns false
        /// if any item fails but still tries all the others. DefaultTilingSchemeName is not changed
        /// here, so the source names come from the current default.
        /// </summary>
        public async Task<bool> LoadTilingSchemeFromFile(string newTilingSchemeFile)
        {
            bool loadSuccedded = true;
            for (int i = 0; i < ServiceItemsVM.Count; i++)
            {
                var serviceItem = ServiceItemsVM[i];
                if (serviceItem.IsValid && !serviceItem.ExistService)
                {
                    if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer ||
                        serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer ||
                        serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                    {
                        if (await LoadWebLayerTilingSchemeFromFile(serviceItem, newTilingSchemeFile))
                        {
                            serviceItem.TilingSchemeSourceName = DefaultTilingSchemeName;
                            serviceItem.IsTilingSchemeSameAsService = !DefaultTilingSchemeName.Contains("Suggested-") && !DefaultTilingSchemeName.Contains("Customized-");
                        }
                        else
                            loadSuccedded = false;
                    }
                }
            }
            return loadSuccedded;
        }

        /// <summary>
        /// Returns true without reloading when the manifest already uses this file. It creates a
        /// default manifest if none exists, and it returns false when there is no session, no
        /// manifest can be made, or LoadTilingScheme returns null.
        /// </summary>
        public async Task<bool> LoadWebLayerTilingSchemeFromFile(ServiceItemViewModel serviceItem, string newTilingSchemeFile)
        {
            var sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return false;

            if (serviceItem.ServiceManifest == null)
                await CreateDefaultManifest(serviceItem);

            if (serviceItem.ServiceManifest == null)
                return false;

            var manifestTilingSchemeFile = serviceItem.ServiceManifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "");
            // Only update the tiling scheme from file when they are different
            if (manifestTilingSchemeFile != null && newTilingSchemeFile == manifestTilingSchemeFile.ToString())
                return true;

            // The boolean after ItemInfoValue is true for every item type except web tile layers.
            // The service type is MapServer in every case.
            var newFacadeManifest = await sharingSession.LoadTilingScheme(serviceItem.ManifestPath, _activeMap.URI, newTilingSchemeFile, default(ItemInfoValue), false,
                serviceItem.ItemType != ServiceItemType.ServiceItemTypeWebTileLayer,
                eSVCServiceType.MapServer, false);
            if (newFacadeManifest == null)
                return false;

            // Only the manifest is replaced. ManifestPath keeps its previous value.
            serviceItem.ServiceManifest = newFacadeManifest;

            return true;
        }

        /// <summary>
        /// Does nothing for non-scene documents. The three parts of the result are stored together
        /// under _locks, and a null result keeps the previous values.
        /// </summary>
        public async Task UpdateElevationInfo()
        {
            if (!IsScene)
                return;
            var result = await SharingModule.GetGroundElevationSourceLocalDataAync(Project.Current.GetID(), _activeMap.URI);
            if (result != null)
            {
                lock (_locks)
                {
                    _elevationDataPaths = result.Item1;
                    _elevationDataMosaics = result.Item2;
                    _existingElevationServices = result.Item3;
                }
            }
        }

        /// <summary>
        /// Returns false for documents that are neither scenes nor link charts, and also when the
        /// lookup returns null. Only the scheme name (Item1) is compared, not the file, and the
        /// lookup is made with false, whereas ChangeManifestAsync's reload passes true.
        /// </summary>
        public async Task<bool> IsDefaultTilingSchemeChanged()
        {
            if (!IsScene && !IsLinkChart)
                return false;
            Tuple<string, string> tilingSchemeFile;
            if (IsScene)
                tilingSchemeFile = await SharingModule.GetSceneDefaultTilingSchemeFileAsync(Project.Current.GetID(), _activeMap.URI, false);
            else
                tilingSchemeFile = await SharingModule.GetLinkChartDefaultTilingSchemeFileAsync(Project.Current.GetID(), _activeMap.URI, false);
            if (tilingSchemeFile != null)
            {
                if (tilingSchemeFile.Item1 != DefaultTilingSchemeName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Negative values are ignored, while zero is accepted. The value is written into the tile
        /// cache settings of each valid, new elevation item's manifest, and a default manifest is
        /// created first when needed. Any exception is discarded, so the loop stops at the failing
        /// item and the caller still sees normal completion.
        /// </summary>
        public async Task ChangeWELLERCError(double lercError)
        {
            if (lercError < 0.0)
                return;
            try
            {
                for (int i = 0; i < ServiceItemsVM.Count; i++)
                {
                    ServiceItemViewModel serviceItem = ServiceItemsVM[i];
                    if (serviceItem.IsValid && !serviceItem.ExistService &&
                        (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer))
                    {
                        if (serviceItem.ServiceManifest == null)
                            await CreateDefaultManifest(serviceItem);
                        if (serviceItem.ServiceManifest != null)
                                serviceItem.ServiceManifest.GetSVCManifest().CacheSchema.TileImageInfo.LERCError = lercError;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the new default first, so the source names set below and later comparisons in
        /// ChangeManifestAsync and IsDefaultTilingSchemeChanged use the new values. It returns
        /// false if any item failed, and the panel refresh still runs in that case.
        /// </summary>
        public async Task<bool> ChangeWebMapTilingScheme(string newTilingSchemeName, string newTilingSchemeFile)
        {
            DefaultTilingSchemeName = newTilingSchemeName;
            DefaultTilingSchemeFile = newTilingSchemeFile;

            bool loadSuccedded = true;
            for (int i = 0; i < ServiceItemsVM.Count; i++)
            {
                var serviceItem = ServiceItemsVM[i];
                if (serviceItem.IsValid && !serviceItem.ExistService)
                {
                    if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer ||
                        serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer ||
                        serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                    {
                        if (await LoadWebLayerTilingSchemeFromFile(serviceItem, newTilingSchemeFile))
                        {
                            serviceItem.TilingSchemeSourceName = DefaultTilingSchemeName;
                            serviceItem.IsTilingSchemeSameAsService = !DefaultTilingSchemeName.Contains("Suggested-") && !DefaultTilingSchemeName.Contains("Customized-");
                        }
                        else
                            loadSuccedded = false;
                    }
                }
            }


            // The configuration panel is refreshed only when the selected service is one of the
            // three tiled item types.
            if (ShowConfig)
            {
                ServiceItemViewModel v = _selectedService as ServiceItemViewModel;
                if (v != null)
                {
                    if (v.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer ||
                        v.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer ||
                        v.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer )
                    {
                        await ServiceConfigVM.UpdateConfigOnlyManifest(v);
                    }
                }
            }
            return loadSuccedded;
        }

        /// <summary>
        /// Counts only valid, new elevation and web tile items, so map image layers do not count.
        /// For example, one elevation item plus one web tile item gives 2, which returns true.
        /// </summary>
        public bool HasMultipleCacheSubService()
        {
            int count = 0;
            for (int i = 0; i < ServiceItemsVM.Count; i++)
            {
                var serviceItem = ServiceItemsVM[i];
                if (serviceItem.IsValid && !serviceItem.ExistService)
                {
                    if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer ||
                        serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
                    {
                        count++;
                    }
                }
            }
            return count >= 2;
        }

        /// <summary>
        /// Fills in SubType only for existing, valid scene services that have none yet. It queries
        /// them one at a time by ServiceURI.
        /// </summary>
        public async Task UpdateExistingSceneServiceSubType()
        {
            for (int i = 0; i < ServiceItemsVM.Count; i++)
            {
                ServiceItemViewModel serviceItem = ServiceItemsVM[i];
                if (serviceItem.IsValid && serviceItem.ExistService &&
                    (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer) && String.IsNullOrEmpty(serviceItem.SubType))
                {
                    serviceItem.SubType = await SharingModule.GetSceneServiceLayerSubTypeAsync(Project.Current.GetID(), serviceItem.ServiceURI);
                }
            }
        }

        /// <summary>
        /// The checks run in order, and the base check is reached only after the link chart,
        /// federated server and overwrite checks have all passed.
        /// </summary>
        public override bool IsValidToShare()
        {
            if (IsLinkChartUnsupported())
                return false;

            if (!HasValidFederatedServer())
                return false;

            if (Overwrite && !ValidToOverwrite)
                return false;

            return base.IsValidToShare();
        }

        /// <summary>
        /// Fails only when DockPaneVM reports a portal with no federated servers while at least one
        /// of the server-requiring flags is set. When IsPortal is false, this check always passes.
        /// </summary>
        public override bool HasValidFederatedServer()
        {
            if (_hasElevationService || _needFederatedImageServer
                || _needFederatedMapServer || _needFederatedMapAndImageServer || _needFederatedMapOrImageServer)
            {
                if (DockPaneVM.IsPortal && DockPaneVM.FederatedServerInfos.Count <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns early in custom mode and leaves all manifests in place. In any other mode, every
        /// item is removed from ServiceItemsVM, not just the invalid ones, and items that have a
        /// manifest also have their session config removed. The layers are then reclassified for
        /// the mode, and UpdateContent repopulates the content.
        /// </summary>
        public void ChangeConfigMode()
        {
            var sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return;

            if (SelectedConfigMode.ConfigMode == ConfigurationMode.ConfigurationCustomMode)
                return;

            // Delete all existing manifests
            try
            {
                lock (_locks)
                {
                    for (int i = this.ServiceItemsVM.Count; i > 0; i--)
                    {
                        if (ServiceItemsVM[i - 1].ServiceManifest != null)
                        {

                            var serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
                            string subType = "";
                            eSVCServiceType serviceType = (eSVCServiceType)(-1);
                            if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
                                serviceType = eSVCServiceType.FeatureServer;
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
                                serviceType = eSVCServiceType.MapServer;
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
                            {
                                subType = GetSubServiceType(ServiceItemsVM[i - 1]);
                                if (ServiceItemsVM[i - 1].IsByRefSceneService && ServiceItemsVM[i - 1].IsByRefSceneSupported)
                                {
                                    serviceType = eSVCServiceType.MapServer;
                                    serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                                }
                                else
                                    serviceType = eSVCServiceType.FeatureServer;
                            }
                            else if (ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                            {
                                serviceType = eSVCServiceType.MapServer;
                                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
                            {
                                serviceType = eSVCServiceType.ImageServer;
                                subType = "ImageServiceLERC";
                                serverType = this.DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_LightweightOnPremise : GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemType3DTilesService)
                            {
                                serviceType = eSVCServiceType.FeatureServer;
                                subType = GetSubServiceType(ServiceItemsVM[i - 1]);
                            }
                            else if (this.ServiceItemsVM[i - 1].ItemType == ServiceItemType.ServiceItemTypeVideoService)
                            {
                                serviceType = eSVCServiceType.ImageServer;
                                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                            }
                            sharingSession.RemoveServiceConfig(ServiceItemsVM[i - 1].ManifestPath, serverType, serviceType, subType);
                        }

                        // Runs for every item, whether or not it has a manifest, so the list ends
                        // up empty unless an exception stops the loop partway.
                        ServiceItemsVM.RemoveAt(i - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception only shows its message. The method then carries on with the layer
                // updates and status refresh below.
                Framework.Dialogs.MessageBox.Show(ex.Message);
            }

            // Update layers' service type within current mode
            foreach (var layerVM in this.LayerItems)
            {
                // Recomputes each layer's service config for the selected mode, passing the
                // unsupported layer type and the current support flags.
                LayerItem.UpdateLayerServiceConfig(layerVM, SelectedConfigMode.ConfigMode, true, ServiceType.LayerServiceTypeUnsupportLayer, IsBDAWSupported, IsNoSQLDocDbSupported, IsParquetSupported);
            }
            UpdateContent();

            // Clears both Everyone and MyOrganization here, whereas ChangeManifestAsync only
            // clears Everyone.
            if (HasInvalidPublicLayer(false))
            {
                DockPaneVM.Everyone = false;
                DockPaneVM.MyOrganization = false;
            }

            UpdateSharingPaneMessage();

            UpdateShareStatus();
        }

        /// <summary>
        /// Returns false and leaves SelectedConfigMode unchanged when ConfigurationModeItems has no
        /// entry for the given mode. It does not call ChangeConfigMode itself.
        /// </summary>
        public bool SwitchConfigMode(ConfigurationMode mode)
        {
            var selectedMode = ConfigurationModeItems.FirstOrDefault(x => x.ConfigMode == mode);
            if (selectedMode == null)
                return false;

            // Only change configuration mode...
            SelectedConfigMode = selectedMode;
            return true;
        }

        /// <summary>
        /// Checks the link chart and overwrite conditions in the same order as IsValidToShare, so
        /// the tooltip gives the first reason that applies. A missing federated server falls
        /// through to the base tooltip.
        /// </summary>
        public override string GetDisabledTooltip()
        {
            if (IsLinkChartUnsupported())
                return !DockPaneVM.IsPortal ? Resources.AGONotSupportLinkChartMessage : Resources.PortalNotSupportLinkChartMessage;
            if (Overwrite && !ValidToOverwrite)
                return OverwriteErrorTooltip;
            return base.GetDisabledTooltip();
        }

        public override bool IsOverwrite()
        {
            return this.Overwrite;
        }

        /// <summary>
        /// Two causes make an overwrite invalid: the active portal is different from the one the
        /// overwritten item came from, or the active user cannot update that item. When the status
        /// is valid, the error is hidden, but the last message and tooltip text are not cleared.
        /// </summary>
        public async Task UpdateOverwriteStatus()
        {
            // If it is not overwrite current service then just return
            if (!Overwrite)
                return;

            bool valid = true;
            bool showError = false;

            if (!SharingUtilities.IsSamePortal(this.OverwrittenPortalURL, DockPaneVM.ActivePortalURL))
            {
                showError = true;
                valid = false;
                this.OverwriteErrorMessage = Resources.OverwriteSwitchPortalErrorMessage;
                this.OverwriteErrorTooltip = Resources.OverwriteSwitchPortalErrorMessage;
            }
            else
            {
                // Check if active user can update current item
                bool result = false;
                // When the user is not signed in, the permission query is skipped and result stays
                // false. That case therefore shows the same switch-account error.
                if (DockPaneVM.IsSignedIn)
                    result = (await SharingModule.CanActiveUserUpdateServiceItem(OverwrittenItemID)).Item1;
                if (!result)
                {
                    showError = true;
                    valid = false;
                    // The wording is chosen by document kind, checking link chart first, then
                    // scene, and otherwise web map.
                    this.OverwriteErrorMessage = IsLinkChart ? Resources.OverwriteWebLinkChartSwitchAccountErrorMessage
                        : IsScene ? Resources.OverwriteWebSceneSwitchAccountErrorMessage : Resources.OverwriteWebMapSwitchAccountErrorMessage;
                    this.OverwriteErrorTooltip = IsLinkChart ? Resources.OverwriteWebLinkChartSwitchAccountTooltip
                        : IsScene ? Resources.OverwriteWebSceneSwitchAccountTooltip : Resources.OverwriteWebMapSwitchAccountTooltip;
                }
            }
            this.ShowOverwriteError = showError ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.ValidToOverwrite = valid;
            // Only the OverwriteErrorMessage change is raised explicitly here.
            NotifyPropertyChanged("OverwriteErrorMessage");
        }

        /// <summary>
        /// Ignores a null item and creates a default manifest when needed. It then writes "true" or
        /// "false" to the CookTilesLocally staging setting. For scene layers on portals below
        /// version 5.1, a later ChangeManifestAsync pass sets this back to "false".
        /// </summary>
        public async Task SetCacheOnClient(ServiceItemViewModel serviceItem, bool cacheOnClient)
        {
            if (serviceItem == null)
                return;
            if (serviceItem.ServiceManifest == null)
                await CreateDefaultManifest(serviceItem);
            if (serviceItem.ServiceManifest == null)
                return;
            serviceItem.ServiceManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, cacheOnClient ? "true" : "false");
        }

    }
}
