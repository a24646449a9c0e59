/*
 * Rebuilds the service manifests that the sharing view model holds whenever the publishing target
 * or layer set changes, and answers which kinds of service the current choice will produce.
 * ChangeManifestAsync gets the active sharing session and builds pipe-separated URI lists of
 * layers and tables when only configuration or the selection is shared. It then runs one branch
 * chosen by service kind, asking the session to regenerate the manifests it holds and carrying the
 * resulting manifest path forward. Where the portal is too old for a by-reference type, it
 * switches the selected layer type to a hosted alternative, then commits the path and refreshes
 * checks and UI. The tiling-scheme loaders, UpdateConfigOnlyManifest and RemoveLayersFromList each
 * swap in a manifest or prune the layer list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Sharing
{

    #region Shared class
    /// <summary>
    /// Model class, WebLayerViewModel for the Sharing dock pane
    /// </summary>
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {

        #region child methods

        /// <summary>
        /// Change to manifest changes the sharing services being populated in the Layers to Publish UI
        /// </summary>
        /// <returns>Task that asynchronusly updates the manifest and UI to reflect the new sharing services</returns>
        public virtual async Task ChangeManifestAsync()
        {
            // Every manifest operation goes through the sharing session, so with none active the
            // method returns before IsBusy is set and the busy state is never left on.
            var SharingSession = SharingModule.GetActiveSharingSession();
            if (SharingSession == null)
                return;

            // The modified state is captured before any work and restored with SetModified at the
            // very end, so property changes made during this refresh do not change the saved
            // modified flag.
            bool modifiedFlag = IsModified;
            IsBusy = true;

            // Both lists stay empty unless only configuration or only the selection is shared, and
            // UpdateServiceConfig then receives empty strings. The separator is added only before
            // the second and later entries; layers with URIs A and B give "A|B".
            string sublayerList = "";
            string tableList = "";
            if ((ConfigOnly || SelectionOnly))
            {
                foreach (LayerItem lItem in LayerItems)
                {
                    if (sublayerList != "")
                        sublayerList += "|";
                    sublayerList += lItem.Layer.URI;
                }
                foreach (TableItem tItem in TableItems)
                {
                    if (tableList != "")
                        tableList += "|";
                    tableList += tItem.Table.URI;
                }
            }
            // Any exception thrown while rebuilding is shown in a message box, and execution
            // continues with the refresh calls after the catch, so IsBusy is still cleared.
            try
            {
                // newManifestPath starts empty and is passed into every UpdateServiceConfig call.
                // Each call that returns a result replaces it with Item2, so in the feature branch
                // a later call receives the path produced by an earlier one. oldManifestPath keeps
                // the entry path so the end of the method can tell whether the path moved.
                string newManifestPath = "";
                string oldManifestPath = _manifestPath;
                // The service kinds are tested in order and only the first match runs; the final
                // else rebuilds the feature, map image, image server, SDS, tile and vector tile
                // manifests together.
                if (SceneService)
                {
                    #region scene service
                    if (_featureManifest != null)
                    {
                        // Rebuilds the feature server manifest behind the scene layer, using
                        // server connection 0 and the lightweight online server type. A null
                        // result leaves both the manifest and the path unchanged.
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.FeatureServer, ServiceSubType(),
                            0, Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _featureManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }
                        // InitialFSConfiguration runs only when the scene cache is built on the
                        // server and the scene is not by reference. When server caching is off,
                        // the client-cache option is forced on and the configuration tab is reset
                        // to the first one.
                        if (_featureManifest != null && EnableSceneCacheOnServer && !SceneServiceByRef)
                            InitialFSConfiguration();
                        if (!EnableSceneCacheOnServer)
                        {
                            SceneCacheOnClient = true;
                            SceneConfigTabIndex = 0;
                        }
                    }

                    if (_dynamicManifest != null)
                    {
                        // Only a portal reporting version 3.10 or later has the map server
                        // manifest rebuilt in place. Before that, AvoidCopyingData is cleared if a
                        // by-reference scene is not supported, and a by-reference 3D building
                        // scene resets to the first tab.
                        if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
                        {
                            if (!SupportByRefSceneService)
                                AvoidCopyingData = false;
                            if (SceneServiceByRef && Is3DBuilding)
                                SceneConfigTabIndex = 0;
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, GetServiceSubType(),
                                GetServerConnectionID(), Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_FullServer);
                            if (manifestInfo != null)
                            {
                                _dynamicManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                        }
                        else
                        {
                            // Backing fields are set directly to switch to a by-value scene, and
                            // GetManifest then builds a fresh scene server manifest. This also
                            // happens when no feature manifest exists yet.
                            if (SceneServiceByRef || _featureManifest == null)
                            {
                                _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByValue;
                                _avoidCopyingData = false;
                                _copyingData = true;
                                await GetManifest(eSVCServiceType.SceneServer, ServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, "");
                                if (!EnableSceneCacheOnServer)
                                {
                                    SceneCacheOnClient = true;
                                    SceneConfigTabIndex = 0;
                                }
                            }
                            // When no call returned a new path but _manifestPath has changed since
                            // entry, that value becomes the new path. If the new path differs from
                            // the entry path, the session moves the map server configuration from
                            // the old path to the new one.
                            if (newManifestPath.Length == 0 && oldManifestPath != _manifestPath)
                                newManifestPath = _manifestPath;
                            if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                                SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.MapServer, GetServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_FullServer, false);
                        }

                        // Only by-reference scenes check the server cache directory and the
                        // default server, and only after the manifests above are rebuilt.
                        if (SceneServiceByRef)
                        {
                            await CheckServerCacheDirectory();
                            await CheckDefaultDMap107Server();
                        }
                    }
                    #endregion
                }
                else if (Tiles3DService && _featureManifest != null)
                {
                    #region Tiles 3D service
                    // A 3D tiles service rebuilds just the feature server manifest, with the same
                    // arguments the scene branch uses.
                    Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.FeatureServer, ServiceSubType(),
                        0, Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                    if (manifestInfo != null)
                    {
                        _featureManifest = manifestInfo.Item1;
                        newManifestPath = manifestInfo.Item2;
                    }
                    #endregion
                }
                else if (ElevationService && _elevationManifest != null)
                {
                    #region Elevation service
                    // Elevation uses the image server type with a fixed subtype and passes
                    // _rasterDataPath where other branches pass the sublayer list. The connection
                    // ID is sent only on a portal and is 0 otherwise.
                    Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.ImageServer, "ImageServiceLERC", DockPaneVM.IsPortal ? GetServerConnectionID() : 0,
                        Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", _rasterDataPath, "", "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                    if (manifestInfo != null)
                    {
                        _elevationManifest = manifestInfo.Item1;
                        newManifestPath = manifestInfo.Item2;
                    }
                    // When UpdateElevationTilingScheme returns true, the initial elevation tiling
                    // scheme is loaded into the manifest. LoadTilingSchemeFromFile does nothing if
                    // that file is already the one recorded.
                    if (await UpdateElevationTilingScheme())
                        await LoadTilingSchemeFromFile(this._initialElevationTilingScheme);
                    // On a non-portal target, the by-reference choice is cleared and data copying
                    // is forced, so the layer type chosen on the next line becomes elevation by
                    // value.
                    if (AvoidCopyingData && !DockPaneVM.IsPortal)
                    {
                        _avoidCopyingData = false;
                        _copyingData = true;
                    }
                    _selectedLayerType = AvoidCopyingData ? SharingLayerTypeOption.SharingLayerType_Elevation_ByRef : SharingLayerTypeOption.SharingLayerType_Elevation_ByValue;
                    // Outside config-only mode, a non-portal target is forced to LocalBuildCache.
                    // Otherwise, a portal below 5.3 that has LocalBuildCache is moved to
                    // AutoBuildCache; for example, 5.2 switches and 5.3 keeps it.
                    // UpdateBuildCacheOption then applies the result.
                    if (!ConfigOnly && !DockPaneVM.IsPortal && (this.CacheOption != CacheOption.LocalBuildCache))
                        this.CacheOption = ArcGIS.Desktop.Sharing.CacheOption.LocalBuildCache;
                    else if (!ConfigOnly && DockPaneVM.PortalVersion < new Version("5.3") && this.CacheOption == ArcGIS.Desktop.Sharing.CacheOption.LocalBuildCache)
                        this.CacheOption = ArcGIS.Desktop.Sharing.CacheOption.AutoBuildCache;
                    UpdateBuildCacheOption();
                    #endregion
                }
                else if (ImageService && !_showLayerImageService && _imageManifest != null)
                {
                    #region image service
                    // This branch runs only when the layer image service option is not shown. The
                    // image manifest is rebuilt only on a portal at version 3.10 or later, and the
                    // cache directory and server checks follow that rebuild.
                    if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
                    {
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                            Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", _rasterDataPath, "", "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _imageManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }
                        await CheckServerCacheDirectory();
                        await CheckDefaultDMap107Server();
                    }
                    else if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                        SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.MapServer, "",
                            DockPaneVM.IsPortal ? GISClient.esriSVCServerType.esriSVCServerType_FullServer : GISClient.esriSVCServerType.esriSVCServerType_ArcGISServer, false);
                    #endregion
                }
                else if (ExtractedCacheService && _extractedCacheManifest != null)
                {
                    #region extracted cache service
                    // The extracted cache manifest is rebuilt only on a portal at version 10.1 or
                    // later, and an empty map URI is passed instead of the active map's.
                    if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("10.1"))
                    {
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                            Name, newManifestPath, "", _rasterDataPath, "", "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _extractedCacheManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }
                    }
                    #endregion
                }
                else if( VideoService)
                {
                    #region video service
                    // Video needs a portal at the version tested here. An existing manifest is
                    // rebuilt; otherwise GetManifest creates a full server map server manifest and
                    // its path is read back from _manifestPath.
                    if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("2025.1"))
                    {
                        if (_videoServiceManifest != null)
                        {
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                                Name, newManifestPath, "", _rasterDataPath, "", "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                            if (manifestInfo != null)
                            {
                                _videoServiceManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                        }
                        else
                        {
                            await GetManifest(eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), "");
                            newManifestPath = _manifestPath;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region feature service
                    // The feature branch first rebuilds the hosted feature manifest with an empty
                    // subtype and connection 0. InitialFSConfiguration runs only when feature
                    // service is the active choice.
                    if (_featureManifest != null)
                    {
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.FeatureServer, "", 0,
                            Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _featureManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }
                        if (_featureManifest != null && FeatureService)
                            InitialFSConfiguration();
                    }
                    #endregion

                    #region service on map server
                    if (_dynamicManifest != null)
                    {
                        // On a portal at version 3.10 or later, the map server manifest is rebuilt
                        // with the full server type, and a map image choice then runs
                        // CheckSpecialData before InitialFSConfiguration. Below 4.3, a cached
                        // drawing option is reset to draw dynamically; for example, 4.2 resets and
                        // 4.3 keeps it.
                        if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
                        {
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                                Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_FullServer);
                            if (manifestInfo != null)
                            {
                                _dynamicManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                            if (_dynamicManifest != null && DynamicMapService)
                            {
                                await CheckSpecialData();
                                InitialFSConfiguration();
                            }
                            if (_dynamicManifest != null && DrawServiceOption != DrawingOption.DrawDynamically 
                                && DockPaneVM.PortalVersion < new Version("4.3"))
                                DrawServiceOption = DrawingOption.DrawDynamically;
                        }
                        else if (!Overwrite)
                        {
                            // Without a qualifying portal and when not overwriting, a map image
                            // choice is switched to a hosted feature layer through backing fields.
                            // SelectedLayerType is then raised by hand because its setter was
                            // bypassed; an overwrite never switches the type.
                            if (DynamicMapService)
                            {
                                _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature;
                                _avoidCopyingData = false;
                                _copyingData = true;
                                _dynamicMapService = false;
                                _featureService = true;
                                await UpdateSharingType();
                                NotifyPropertyChanged("SelectedLayerType");
                            }
                            if (newManifestPath.Length == 0 && oldManifestPath != _manifestPath)
                                newManifestPath = _manifestPath;
                            if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                                SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, false);
                        }

                        // After the switch above, DynamicMapService is false, so these checks run
                        // only when the map image choice survived.
                        if (DynamicMapService && !Overwrite)
                        {
                            await CheckServerCacheDirectory();
                            await CheckDefaultDMap107Server();
                        }
                    }
                    #endregion

                    #region service on image server
                    // The image server manifest follows the same pattern as the map server one,
                    // but passes _rasterDataPath in place of the layer lists.
                    if (_imageManifest != null)
                    {
                        if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
                        {
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                                Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", _rasterDataPath, "", "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                            if (manifestInfo != null)
                            {
                                _imageManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                        }
                        else if (!Overwrite)
                        {
                            // The fallback to a hosted feature layer also clears _imageService, so
                            // the check at the end of this region is skipped after a switch.
                            if (ImageService)
                            {
                                _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature;
                                _avoidCopyingData = false;
                                _copyingData = true;
                                _dynamicMapService = false;
                                _imageService = false;
                                _featureService = true;
                                await UpdateSharingType();
                                NotifyPropertyChanged("SelectedLayerType");
                            }
                            if (newManifestPath.Length == 0 && oldManifestPath != _manifestPath)
                                newManifestPath = _manifestPath;
                            if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                                SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, false);
                        }

                        if (ImageService && !Overwrite)
                        {
                            await CheckServerCacheDirectory();
                            await CheckDefaultDMap107Server();
                        }
                    }
                    #endregion

                    #region sds feature service
                    // When the SDS feature service option is shown, its manifest is rebuilt with
                    // the server connection ID and the lightweight online type.
                    // InitialFSConfiguration follows only if SDS is the active choice.
                    if (_sdsFeatureManifest != null)
                    {
                        if (ShowSDSFeatureService)
                        {
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.FeatureServer, "", GetServerConnectionID(),
                                Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                            if (manifestInfo != null)
                            {
                                _sdsFeatureManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                            if (SDSFeatureService)
                                InitialFSConfiguration();
                        }
                        else
                        {
                            // An SDS choice that can no longer be offered switches type. A portal
                            // at version 3.10 or later gets a by-reference map image with
                            // properties hidden, and any other target gets a hosted feature layer.
                            if (SDSFeatureService)
                            {
                                if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
                                {
                                    _selectedLayerType = SharingLayerTypeOption.SharingLayerType_MapImage_ByRef;
                                    _avoidCopyingData = true;
                                    _copyingData = false;
                                    _sdsFeatureService = false;
                                    _dynamicMapService = true;
                                    _showProperties = false;
                                    await UpdateSharingType();
                                }
                                else
                                {
                                    _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature;
                                    _avoidCopyingData = false;
                                    _copyingData = true;
                                    _sdsFeatureService = false;
                                    _featureService = true;
                                    await UpdateSharingType();
                                }
                                NotifyPropertyChanged("SelectedLayerType");
                            }

                            // Unlike the map server cases, this path move is registered with the
                            // feature server type.
                            if (newManifestPath.Length == 0 && oldManifestPath != _manifestPath)
                                newManifestPath = _manifestPath;
                            if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                                SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, false);
                        }
                    }
                    #endregion

                    // The tile manifest is rebuilt without any portal check, using the map server
                    // type and connection 0.
                    if (_tileManifest != null)
                    {
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", 0,
                            Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, false, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _tileManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }
                    }

                    if (_vectorTileByValueManifest != null)
                    {
                        // When the previous target was a portal below 4.4 and the new one is not a
                        // portal or is at 4.4 or later, the default vector tile tiling scheme is
                        // fetched before the rebuild. For example, moving from 4.3 to 4.4
                        // refetches it, while 4.3 to 4.3 does not.
                        if (DockPaneVM.PreviousIsPortal && DockPaneVM.PreviousPortalVersion < new Version("4.4"))
                        {
                            if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion >= new Version("4.4"))
                                GetDefaultVectorTileTilingScheme();
                        }
                        Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.FeatureServer, "", 0,
                            Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, true, OfflineServiceDefinition, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                        if (manifestInfo != null)
                        {
                            _vectorTileByValueManifest = manifestInfo.Item1;
                            newManifestPath = manifestInfo.Item2;
                        }

                        // The index polygon layer list is repopulated even when the rebuild
                        // returned no result.
                        await PopulateIndexPolygonLayerList();

                        // For a by-value vector tile choice, server caching being off forces the
                        // client cache and the first tab, and InitialFSConfiguration runs either
                        // way.
                        if (VectorTileService && !VectorTileServiceByRef)
                        {
                            if (!EnableVectorTileCacheOnServer)
                            {
                                VectorTileCacheOnClient = true;
                                VectorTileConfigTabIndex = 0;
                            }
                            InitialFSConfiguration();
                        }
                    }

                    // The by-reference vector tile manifest is rebuilt only on a portal with
                    // server caching enabled, and passes false where the other calls pass
                    // OfflineServiceDefinition. Otherwise, a by-reference choice falls back to by
                    // value with a new vector tile server manifest.
                    if (_vectorTileByRefManifest != null)
                    {
                        if ((DockPaneVM.IsPortal && EnableVectorTileCacheOnServer))
                        {
                            Tuple<FacadeManifest, string> manifestInfo = await SharingSession.UpdateServiceConfig(oldManifestPath, eSVCServiceType.MapServer, "", GetServerConnectionID(),
                                Name, newManifestPath, _activeMap != null ? _activeMap.URI : "", sublayerList, tableList, "", false, true, false, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline);
                            if (manifestInfo != null)
                            {
                                _vectorTileByRefManifest = manifestInfo.Item1;
                                newManifestPath = manifestInfo.Item2;
                            }
                            if (VectorTileServiceByRef)
                            {
                                await CheckSpecialData();
                                InitialFSConfiguration();
                            }
                        }
                        else
                        {
                            if (VectorTileServiceByRef)
                            {
                                _selectedLayerType = SharingLayerTypeOption.SharingLayerType_VectorTile_ByValue;
                                _avoidCopyingData = false;
                                _copyingData = true;
                                await GetManifest(eSVCServiceType.VectorTileServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, "");
                                if (!EnableVectorTileCacheOnServer)
                                {
                                    VectorTileCacheOnClient = true;
                                    VectorTileConfigTabIndex = 0;
                                }
                                InitialFSConfiguration();
                                NotifyPropertyChanged("SelectedLayerType");
                            }
                            if (newManifestPath.Length == 0 && oldManifestPath != _manifestPath)
                                newManifestPath = _manifestPath;
                            // This path move is the only one that passes true as its last
                            // argument.
                            if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                                SharingSession.UpdateServiceConfigManifestPath(oldManifestPath, newManifestPath, eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, true);
                        }
                    }
                }

                // Every branch's path change is committed here once, and only when it differs from
                // the entry path.
                if (newManifestPath.Length > 0 && newManifestPath != oldManifestPath)
                    UpdateManifestPath(newManifestPath);

                // Orphaned cache and layer configuration items are refreshed inside the try, so a
                // failure here is also reported by the message box.
                await CheckOrphanedCache();

                await UpdateLayerConfigItemsAsync(true);
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; nothing is rethrown, and the method goes on
                // to refresh the UI.
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
            }

            // These refreshes run whether or not the rebuild succeeded, so the pane reflects
            // whatever manifests are now held. Overwrite status is awaited before the
            // configuration UI updates and notifications.
            await CheckCatalogLayer();
            await CheckHostedTableOnlyMap();
            UpdateCDWLayerInfo();
            SyncWFSProperties();
            UpdateSharingPaneMessage();
            await UpdateOverwriteStatus();
            UpdateFSConfigUI();
            UpdateTimezoneUI();
            NotifyConfigUIChange();
            NotifyPropertyChanged("SupportLayerImageServiceUI");
            NotifyPropertyChanged("EmptySummary");
            NotifyPropertyChanged("EmptyTags");

            // Clearing busy and restoring the modified flag come last, after every awaited
            // refresh.
            IsBusy = false;
            SetModified(modifiedFlag);
        }

        /// <summary>
        /// LoadTilingSchemeFromFile asynchronusly
        /// </summary>
        /// <param name="newTilingSchemeFile">setting to the new tiling scheme setting from the new tiling scheme file</param>
        /// <returns></returns>
        public async Task<bool> LoadTilingSchemeFromFile(string newTilingSchemeFile)
        {
            // Returns false with no session or no current manifest. Returns true without reloading
            // when the file is already recorded, and true after the manifest is replaced.
            var SharingSession = SharingModule.GetActiveSharingSession();
            if (SharingSession == null)
                return false;

            FacadeManifest srcManifest = GetCurrentManifest();
            if (srcManifest == null)
                return false;

            // The service type defaults to MapServer; only a by-value vector tile service uses
            // FeatureServer, and the elevation or image case assigns the same value as the
            // default.
            eSVCServiceType serviceType = eSVCServiceType.MapServer;
            if (VectorTileService)
                serviceType = VectorTileServiceByRef ? eSVCServiceType.MapServer : eSVCServiceType.FeatureServer;
            else if (ElevationService || ImageService)
                serviceType = eSVCServiceType.MapServer;

            // The new file path is compared as a string with the TileCacheSchemaFile staging
            // property, and a missing property never counts as a match.
            object oldTilingSchemeFile = srcManifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "");
            if (oldTilingSchemeFile != null && newTilingSchemeFile == oldTilingSchemeFile.ToString())
                return true;

            // The server manifest flag is set for by-reference vector tiles, map image, image and
            // elevation services.
            bool isServerManifest = VectorTileServiceByRef || DynamicMapService || ImageService || ElevationService;
            FacadeManifest newManifest = await SharingSession.LoadTilingScheme(_manifestPath, _activeMap != null ? _activeMap.URI : string.Empty, newTilingSchemeFile, default(ItemInfoValue), false, isServerManifest, serviceType, VectorTileService);
            if (newManifest == null)
                return false;

            // Records as the string "true" or "false" whether the auto-suggest tiling scheme is
            // the selected one, so SelectedTilingSchema must be set before this call.
            newManifest.SetProperty("AutoSuggestedTilingSchemeFile", ePropertySet.ePropertySetStagingSettings, SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest ? "true" : "false", "");

            // HostedTileService is tested on its own, so a hosted tile choice stores the manifest
            // in the tile slot and may also store it in one of the slots below.
            if (HostedTileService)
                _tileManifest = newManifest;
            if (VectorTileService)
            {
                if (VectorTileServiceByRef)
                    _vectorTileByRefManifest = newManifest;
                else
                    _vectorTileByValueManifest = newManifest;
            }
            else if (ElevationService)
                _elevationManifest = newManifest;
            else if (ImageService)
                _imageManifest = newManifest;
            else if (DynamicMapService)
                _dynamicManifest = newManifest;
            return true;
        }

        /// <summary>
        /// LoadTilingSchemeFromService asynchronusly
        /// </summary>
        /// <param name="iiv">Item Info Value to load the tiling scheme from</param>
        /// <returns></returns>
        public async Task<bool> LoadTilingSchemeFromService(ItemInfoValue iiv)
        {
            var SharingSession = SharingModule.GetActiveSharingSession();
            if (SharingSession == null)
                return false;

            // Refuses to load when the active service kind has no manifest yet, because the result
            // would have no slot to replace.
            if ((HostedTileService && _tileManifest == null) || 
                (ElevationService && _elevationManifest == null) ||
                (ImageService && _imageManifest == null) || 
                (VectorTileService && VectorTileManifest == null) ||
                (DynamicMapService && _dynamicManifest == null))
                return false;

            eSVCServiceType serviceType = eSVCServiceType.MapServer;
            if (VectorTileService)
                serviceType = VectorTileServiceByRef? eSVCServiceType.MapServer : eSVCServiceType.FeatureServer;
            else if (ElevationService || ImageService)
                serviceType = eSVCServiceType.MapServer;

            bool isServerManifest = VectorTileServiceByRef || DynamicMapService || ImageService || ElevationService;
            // Loads from the given item info with an empty file path and true for the service
            // flag, where the file loader passes a default item info and false.
            FacadeManifest newManifest = await SharingSession.LoadTilingScheme(_manifestPath, _activeMap != null ? _activeMap.URI : string.Empty, "", iiv, true, isServerManifest, serviceType, VectorTileService);
            if (newManifest == null)
                return false;
    
            if (HostedTileService)
                _tileManifest = newManifest;
            if (VectorTileService)
            {
                // The vector tile slot is chosen here by AvoidCopyingData, while the file loader
                // chooses it by VectorTileServiceByRef.
                if (AvoidCopyingData)
                    _vectorTileByRefManifest = newManifest;
                else
                    _vectorTileByValueManifest = newManifest;
            }
            else if (ElevationService)
                _elevationManifest = newManifest;
            else if (ImageService)
                _imageManifest = newManifest;
            else if (DynamicMapService)
                _dynamicManifest = newManifest;
            return true;
        }

        /// <summary>
        /// Only config-only mode proceeds: the layer and table lists are rebuilt from the service
        /// item's children, then the item's manifest goes into the slot matching its type.
        /// </summary>
        public async Task UpdateConfigOnlyManifest(ServiceItemViewModel configService)
        {
            if (!ConfigOnly)
                return;

            // The lock is held only while the lists are rebuilt, and children that are not
            // ServiceLayerItemViewModel are skipped.
            lock (_locks)
            {
                LayerItems.Clear();
                TableItems.Clear();
                foreach (TreeViewItemViewModel treeLayer in configService.Children)
                {
                    ServiceLayerItemViewModel layerItem = treeLayer as ServiceLayerItemViewModel;
                    if (layerItem != null)
                        AddLayerItemToList(layerItem);
                }
            }

            if (configService.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
                _featureManifest = configService.ServiceManifest;
            else if (configService.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
                _tileManifest = configService.ServiceManifest;
            else if (configService.ItemType == ServiceItemType.ServiceItemTypeVectorTileServiceLayer)
            {
                if (VectorTileServiceByRef)
                    _vectorTileByRefManifest = configService.ServiceManifest;
                else
                    _vectorTileByValueManifest = configService.ServiceManifest;
            }
            else if (configService.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
            {
                // A web scene layer shares the feature manifest slot, after which the web map
                // layer item configurations are refreshed.
                _featureManifest = configService.ServiceManifest;
                UpdateWebMapLayerItemConfigs(true);
            }
            else if (configService.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
                _elevationManifest = configService.ServiceManifest;
            else if (configService.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
            {
                _dynamicManifest = configService.ServiceManifest;
                // Federated server information is updated only when the mosaic flag changes; a
                // mosaic allows "MapServer;ImageServer" and otherwise only "MapServer".
                if (_hasMosaic != configService.HasMosaic)
                {
                    _hasMosaic = configService.HasMosaic;
                    UpdateValidFederateServerInfo(HasMosaic ? "MapServer;ImageServer" : "MapServer");
                    await UpdateSelectedFederateServerInfo();
                    UpdateSharingPaneMessage();
                }
            }

            // Tile, elevation and map image items copy the service's tiling scheme source, then
            // run the scheme and spatial reference checks in this order.
            if (configService.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer || 
                configService.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer || 
                configService.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
            {
                IsTilingSchemeSameAsService = configService.IsTilingSchemeSameAsService;
                TilingSchemeSourceName = configService.TilingSchemeSourceName;
                InitSelectedTilingScheme();
                await CheckTheGlobalWebSceneDefault(true);
                CheckWebTileLayerMismatchSpatialRef();
                await ValidateVectorTileLayerTilingScheme();
            }

            NotifyConfigUIChange();
        }

        public bool RemoveLayersFromList(IReadOnlyList<Layer> removedLayers)
        {
            // Returns true when any item was removed. For a group layer, each flattened sublayer
            // is removed first and then the group's own item.
            bool changedFlag = false;
            lock (_locks)
            {
                foreach (Layer removedLayer in removedLayers)
                {
                    GroupLayer gl = removedLayer as GroupLayer;
                    if (gl != null)
                    {
                        foreach (Layer subLayer in gl.GetLayersAsFlattenedList())
                        {
                            // Only the first item matching each layer is removed, so a layer
                            // listed twice leaves one entry behind.
                            LayerItem foundLayer = LayerItems.FirstOrDefault(u => u.Layer == subLayer);
                            if (foundLayer != null)
                            {
                                LayerItems.Remove(foundLayer);
                                changedFlag = true;
                            }
                        }
                    }
                    LayerItem foundGrpLayer = LayerItems.FirstOrDefault(u => u.Layer == removedLayer);
                    if (foundGrpLayer != null)
                    {
                        LayerItems.Remove(foundGrpLayer);
                        changedFlag = true;
                    }
                }
            }
            return changedFlag;
        }

        public override bool HasHostedTileService() { return (HostedTileService); }

        public override bool HasFeatureService()
        {
            // Besides feature service, this also counts by-value scene and vector tile services
            // whose cache is built on the server.
            return ((FeatureService) || (SceneService && !SceneServiceByRef && SceneCacheOnServer) || (VectorTileService && !VectorTileServiceByRef && VectorTileCacheOnServer));
        }
        public override bool HasSceneService() { return (SceneService); }
        public override bool HasVectorTileService() { return (VectorTileService); }
        public override bool IsHostedMapImageService() { return _hostedMapImageLayer; }

        public override bool HasCachedMapImageService()
        {
            // A map image service counts as cached whenever its drawing option is anything other
            // than drawing dynamically.
            return (DynamicMapService && DrawServiceOption != DrawingOption.DrawDynamically);
        }

        public override bool HasCachedImageService ()
        {
            // Elevation counts as a cached image service unless the cache option is
            // LocalBuildCache.
            return (ElevationService && this.CacheOption != CacheOption.LocalBuildCache);
        }

        public override bool IsPublishedToServer()
        {
            // True for map image, image, by-reference scene and by-reference vector tile choices.
            return (DynamicMapService || ImageService || SceneServiceByRef || VectorTileServiceByRef);
        }

        public override void SyncProperties()
        {
            SyncWFSProperties();
        }

        public override void ResetEstimateCache()
        {
            // When overwriting a cached map image service, the build tiles model's success flag is
            // cleared; otherwise the estimate model's is cleared. Both are skipped if that model
            // is null.
            if (_isOverwriteCachedMapImageService)
            {
                if (_buildTilesViewModel != null && _buildTilesViewModel.CalculationSuccess)
                    _buildTilesViewModel.CalculationSuccess = false;
            }
            else if (_estimateCacheSizeViewModel != null && _estimateCacheSizeViewModel.CalculationSuccess)
                _estimateCacheSizeViewModel.CalculationSuccess = false;

            // Both estimate values are passed as -1 after the success flag is cleared.
            NotifyCachingEstimates(-1, -1);
        }

        public override void UpdateValidAOICacheWarning()
        {
            // The warning is visible only when tiles are created on demand, the extent is an area
            // of interest, and an area is selected.
            if (CreateTilesOnDemand && ExtentOption == ExtentOption.AreaOfInterest && AreaofInterestSelectedItem != null)
                ValidAOICacheWarning = Visibility.Visible;
            else
                ValidAOICacheWarning = Visibility.Collapsed;
        }

        #endregion
    }
    #endregion
}
