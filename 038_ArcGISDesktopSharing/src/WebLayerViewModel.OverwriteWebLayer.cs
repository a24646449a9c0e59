/*
 * Prepares the view model to overwrite an existing portal web layer, keeps layer and
 * federated-server state in step with the map and portal, and applies tiling-scheme choices. Both
 * overwrite entry points follow the same path: get the active sharing session, ask it whether the
 * layer can be overwritten, fetch the item's service info into _overwriteItem, set the mutually
 * exclusive service-kind flags, load a manifest, then apply overwrite config, metadata source,
 * custom SOEs and names. ResetSelectedServerInfo uses _previousIsPortal to detect a switch between
 * portal and non-portal and moves layer-type options to match. ChangingTilingScheme sends every
 * outcome to one label that either reverts to _previousSelectedTilingScheme or commits the new
 * choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ESRI.ArcGIS.ItemIndex;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Catalog;
using System.Linq.Expressions;
using System.Net.Http;
using System.IO.Compression;
using Newtonsoft.Json;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Overwrite by layer name. Returns false with no active session, a blank name, or a
        /// fetched item without a service name. A negative CanOverwriteWebLayer answer does not
        /// stop it; the requested name is simply adopted as DisplayName. A MapServer type becomes a
        /// hosted tile service and any other type a hosted feature service, both loaded as
        /// LightweightOnline with connection ID 0.
        /// </summary>
        public async Task<bool> SetOverwriteWebLayer(string folder, string name, eSVCServiceType serviceType, string serviceSubType, bool loadMetadataFromMap = false)
        {
            SharingSession session = SharingModule.GetActiveSharingSession();
            if (session == null)
                return false;

            if (String.IsNullOrWhiteSpace(name))
                return false;

            // The check passes the name with an empty item ID, so the portal looks the layer up by
            // name here.
            var result = await session.CanOverwriteWebLayer(OverwrittenPortalURL, name, "", serviceType, serviceSubType);
            if (result.Item1 == false)
            {
                DisplayName = name;
            }

            Folder = folder;
            // Copied after the possible rename above, so OverwriteDisplayName matches the name the
            // check rejected when Item1 was false.
            OverwriteDisplayName = DisplayName;
            _overwriteMapName = result.Item5;

            // Service info is fetched by the item ID already held in OverwriteItemItemID, not by
            // the name. The category list is cleared and refilled from the item, so no earlier
            // categories remain.
            _overwriteItem = await session.GetServiceInfoFromID(OverwrittenPortalURL, OverwriteItemItemID);
            MyCategories.Clear();
            MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));

            // An item with a blank service name cannot be overwritten. In TestMode no dialog is
            // shown, but false is still returned.
            if (String.IsNullOrWhiteSpace(_overwriteItem._serviceName))
            {
                if (!FrameworkApplication.TestMode)
                    DialogManager.ShowMessageBox("The selected web layer does not have a name and cannot be overwritten.", Properties.Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // The three service flags are set so that exactly one is true before the manifest for
            // that kind is loaded.
            if (serviceType == eSVCServiceType.MapServer)
            {
                _hostedTileService = true;
                _featureService = false;
                _sceneService = false;
                await GetManifest(eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0);
            }
            else
            {
                _featureService = true;
                _hostedTileService = false;
                _sceneService = false;
                await GetManifest(eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0);
            }
            // Runs only after a manifest is loaded, because the overwrite config depends on the
            // selected service kind.
            await UpdateOverwriteConfig(1);

            LoadCustomSOE(true);

            // The two metadata flags are kept opposite. Only the map-or-layer source is loaded
            // now; the web-layer source is only flagged.
            if (loadMetadataFromMap)
            {
                _loadMDFromMapOrLayer = true;
                _loadMDFromWebLayer = false;
                await LoadMapOrLayerMetadata();
            }
            else
            {
                _loadMDFromMapOrLayer = false;
                _loadMDFromWebLayer = true;
            }

            // Names are finalized last, after the manifest and metadata that they depend on.
            SetManifestMapName(false);
            SetOverwriteServerFolderDisplayName();

            return true;
        }
    
        /// <summary>
        /// Overwrite from a portal item picked by the user. Returns false with no session, when a
        /// non-owner lacks the admin role, when the item has no service name, or when the item type
        /// is none of feature, map or image service. A negative overwrite check shows its message
        /// but does not by itself stop the method.
        /// </summary>
        public async Task<bool> SetOverwriteWebLayer(string folder, ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, bool loadMetadataFromMap = false)
        {
            SharingSession session = SharingModule.GetActiveSharingSession();
            if (session == null)
                return false;

            eSVCServiceType serviceType;
            // Type strings are compared lower-cased. "Feature Service" maps to FeatureServer,
            // "Image Service" to ImageServer, and anything else, including "Map Service", to
            // MapServer.
            if (iiv.type.ToLower() == "feature service")
                serviceType = eSVCServiceType.FeatureServer;
            else if (iiv.type.ToLower() == "image service")
                serviceType = eSVCServiceType.ImageServer;
            else
                serviceType = eSVCServiceType.MapServer;

            GISClient.esriSVCServerType serverType;
            // These type IDs mark items served by a full server; all others are treated as
            // lightweight online. For example, typeID "portal_url_featureservice_cdw" gives
            // FullServer, while a hosted tile layer ID gives LightweightOnline.
            if (iiv.typeID == "portal_url_mapimage" || iiv.typeID == "portal_url_mapimage_hosted" ||
                iiv.typeID == "portal_url_featureservice" || iiv.typeID == "portal_url_featureservice_cdw" ||
                iiv.typeID == "portal_url_featureservice_docdb")
                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
            else
                serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;

            // ID and thumbnail are stored before the check, because the check below queries by
            // item ID with an empty name.
            OverwriteItemItemID = iiv.guid;
            OverwriteItemThumbnailUrl = iiv.thumbnailPath;
            var result = await session.CanOverwriteWebLayer(OverwrittenPortalURL, "", OverwriteItemItemID, serviceType);
            // On a negative result Item4 is shown as the error text, and execution continues to
            // the service-info fetch.
            if (result.Item1 == false)
            {
                if (!FrameworkApplication.TestMode)
                    DialogManager.ShowMessageBox(result.Item4, Properties.Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                string owner;
                // The owner is read from the Item3 parameter list; if the list has no "owner"
                // entry, OverwrittenItemOwner keeps its earlier value.
                if (SharingUtilities.GetParameterFromList(result.Item3, "owner", out owner))
                    OverwrittenItemOwner = owner;

                // A signed-in user who is not the owner may overwrite only with the admin role;
                // otherwise the method stops here with false.
                NonOwnerOverwrite = OverwrittenItemOwner != DockPaneVM.SignedUserName;

                if (NonOwnerOverwrite && !DockPaneVM.HasAdminRole)
                {
                    if (!FrameworkApplication.TestMode)
                        DialogManager.ShowMessageBox(Properties.Resources.NonOwnerCannotOverwriteErrorMessage, Properties.Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            // Item5 replaces the stored map name only when present, so a null result keeps the
            // earlier _overwriteMapName.
            if (result.Item5 != null)
            {
                _overwriteMapName = result.Item5;
            }

            _overwriteItem = await session.GetServiceInfoFromID(OverwrittenPortalURL, OverwriteItemItemID);
            MyCategories.Clear();
            MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));

            if (String.IsNullOrWhiteSpace(_overwriteItem._serviceName))
            {
                if (!FrameworkApplication.TestMode)
                    DialogManager.ShowMessageBox("The selected web layer does not have a name and cannot be overwritten.", Properties.Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            //if this overwrite service is added as an additional service, we need to add it to the additional services list
            ExtractExistingSOEs(result.Item2);

            string cacheMapString;
            // Only the exact string "true" marks the item as a cached map; any other value sets
            // false, and a missing entry leaves the fetched value unchanged.
            if (SharingUtilities.GetParameterFromList(result.Item3, "isCachedMap", out cacheMapString))
                _overwriteItem._isCachedMap = (cacheMapString == "true");

            // When the item lives in a portal folder, its name is looked up from the owner and
            // folder ID and stored both on the view model and on _overwriteItem. Otherwise the
            // caller's folder is used.
            if (!String.IsNullOrWhiteSpace(_overwriteItem._folderID))
            {
                Folder = await SharingUtilities.GetPortalFolderNameAsync(DockPaneVM.ActivePortalURL, OverwrittenItemOwner, _overwriteItem._folderID);
                _overwriteItem._folderName = Folder;
            }
            else
            {
                Folder = folder;
            }
            // DisplayName takes the service name, while OverwriteDisplayName takes the portal item
            // title, so the two can differ.
            DisplayName = _overwriteItem._serviceName;
            OverwriteDisplayName = iiv.title;
            if (iiv.type.ToLower() == "feature service")
            {
                // Full-server feature items go through the SDS feature-service defaults and a
                // FullServer manifest bound to the current server connection. For these three IDs
                // serverType is also FullServer, so both manifest calls agree.
                if (iiv.typeID == "portal_url_featureservice" || iiv.typeID == "portal_url_featureservice_cdw" || iiv.typeID == "portal_url_featureservice_docdb")
                {
                    InitializeDefaultToSDSFeatureService();
                    await GetManifest(eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID());
                    await SetCurrentManifest(eSVCServiceType.FeatureServer, "", serverType);
                }
                else
                {
                    // Hosted feature layers use connection ID 0 and the lightweight server type
                    // chosen above.
                    _featureService = true;
                    _hostedTileService = false;
                    _sceneService = false;
                    await GetManifest(eSVCServiceType.FeatureServer, "", serverType, 0);
                    await SetCurrentManifest(eSVCServiceType.FeatureServer, "", serverType);
                }
            }
            else if (iiv.type.ToLower() == "map service")
            {
                // Stays 0 for hosted tile layers; only a full-server map service needs a real
                // server connection.
                int serverConnectionID = 0;
                if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
                {
                    // A full-server map service is published as a dynamic map service that
                    // references data instead of copying it, with by-reference features turned
                    // off.
                    _dynamicMapService = true;
                    _hostedTileService = false;
                    serverConnectionID = GetServerConnectionID();
                    _avoidCopyingData = true;
                    _copyingData = false;
                    _enableByRefFeature = false;
                }
                else
                {
                    _hostedTileService = true;
                    _dynamicMapService = false;
                }

                _featureService = false;
                _sceneService = false;
                await GetManifest(eSVCServiceType.MapServer, "", serverType, serverConnectionID);
                await SetCurrentManifest(eSVCServiceType.MapServer, "", serverType);
            }
            else if (iiv.type.ToLower() == "image service")
            {
                // Image services are always treated as full-server, overriding whatever the
                // type-ID check chose.
                serverType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
                var serverConnectionID = GetServerConnectionID();

                _imageService = true;
                _dynamicMapService = false;
                _hostedTileService = false;

                _avoidCopyingData = true;
                _copyingData = false;
                _enableByRefFeature = false;
                _featureService = false;
                _sceneService = false;

                await GetManifest(eSVCServiceType.ImageServer, "", serverType, serverConnectionID);
                await SetCurrentManifest(eSVCServiceType.ImageServer, "", serverType);
            }
            else
            {
                // Any other type string leaves the method here with false; fields set earlier in
                // the method, such as the folder and names, keep their new values.
                return false;
            }

            // Applied once the service kind and manifest are settled in every branch that reaches
            // here.
            await UpdateOverwriteConfig(1);

            if (loadMetadataFromMap)
            {
                _loadMDFromMapOrLayer = true;
                _loadMDFromWebLayer = false;
                await LoadMapOrLayerMetadata();
            }
            else
            {
                _loadMDFromMapOrLayer = false;
                _loadMDFromWebLayer = true;
            }

            // Uses the service type mapped at the top. Map and image services copy extra
            // configuration from the item; feature services get none here.
            if (serviceType == eSVCServiceType.MapServer)
            {
                await PopulateMapImageServiceConfigurationPropertiesAsync(iiv);
            }
            else if (serviceType == eSVCServiceType.ImageServer)
            {
                await PopulateImageServiceConfigurationPropertiesAsync(iiv);
            }

            // Custom SOEs are loaded after the manifest and configuration properties, so they see
            // the final service kind.
            LoadCustomSOE(true);

            SetManifestMapName(false);
            SetOverwriteServerFolderDisplayName();

            return true;
        }

        /// <summary>
        /// Rebuilds LayerItems in the map's current flattened layer order, keeping only layers
        /// already in the list. Layers removed from the map drop out, and newly added map layers
        /// are not added. For example, old list [B, A] with map order [A, C, B] gives [A, B]. Each
        /// kept layer gets a new LayerItem. It does nothing unless the pane is in selection-only or
        /// config-only mode.
        /// </summary>
        public void UpdateLayerItem()
        {
            if (!SelectionOnly && !ConfigOnly)
                return;

            // The clear-and-refill happens under _locks, so other code that takes that lock never
            // sees a half-built list.
            lock (_locks)
            {
                var oldLayerItem = LayerItems.ToList();
                LayerItems.Clear();
                foreach (var layer in DockPaneVM.CurrentMapView.Map.GetLayersAsFlattenedList())
                {
                    foreach (var oldItem in oldLayerItem)
                    {
                        if (layer == oldItem.Layer)
                        {
                            LayerItems.Add(new LayerItem(oldItem.Layer));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes state after the map view mode changes. The local-scene flag is set first,
        /// because the spatial-reference check and status updates that follow depend on it. Vector
        /// tile tiling validation is awaited last.
        /// </summary>
        public async Task UpdateViewingMode()
        {
            if (DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal)
                IsLocalScene = true;
            else
                IsLocalScene = false;

            // update the spatial reference
            CheckWebTileLayerMismatchSpatialRef();

            UpdateShareStatus();
            NotifyConfigUIChange();
            UpdateSharingPaneMessage();
            await ValidateVectorTileLayerTilingScheme();
        }

        /// <summary>
        /// Re-derives layer-type and federated-server choices after the portal connection changes.
        /// _previousIsPortal records whether the last call took the portal branch, so fallbacks run
        /// only on a switch between portal and non-portal. Returns early with no active session.
        /// </summary>
        public async Task ResetSelectedServerInfo()
        {
            SharingSession session = SharingModule.GetActiveSharingSession();
            if (session == null)
                return;

            ShowLayerTypeWarning = Visibility.Collapsed;

            // Version compares numerically by part, so 3.9 is below 3.10 (minor 9 < 10) and takes
            // the non-portal branches.
            if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
            {
                // On a switch into a portal that supports dynamic map services, data copying
                // becomes the default, except for image and elevation layers.
                if (!_previousIsPortal && SupportDynamicMapServer && !ImageService && !ElevationService)
                {
                    AvoidCopyingData = false;
                    CopyingData = true;
                }
                else if (ImageService && _imageManifest == null)
                {
                    // The image manifest is loaded lazily, and post-initialization runs only if a
                    // manifest was actually obtained. IsPortal is true in this branch, so
                    // FullServer is used.
                    await GetManifest(eSVCServiceType.ImageServer, "", DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_FullServer : GISClient.esriSVCServerType.esriSVCServerType_UploadService, GetServerConnectionID());

                    if (_imageManifest != null)
                    {
                        await PostBaseInitAsync();
                    }
                }

                // By-reference vector tiles without a server-side cache option fall back to
                // by-value publishing.
                if (VectorTileServiceByRef && !EnableVectorTileCacheOnServer)
                {
                    _avoidCopyingData = false;
                    _copyingData = true;
                    _selectedLayerType = SharingLayerTypeOption.SharingLayerType_VectorTile_ByValue;
                    await SetVectorTileService();
                }

                _previousIsPortal = true;
            }
            else if (ElevationService)
            {
                if (_elevationManifest == null)
                {
                    await GetManifest(eSVCServiceType.ImageServer, "ImageServiceLERC", DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_FullServer : GISClient.esriSVCServerType.esriSVCServerType_UploadService, GetServerConnectionID());
                }
            }
            else
            {
                if (_previousIsPortal)
                {
                    // When leaving a portal, a dynamic map service, or vector tiles that are not
                    // supported, falls back to a hosted feature layer. The feature manifest is
                    // loaded only if it is missing.
                    if ((DynamicMapService || (VectorTileService && !SupportVectorTiles)) && !ImageService && !ElevationService)
                    {
                        _featureService = true;
                        if (_featureManifest == null)
                        {
                            await GetManifest(eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0);
                        }
                        _hostedTileService = false;
                        _avoidCopyingData = false;
                        _copyingData = true;
                        _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature;
                        NotifyPropertyChanged("SupportDynamicMapServer");
                    }
                    else if (SceneServiceByRef)
                    {
                        _avoidCopyingData = false;
                        _copyingData = true;
                        _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByValue;
                    }
                    else if (VectorTileServiceByRef)
                    {
                        _avoidCopyingData = false;
                        _copyingData = true;
                        _selectedLayerType = SharingLayerTypeOption.SharingLayerType_VectorTile_ByValue;
                        await SetVectorTileService();
                    }
                }

                _previousIsPortal = false;
            }

            //If the option exists to publish a local cache, check the min required version
            if (HostedTileService && TileManifest != null)
            {
                //make sure we're compatible
                if (DockPaneVM.PortalVersion < new Version("3.10") && CacheOption == CacheOption.LocalBuildCache)
                {
                    // Building a local cache needs portal 3.10 or later, so older portals are
                    // moved to automatic cache building.
                    CacheOption = CacheOption.AutoBuildCache;
                }

                NotifyPropertyChanged("HasLocalCacheCapability");
            }

            // Prefers a hosted federated server, then the first valid one, else none. With no
            // server the connection ID becomes -1.
            _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
            if (_selectedFederatedServer == null && ValidFederatedServerInfos.Count > 0)
                _selectedFederatedServer = ValidFederatedServerInfos[0];

            _serverConnectionID = SelectedFederatedServer == null ? -1 : SelectedFederatedServer.Index;
            // Server folders are requested even when no server is selected.
            await GetServerFolders(_selectedFederatedServer);

            await CheckHostedTableOnlyMap();

            UpdateSharingPaneMessage();

            // Hides the properties page when dynamic map services are not available, or when WFS
            // is chosen without WFS SOE support. This applies only outside SLPK sharing, with
            // SelectedIndex 1 and the first config tab shown.
            if (((!DockPaneVM.IsPortal || (DockPaneVM.IsPortal && !SupportDynamicMapServer)) ||
                 (CurrentConfigType == WebLayerItemType.WebLayerItemTypeWFS && !CanShareWFSSOE)))
            {
                if (!IsShareSLPK && SelectedIndex == 1 && WebLayerConfigTabIndex == 0)
                    ShowProperties = false;
            }

            // Many fields above were set directly rather than through their properties, so every
            // dependent binding is raised here by name.
            NotifyPropertyChanged("SelectedLayerType");
            NotifyPropertyChanged("SupportDynamicMapServer");
            NotifyPropertyChanged("SupportVectorTiles");
            NotifyPropertyChanged("SelectedFederatedServer");
            NotifyPropertyChanged("ShowFederatedServersList");
            NotifyPropertyChanged("EnableFederatedServersList");
            NotifyPropertyChanged("FederatedServerTooltip");
            NotifyPropertyChanged("FeaturesEnabled");
            NotifyPropertyChanged("TilesEnabled");
            NotifyPropertyChanged("SupportHostWFS");
            NotifyPropertyChanged("EnableVectorTileCacheOnServer");
            NotifyPropertyChanged("ShowVectorTileCacheOption");
            NotifyPropertyChanged("ShowFederatedServerFolder");
        }

        /// <summary>
        /// Keeps the current federated server if its Index is still among the valid servers.
        /// Otherwise it picks a server with the same hosted-first rule as ResetSelectedServerInfo.
        /// Here the folders are loaded before the connection ID is updated.
        /// </summary>
        public async Task UpdateSelectedFederateServerInfo()
        {
            if ((_selectedFederatedServer != null) && (ValidFederatedServerInfos.FirstOrDefault(x => x.Index == _selectedFederatedServer.Index) != null))
                return;

            _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
            if (_selectedFederatedServer == null && ValidFederatedServerInfos.Count > 0)
                _selectedFederatedServer = ValidFederatedServerInfos[0];

            await GetServerFolders(_selectedFederatedServer);

            _serverConnectionID = SelectedFederatedServer == null ? -1 : SelectedFederatedServer.Index;
            NotifyPropertyChanged("SelectedFederatedServer");
        }

        /// <summary>
        /// Runs the tiling-related subset of the view-mode refresh: spatial-reference check,
        /// local-cache version rule, then vector tile validation.
        /// </summary>
        public async Task CheckTilingSchemeUpdates()
        {
            // update the spatial reference
            CheckWebTileLayerMismatchSpatialRef();

            //If the option exists to publish a local cache, check the min required version
            if (HostedTileService && TileManifest != null)
            {
                //make sure we're compatible
                if (DockPaneVM.PortalVersion < new Version("3.10") && CacheOption == CacheOption.LocalBuildCache)
                {
                    CacheOption = CacheOption.AutoBuildCache;
                }

                NotifyPropertyChanged("HasLocalCacheCapability");
            }

            await ValidateVectorTileLayerTilingScheme();
        }

        /// <summary>
        /// Reacts to a tiling-scheme selection. Every attempt ends at UPDATE_TS, which commits a
        /// success or restores _previousSelectedTilingScheme on failure. It acts only for SLPK
        /// sharing or SelectedIndex 1, and only when a current view model exists.
        /// </summary>
        public async Task ChangingTilingScheme()
        {
            if (!(IsShareSLPK || SelectedIndex == 1) || DockPaneVM.CurrentViewModel == null)
                return;

            // An existing cache keeps its own tiling scheme, so a selection change has nothing to
            // apply.
            if (DrawServiceOption == DrawingOption.UseExistingCache)
                return;

            if (SelectedTilingSchema == null)
                return;

            // when this is initially loaded, it forces the combobox to change .. but the user has not really selected the tiling scheme
            if (!_succeededLoadedTilingScheme && _selectedTilingSchema == _previousSelectedTilingScheme)
            {
                // Absorbs the first, programmatic selection: when nothing has loaded yet and the
                // selection still equals the previous one, it only records that loading is done.
                _succeededLoadedTilingScheme = true;
                return;
            }

            bool updateSucceeded = false;
            if (ConfigOnly && _activeMap != null)
            {
                // For config-only scenes and link charts, the scheme is applied to the web map
                // through the parent rather than loaded locally. A missing file, a cancelled
                // warning or a failed parent update all jump to UPDATE_TS with failure.
                if (_activeMap.IsScene || IsLinkChart)
                {
                    var msgResult = await GetSelectedTilingSchemFile();
                    if (msgResult == null)
                        goto UPDATE_TS;

                    bool cancelRequest = false;

                    // we pop up a warning message if the settings changed
                    if (_parent.HasMultipleCacheSubService() && !FrameworkApplication.TestMode)
                    {
                        // The warning is asked only when the parent has more than one cached
                        // sub-service; in TestMode it is skipped and the change proceeds.
                        if (DialogManager.ShowMessageBox(Properties.Resources.ChangeTilingSchemeWarningMessage, Properties.Resources.WarningTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                            cancelRequest = true;
                    }

                    bool updateMapTilingSucceeded = !cancelRequest;
                    if (updateMapTilingSucceeded)
                        updateMapTilingSucceeded = await _parent.ChangeWebMapTilingScheme(msgResult.Item2, msgResult.Item1);
                    if (!updateMapTilingSucceeded)
                        goto UPDATE_TS;

                    updateSucceeded = true;
                    goto UPDATE_TS;
                }
            }

            // Built-in schemes load from their bundled file path, and reselecting the current one
            // is a no-op. In config-only mode the source name follows the key: CGCS2000 gives
            // "Customized-CGCS2000", Online gives "Customized-AGOL", and WGS84 gives
            // "Customized-WGS84".
            if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeOnline ||
                SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeWGS84 ||
                SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000)
            {
                if (SelectedTilingSchema == _previousSelectedTilingScheme)
                    return;

                if (await LoadTilingSchemeFromFile(SelectedTilingSchema.FilePath))
                {
                    updateSucceeded = true;
                }
                if (updateSucceeded && ConfigOnly)
                {
                    if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000)
                        TilingSchemeSourceName = "Customized-CGCS2000";
                    else
                        TilingSchemeSourceName = (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeOnline ? "Customized-AGOL" : "Customized-WGS84");
                    _configServiceItemVM.TilingSchemeSourceName = TilingSchemeSourceName;
                }
            }
            else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSelectService)
            {
                // Cancelling the service browse leaves updateSucceeded false, so the selection
                // reverts at UPDATE_TS.
                ItemInfoValue iiv = default;
                if (BrowseExistingTilingSchemeService(ref iiv))
                {
                    if (await LoadTilingSchemeFromService(iiv))
                    {
                        updateSucceeded = true;
                    }
                    else
                    {
                        if (!FrameworkApplication.TestMode)
                            DialogManager.ShowMessageBox(string.Format(Properties.Resources.FailedLoadServiceTilingSchemeMsg, iiv.name), Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                if (updateSucceeded && ConfigOnly)
                {
                    TilingSchemeSourceName = "Customized-ExistService";
                    _configServiceItemVM.TilingSchemeSourceName = TilingSchemeSourceName;
                }
            }
            else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSelectFile)
            {
                string tilingSchemeFile = "";
                if (BrowseTilingSchemeFile(ref tilingSchemeFile))
                {
                    // A chosen file that is not a tiling scheme file is reported and treated as a
                    // failure, so the selection reverts.
                    if (!SharingUtilities.IsTilingSchemeFile(tilingSchemeFile))
                    {
                        if (!FrameworkApplication.TestMode)
                            DialogManager.ShowMessageBox(string.Format(Properties.Resources.InvalidTilingSchemeFileMsg, tilingSchemeFile), Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        if (await LoadTilingSchemeFromFile(tilingSchemeFile))
                        {
                            updateSucceeded = true;
                        }
                        else
                        {
                            if (!FrameworkApplication.TestMode)
                                DialogManager.ShowMessageBox(string.Format(Properties.Resources.FailedLoadFileTilingSchemeMsg, tilingSchemeFile), Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        if (updateSucceeded && ConfigOnly)
                        {
                            TilingSchemeSourceName = "Customized-SelectedFile";
                            _configServiceItemVM.TilingSchemeSourceName = TilingSchemeSourceName;
                        }
                    }
                }
            }
            else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest)
            {
                // Auto-suggest and same-as-basemap both delegate to SelectAutoSuggestTilingScheme;
                // only auto-suggest records a source name.
                updateSucceeded = await SelectAutoSuggestTilingScheme();
                if (updateSucceeded && ConfigOnly)
                {
                    TilingSchemeSourceName = "Suggested-";
                    _configServiceItemVM.TilingSchemeSourceName = TilingSchemeSourceName;
                }
            }

            // Same As BasemapOption
            else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSameAsBasemap)
            {
                updateSucceeded = await SelectAutoSuggestTilingScheme(true);
            }

        // A key that matched none of the cases above also arrives here as a failure.
        UPDATE_TS:
            if (!updateSucceeded)
            {
                if (_selectedTilingSchema != _previousSelectedTilingScheme)
                {
                    // Clearing the loaded flag means a later call that sees the selection equal to
                    // the previous one returns at the first-load check instead of reloading.
                    _succeededLoadedTilingScheme = false;
                    SelectedTilingSchema = _previousSelectedTilingScheme;
                }
            }
            else
            {
                // On success the selection becomes the new fallback before the UI refresh and
                // validation, which read it.
                _previousSelectedTilingScheme = SelectedTilingSchema;
                SetModified(true);

                NotifyConfigUIChange();

                await ValidateVectorTileLayerTilingScheme();

                // When overwriting a cached map image service, the tile list is rebuilt and levels
                // are reselected. All levels are selected only when the existing cache is not
                // kept.
                if (_isOverwriteCachedMapImageService)
                {
                    if (_buildTilesViewModel != null)
                        _buildTilesViewModel.InitializeTileList(false);
                    SelectLods(!KeepExistingMapCache);
                }

                ResetEstimateCache();
            }
        }

        /// <summary>
        /// Selects the auto-suggest or same-as-basemap entry, asks for its scheme file, validates
        /// it and loads it. Returns true only when the load succeeds. If the list has no entry with
        /// the key, First throws and the catch returns false.
        /// </summary>
        public async Task<bool> SelectAutoSuggestTilingScheme(bool sameAsBasemap = false)
        {
            bool updateSucceeded = false;

            try
            {
                if (sameAsBasemap)
                {
                    var saBasemapOption = TilingSchemaList.Where(t => t.KeyName == TilingSchemaViewModel.TilingSchemeSameAsBasemap)?.First();
                    if (saBasemapOption == null)
                        return false;

                    if (SelectedTilingSchema != saBasemapOption)
                        SelectedTilingSchema = saBasemapOption;
                }
                else
                {
                    var autoSuggestOption = TilingSchemaList.Where(t => t.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest)?.First();
                    if (autoSuggestOption == null)
                        return false;

                    if (SelectedTilingSchema != autoSuggestOption)
                        SelectedTilingSchema = autoSuggestOption;
                }
            }
            catch { return false; }

            // The file path comes from Item1 of the result. A null result means no file could be
            // produced, and the method returns false with no dialog.
            var msgResult = await GetSelectedTilingSchemFile();
            if (msgResult == null)
                return false;

            string tilingSchemeFile = msgResult.Item1;

            if (!SharingUtilities.IsTilingSchemeFile(tilingSchemeFile))
            {
                if (!FrameworkApplication.TestMode)
                    DialogManager.ShowMessageBox(string.Format(Properties.Resources.InvalidTilingSchemeFileMsg, tilingSchemeFile), Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                if (await LoadTilingSchemeFromFile(tilingSchemeFile))
                {
                    updateSucceeded = true;
                    // The displayed scheme name is refreshed only after a successful load, and
                    // before the config UI is notified.
                    await SetSelectedTilingSchemaName();
                    NotifyConfigUIChange();
                }
                else
                {
                    if (!FrameworkApplication.TestMode)
                        DialogManager.ShowMessageBox(string.Format(Properties.Resources.FailedLoadFileTilingSchemeMsg, tilingSchemeFile), Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            return updateSucceeded;
        }

        /// <summary>
        /// Returns the path of a suggested tiling scheme file, from the map's basemap or from the
        /// map's content, raster path and service type. Returns null with no active map or when the
        /// sharing module returns no result.
        /// </summary>
        public async Task<string> GetSuggestedTilingSchemeFile(bool fromBasemap = false)
        {
            if (_activeMap == null)
                return null;

            if (fromBasemap)
            {
                var result = await SharingModule.GetBasemapTilingSchemeFileAsync(Project.Current.GetID(), _activeMap != null ? _activeMap.URI : "");
                if (result != null)
                    return result.Item1;
            }
            else
            {
                var result = await SharingModule.GetSuggestedTilingSchemeFileAsync(Project.Current.GetID(), _activeMap != null ? _activeMap.URI : "", _rasterDataPath, GetServiceType());
                if (result != null)
                    return result.Item1;
            }

            return null;
        }

        /// <summary>
        /// Sets _hasMosaic from the sharing service for the active map. In config-only or
        /// selection-only mode the chosen layer URIs are joined with "|" (for example, u1 and u2
        /// give "u1|u2"); otherwise an empty list is passed. The query runs on the QueuedTask
        /// thread, and any exception leaves _hasMosaic false.
        /// </summary>
        public async Task CheckMosaicDataset()
        {
            string layerList = "";
            string tableList = "";
            if (ConfigOnly || SelectionOnly)
            {
                foreach (var item in LayerItems)
                {
                    if (layerList != "")
                        layerList += "|";
                    layerList += item.Layer.URI;
                }
                foreach (var item in TableItems)
                {
                    if (tableList != "")
                        tableList += "|";
                    tableList += item.Table.URI;
                }
            }

            await QueuedTask.Run(() =>
            {
                try
                {
                    _hasMosaic = SharingModule.SharingService.HasMosaicDataset ( Project.Current.GetID(), _activeMap.URI, layerList);
                }
                catch
                {
                    _hasMosaic = false;
                }
            });
        }
    }
}
