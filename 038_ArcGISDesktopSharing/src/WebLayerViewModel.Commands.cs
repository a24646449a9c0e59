/*
 * Supplies the command properties and asynchronous checks of the web layer sharing view model. It
 * asks the sharing service about dataset kinds, server cache directories, caching status and the
 * default server, and picks the manifest field that matches the current service type. When the
 * user goes back, it writes the edited settings to the parent web map's configured item. Most
 * service calls run inside QueuedTask.Run, and their exceptions are swallowed, so a flag falls
 * back to false or a list keeps its last state. Each ICommand is created on first read and cached
 * in its backing field. Several virtual hooks return fixed success values, so a derived class can
 * override single steps of initialization and sharing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using Newtonsoft.Json;
using ServiceContracts;
using Resources = ArcGIS.Desktop.Sharing.Properties.Resources;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Sets HasBDAWLayer and HasNoDocDbLayer by asking the sharing service about the active
        /// map. When only the configuration or the selection is shared, the request is narrowed to
        /// the listed layers and tables, passed as pipe-separated URI strings; otherwise both
        /// strings stay empty. For example, two layers with URIs A and B give "A|B". Each flag is
        /// queried in its own try block, so a failure of the first query does not skip the second,
        /// and a failing query leaves its flag false.
        /// </summary>
        public async Task CheckBDAWDataset()
        {
            string layerList = "";
            string tableList = "";
            if (ConfigOnly || SelectionOnly)
            {
                foreach (var item in LayerItems)
                {
                    // The separator is added only before the second and later entries, so the
                    // string never starts or ends with a pipe.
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
                    HasBDAWLayer = SharingModule.SharingService.HasBDAWDataset(Project.Current.GetID(), _activeMap.URI, layerList, tableList, true);
                }
                catch (Exception)
                {
                    HasBDAWLayer = false;
                }
                try
                {
                    HasNoDocDbLayer = SharingModule.SharingService.HasNoSqlDataset(Project.Current.GetID(), _activeMap.URI, layerList, tableList);
                }
                catch (Exception)
                {
                    HasNoDocDbLayer = false;
                }
            });
        }

        /// <summary>
        /// Refreshes ServerCacheDirectories from the cache directories that the sharing service
        /// reports for the selected server connection. It does nothing for an offline service
        /// definition, or when the target is not a portal at version 4.3 or later. The collection
        /// is merged rather than rebuilt, so entries that are still reported keep their instances.
        /// The list is marked loaded and validated only after a successful merge.
        /// </summary>
        public async Task CheckServerCacheDirectory()
        {
            if (OfflineServiceDefinition)
                return;

            if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("4.3"))
                 return;

            string[] cacheDirs = null;
            string[] cacheDirsDisplayNames = null;

            await QueuedTask.Run(() =>
            {
                try
                {
                    // The keys are returned directly and the display names come back through the
                    // out parameter, matched by index. An exception leaves both arrays null, which
                    // the locked block treats as failure.
                    cacheDirs = SharingModule.SharingService.GetServerCacheDirectory(Project.Current.GetID(), GetServerConnectionID().ToString(), DockPaneVM.IsEndeavour, out cacheDirsDisplayNames);
                }
                catch (Exception)
                {
                }
            });

            // The merge holds _locks, the same lock that CheckHostedTableOnlyMap takes while
            // reading _validLayerList.
            lock (_locks)
            {
                    // A failed call or arrays of different lengths clear the list and return
                    // early. In that case ServerCacheDirectoryLoaded is not set and no change
                    // notification is raised.
                    if (cacheDirs == null || cacheDirsDisplayNames == null || cacheDirs.Count() != cacheDirsDisplayNames.Count())
                    {
                        _serverCacheDirectories.Clear();
                        return;
                    }

                    // Walks backwards so that RemoveAt does not shift the indexes still to be
                    // visited. Any existing entry whose KeyValue is no longer reported is dropped.
                    for (int i = ServerCacheDirectories.Count - 1; i >= 0; i--)
                    {
                        if (cacheDirs.FirstOrDefault(x => x == ServerCacheDirectories[i].KeyValue) == null)
                        {
                            ServerCacheDirectories.RemoveAt(i);
                        }
                    }

                    // Recomputed over every reported name, including names already in the list, so
                    // it reflects only the current server answer.
                    LongestCacheDirectory = "";
                    for (int i = 0; i < cacheDirs.Count(); i++)
                    {
                        // Only keys that are not already present are added, so a directory never
                        // appears twice.
                        if (ServerCacheDirectories.FirstOrDefault(x => x.KeyValue == cacheDirs[i]) == null)
                        {
                            // The system managed store is shown under a resource name and placed
                            // first. When the list is empty, Insert at 0 and Add give the same
                            // position.
                            if (cacheDirsDisplayNames[i] == "System Managed data store")
                            {
                                if (_serverCacheDirectories.Count > 0)
                                { 
                                    _serverCacheDirectories.Insert(0, new SelectionItemViewMode(Resources.EndeavourSystemCacheStoreName, cacheDirs[i]));
                                }
                                else
                                    _serverCacheDirectories.Add(new SelectionItemViewMode(Resources.EndeavourSystemCacheStoreName, cacheDirs[i]));
                            }
                            else
                            {
                                _serverCacheDirectories.Add(new SelectionItemViewMode(cacheDirsDisplayNames[i], cacheDirs[i]));
                            }
                        }

                        // Each name is padded with nine spaces before comparing, so a 20-character
                        // name yields a 29-character value. Because the comparison is strict, the
                        // earlier of two equally long names is kept.
                        if ((cacheDirsDisplayNames[i] + "         ").Length > LongestCacheDirectory.Length)
                            LongestCacheDirectory = cacheDirsDisplayNames[i] + "         ";
                    }
            }

            // Bindings are then told that both the list and the current selection may have
            // changed.
            ServerCacheDirectoryLoaded = true;
            ValidateInitServerCacheDir();

            NotifyPropertyChanged(@"ServerCacheDirectories");
            NotifyPropertyChanged(@"SelectedCacheDirectory");
        }

        /// <summary>
        /// Sets DefaultDMap107Server to false first, so an offline definition, a non-portal target
        /// or a portal older than 6.4 all end with false. Otherwise the sharing service decides for
        /// the selected server connection, and any exception also yields false.
        /// </summary>
        public async Task CheckDefaultDMap107Server()
        {
            DefaultDMap107Server = false;
            if (OfflineServiceDefinition)
                return;

            if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("6.4"))
                return;

            DefaultDMap107Server = await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingModule.SharingService.IsDefaultDMap107Server(Project.Current.GetID(), GetServerConnectionID().ToString());
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        public void SetManifestPath(string newManifestPath)
        {
            _manifestPath = newManifestPath;
        }

        /// <summary>
        /// Parses a semicolon-separated list of name|flag pairs into _overwriteItem._existingSOEs.
        /// For example, "A|true;B|false" adds A as true and B as false. Nothing is parsed when the
        /// input is blank or no item is being overwritten. Entries with fewer than two fields are
        /// skipped, and fields after the second are ignored.
        /// </summary>
        protected void ExtractExistingSOEs(string existingSOEsList)
        {
            if (String.IsNullOrWhiteSpace(existingSOEsList))
                return;
            if (_overwriteItem == null)
                return;

            string[] existingSOEsArray = existingSOEsList.Split(';');
            foreach (string newSOEString in existingSOEsArray)
            {
                string[] newSOEstringArray = newSOEString.Split('|');
                if (newSOEstringArray.Count() < 2)
                    continue;
                // Only the exact lowercase text true maps to true; True or TRUE map to false.
                _overwriteItem._existingSOEs.Add(newSOEstringArray[0], newSOEstringArray[1] == "true"? true: false);
            }
        }

        /// <summary>
        /// Returns whether a scene service being shared counts as having a buddy feature service.
        /// Only a scene service that is not by reference can return true. It returns false when the
        /// feature manifest's staging setting CookTilesLocally reads true in any letter case. When
        /// there is no feature manifest, it returns false if the service subtype is the point cloud
        /// one.
        /// </summary>
        internal bool HasBuddyFeatureService()
        {
            if (!SceneService)
                return false;
            if (SceneServiceByRef)
                return false;
            if (_featureManifest != null)
            {
                object cookTilesLocally = FeatureManifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings);
                if (cookTilesLocally != null && (cookTilesLocally.ToString().ToLower() == "true"))
                    return false;
            }
            else
            {
                // Note: we currently use a point cloud service to circumvent preventing a feature service from being created
                if ("SceneServicePointCloud".Equals(GetServiceSubType()))
                    return false;
            }
            return true;

        }
        /// <summary>
        /// Fetches the cache level status of the dynamic map service on the selected server, always
        /// using the Map Service type, and stores it in CachingStatus. A failed request, empty text
        /// or unparsable JSON leaves CachingStatus unchanged. IsRetrievingCachingStatus is cleared
        /// after both steps, even when they failed.
        /// </summary>
        internal async Task RetrieveCachingStatus()
        {
            string connectionID = GetServerConnectionID().ToString();
           
            string serverType = "Map Service";
            string lodInfos = string.Empty;
            try
            {
                lodInfos = await SharingModule.RetrieveCachingStatusAsync(Project.Current.GetID(),
                connectionID, this.GetFullName(this.DynamicMapService), serverType);
            }
            catch (Exception)
            {
            }


            if (!string.IsNullOrWhiteSpace(lodInfos))
            {
                try
                {
                    // Sorted ascending by LevelID, so levels returned as 3, 0, 1 are stored as 0,
                    // 1, 3.
                    CachingStatus = JsonConvert.DeserializeObject<CachingStatus[]>(lodInfos).OrderBy(x => x.LevelID).ToArray();
                }
                catch
                {
                }
            }


            IsRetrievingCachingStatus = false;
        }

        /// <summary>
        /// Returns a reference to the manifest field itself, so callers can read it or assign a new
        /// manifest into it. The type flags are tested in a fixed order, and the first true one
        /// wins. Scene services that are not by reference and 3D tiles share the feature manifest,
        /// and any type that matches no flag also falls back to the feature manifest.
        /// </summary>
        public ref FacadeManifest GetCurrentManifest()
        {
            if (HostedTileService)
                return ref _tileManifest;
            else if (FeatureService)
                return ref _featureManifest;
            else if (VectorTileService)
            {
                if (VectorTileServiceByRef)
                    return ref _vectorTileByRefManifest;
                else
                    return ref _vectorTileByValueManifest;
            }
            else if (ElevationService)
                return ref _elevationManifest;
            else if (ImageService)
                return ref _imageManifest;
            else if (DynamicMapService)
                return ref _dynamicManifest;
            else if (SceneService)
            {
                // A by-reference scene service uses the dynamic map manifest, while a by-value one
                // uses the feature manifest.
                if (SceneServiceByRef)
                    return ref _dynamicManifest;
                else
                    return ref _featureManifest;
            }
            else if (SDSFeatureService)
                return ref _sdsFeatureManifest;
            else if (Tiles3DService)
                return ref _featureManifest;

            return ref _featureManifest;
        }

        #region IMultiSelectTreeViewModel members

        /// <summary>
        /// Builds the index polygon layer list on the first request and returns the stored list
        /// afterwards.
        /// </summary>
        public async Task<List<SelectionItemViewMode>> GetIndexPolygonLayerList()
        {
            if (_indexPolygonLayerList == null)
                await PopulateIndexPolygonLayerList();

            return _indexPolygonLayerList;
        }
        #endregion
        /// <summary>
        /// Sets HostedTableOnlyMap, which starts false. It stays false when only the selection or
        /// configuration is shared, when the map or either collection is null, or when every
        /// standalone table uses a feature service connection, which includes a map with no tables.
        /// Only when some table uses another connection does it refresh the valid layer list, and
        /// the flag becomes true when that list is empty.
        /// </summary>
        public async Task CheckHostedTableOnlyMap()
        {
            HostedTableOnlyMap = false;

            if (SelectionOnly || ConfigOnly)
                return;

           if (ActiveMap == null || ActiveMap.Layers == null || ActiveMap.StandaloneTables == null)
                return;

            bool hasOtherType = false;
            foreach (var item in ActiveMap.StandaloneTables.ToArray())
            {
                // A table whose connection is not a standard data connection also counts as
                // another type.
                var cc = ((IInternalMapMember)item).DataConnection as CIMStandardDataConnection;
                if (cc == null || cc.WorkspaceFactory != WorkspaceFactory.FeatureService)
                {
                    hasOtherType = true;
                    break;
                }
            }

            if (!hasOtherType)
                return;

            await UpdateValidLayerList();
            // The count is read under _locks after UpdateValidLayerList has completed.
            lock (_locks)
            {
                HostedTableOnlyMap = (_validLayerList.Count == 0);
            }
        }

        /// <summary>
        /// Applies a drawing option only to map image or image services, and only when a current
        /// manifest exists; otherwise it returns false without changing DrawServiceOption. Choosing
        /// the existing cache runs an orphaned cache check and returns whether one was found. Any
        /// other option returns true.
        /// </summary>
        public async Task<bool> SetDrawServiceOption(DrawingOption option)
        {
            if (!DynamicMapService && !ImageService)
                return false;
            else
            {
                // GetCurrentManifest returns a reference, so this tests the current value of the
                // referenced field.
                if (GetCurrentManifest() == null)
                    return false;
            }

            DrawServiceOption = option;
            if (option == DrawingOption.UseExistingCache)
            {
                await CheckOrphanedCache();
                return HasOrphanedCache;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when four things hold: the portal is 8.3 or later; the layer keeps
        /// data on the server (a feature service, a by-value scene with a server cache, or by-value
        /// vector tiles with a server cache); sharing is with everyone; and editing is on while
        /// public data collection is off.
        /// </summary>
        public bool HasInvalidPublicLayer()
        {
            if (DockPaneVM.PortalVersion < new Version("8.3"))
                return false;

            if (FeatureService || (SceneService && !SceneServiceByRef && SceneCacheOnServer) || (VectorTileService && !VectorTileServiceByRef && VectorTileCacheOnServer))
            {
                if (DockPaneVM.Everyone && FSEditCapability && !FSPublicDataCollection)
                {
                    return true;
                }
                else
                    NotifyPropertyChanged("EnableShowPublicDataCollection");
            }

            return false;
        }

        public override void UpdateCacheInfo()
        {
            UpdateCacheExtent();
            UpdateStaticEstimates();
        }

        /// <summary>
        /// A summary is required for online sharing, and for offline definitions of every version
        /// type except the Enterprise 11 and Online targets.
        /// </summary>
        public override bool OfflineRequireSummary()
        {
            if (OfflineServiceDefinition == false)
                return true;

            if ((OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11) ||
                (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionOnline))
                return false;

            return true;
        }

        /// <summary>
        /// Returns true only for an elevation service whose layer sits in an elevation surface and
        /// whose data path equals _rasterDataPath, ignoring case. The path is built on the
        /// QueuedTask thread from the layer's standard data connection. Layers without such a
        /// connection return false.
        /// </summary>
        public async Task<bool> IsSharedElevationLayer(Layer layer)
        {
            if (!(ElevationService))
                return false;

            if (!(layer.Parent is ElevationSurfaceLayer))
                return false;

            return await QueuedTask.Run(() =>
            {
                CIMStandardDataConnection cc = layer.GetDataConnection() as CIMStandardDataConnection;
                if (cc == null)
                    return false;
                string layerDataPath = string.Empty;
                // For a file geodatabase, the path is the dataset, a pipe, then the connection
                // string. For other workspaces, the text DATABASE= is removed and the dataset is
                // appended after a backslash. For example, DATABASE=C:\data with dataset dem gives
                // C:\data\dem.
                if (cc.WorkspaceFactory == WorkspaceFactory.FileGDB)
                {
                    layerDataPath = cc.Dataset;
                    layerDataPath += "|";
                    layerDataPath += cc.WorkspaceConnectionString;
                }
                else
                {
                    layerDataPath = cc.WorkspaceConnectionString.Replace("DATABASE=", "");
                    layerDataPath += "\\";
                    layerDataPath += cc.Dataset;
                }

                return layerDataPath.ToLower() == _rasterDataPath.ToLower();
            });
        }

        /// <summary>
        /// Always hides the instance type notice first. When the option is being enabled while the
        /// service is not on a dedicated instance, it switches to a dedicated instance and shows
        /// the notice. Passing false only hides it.
        /// </summary>
        public void UpdateUnsupportShareInstance(bool enabled)
        {
            ShowInstantTypeChangeInfo = Visibility.Collapsed;
            if (enabled && !DedicatedInstance)
            {
                ShowInstantTypeChangeInfo = Visibility.Visible;
                DedicatedInstance = true;
            }          
        }

        /// <summary>
        /// Makes sure the portal folder named in Folder exists before online sharing, creating it
        /// when no ID is found. Offline definitions and an empty folder name skip the check and
        /// return true. If the folder can't be found or created, or any step throws, the same
        /// failure state is set in both paths and false is returned.
        /// </summary>
        internal async Task<bool> CheckServiceFolder()
        {
            try
            {
                if (!OfflineServiceDefinition && Folder.Length > 0)
                {
                    // An empty ID is treated as no matching folder, so creation is tried next. The
                    // second length check then covers a failed creation.
                    string folderID = await SharingUtilities.GetOnlineFolderIDAsync(Folder, this.DockPaneVM, -1);
                    if (folderID.Length <= 0)
                    {
                        folderID = await SharingModule.CreateFolderAsync(Folder);
                    }
                    if (folderID.Length <= 0)
                    {
                        ErrorMessage = String.Format(Resources.FailedToCreateFolder, Folder);
                        ShowError = Visibility.Visible;
                        _isSharing = false;
                        IsBusy = false;
                        FailedToShare = true;
                        FailedToShareMessage = ErrorMessage;

                        return false;
                    }
                }
            }
            catch (Exception)
            {
                ErrorMessage = String.Format(Resources.FailedToCreateFolder, Folder);
                ShowError = Visibility.Visible;
                _isSharing = false;
                IsBusy = false;
                FailedToShare = true;
                FailedToShareMessage = ErrorMessage;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Default initialization hook that does nothing and reports success. Like the hooks that
        /// follow, a derived class can override it.
        /// </summary>
        protected virtual Task<bool> BaseInitAsync(string targetServer, string targetServerUrl, ItemInfoValue? overwriteServiceIvv = null) {
            return Task.FromResult(true);
        }

        protected virtual Task<bool> PostBaseInitAsync()
        {
            return Task.FromResult(true);
        }

        protected virtual bool UpdateExtensions()
        {
            return true;
        }

        /// <summary>
        /// Returns null unless a derived class overrides it, so by default callers get no list.
        /// </summary>
        protected virtual IList<ServiceItemViewModel> GetNewContentItems(ServiceFolderItemViewModel root, ServiceFolderItemViewModel parent, 
            string folder, string name, string sourceDataPath)
        {
            return null;
        }

        protected virtual async Task<bool> OnBeforeShare()
        {
            return await Task.FromResult(true);
        }

        #region commands
        /// <summary>
        /// Each run flips ShowConfig between shown and hidden.
        /// </summary>
        public ICommand ShowConfigCmd
        {
            get
            {
                if (_showConfigCmd == null)
                    _showConfigCmd = new RelayCommand(() =>
                    {
                        ShowConfig = !ShowConfig;
                    });

                return _showConfigCmd;
            }
        }

        /// <summary>
        /// Overrides the base command so that it runs this class's AnalyzeInternal.
        /// </summary>
        public override ICommand AnalyzeCmd
        {
            get
            {
                if (_analyzeCmd == null)
                    _analyzeCmd = new RelayCommand(() => AnalyzeInternal());

                return _analyzeCmd;
            }
        }
        public ICommand ShareCmd
        {
            get
            {
                if (_shareCmd == null)
                    _shareCmd = new RelayCommand(() => Share());

                return _shareCmd;
            }
        }

        public ICommand StageSDCmd
        {
            get
            {
                if (_stageSDCmd == null)
                    _stageSDCmd = new RelayCommand(() => StageSD());

                return _stageSDCmd;
            }
        }

        public ICommand GoBackCmd
        {
            get
            {
                if (_goBackCmd == null)
                    _goBackCmd = new RelayCommand(() =>
                      GoBack());

                return _goBackCmd;
            }
        }

        /// <summary>
        /// Copies the settings edited on this page into the configured service item of the web map
        /// view model, then returns to it. A name already used by another web layer is rejected
        /// with an error dialog before anything changes. Each item type first copies its own
        /// manifest, cache location or connection. Then the summary, tags, name and folders are
        /// copied where they differ, CDW layer info is saved, and the pane is refreshed and closed.
        /// </summary>
        internal void GoBack()
        {
            var pane = DockPaneVM.CurrentViewModel as WebMapViewModel;
            // The name-in-use check runs only when the name was changed.
            if (pane != null && _configServiceItemVM.Name != Name && pane.IsWebLayerNameInUse(_configServiceItemVM, Name))
            {
                Framework.Dialogs.MessageBox.Show(Resources.WebLayerNameInUseMessage, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
            {
                UpdateSceneServerExtensions();
                this._configServiceItemVM.ManualBuildSceneCache = ManualBuildSceneCache;

                if (SceneCacheOnClient)
                    SetUserCacheLocation(LocalCacheLocation);

                if (pane != null)
                    pane.UpdateContent(); // for thumbnail
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
            {
                if (CacheOption == CacheOption.LocalBuildCache)
                    SetUserCacheLocation(LocalCacheLocation);
                this._configServiceItemVM.ServiceManifest = _tileManifest;
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeVectorTileServiceLayer)
            {
                this._configServiceItemVM.ServiceManifest = VectorTileManifest;
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
            {
                if (CacheOption == CacheOption.LocalBuildCache)
                    SetUserCacheLocation(LocalCacheLocation);
                // Elevation data is marked by reference exactly when AvoidCopyingData is set.
                this._elevationManifest.SetByReferenceFlag(AvoidCopyingData? true : false);
                this._configServiceItemVM.ServiceManifest = _elevationManifest;
                // The connection comes from the chosen federated server when one is selected;
                // otherwise it comes from the default server connection ID.
                this._configServiceItemVM.ConnectionID = _selectedFederatedServer != null ? _selectedFederatedServer.Index : GetServerConnectionID();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer
                || _configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeMapService)
            {
                UpdateDynamicServerExtensions();
                this._configServiceItemVM.ServiceManifest = _dynamicManifest;
                this._configServiceItemVM.ConnectionID = _selectedFederatedServer != null ? _selectedFederatedServer.Index : GetServerConnectionID();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemType3DTilesService)
            {
                SetUserCacheLocation(LocalCacheLocation);
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer)
            {
                UpdateFeatureServiceOGCService();
                this._configServiceItemVM.ServiceManifest = _featureManifest;
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeVideoService)
            {
                _videoServiceManifest.SetProperty(@"VideoResolutions", ePropertySet.ePropertySetStagingSettings, GetVideoResultions());
                this._configServiceItemVM.ServiceManifest = _videoServiceManifest;
            }

            // This reads the item's manifest after the branches above, so item types without a
            // branch, or one that sets no manifest, use the manifest the item already had.
            var svc = _configServiceItemVM.ServiceManifest.GetSVCManifest();
            if (svc != null)
            { 
                if (svc.ItemInfo.Snippet != Summary)
                {
                    svc.ItemInfo.Snippet = Summary;
                    _configServiceItemVM.IsCustomizedSummary = true;
                }

                // Tags are compared in order, so the same tags in a different order still count as
                // a change.
                if (!svc.ItemInfo.Tags.ToArray().SequenceEqual(NewTags.ToArray()))
                {
                    svc.ItemInfo.Tags = NewTags.ToArray();
                    _configServiceItemVM.IsCustomizedTags = true;
                }
            }

            // Any single difference copies all the name and folder values together, including the
            // selected indexes, and marks the name as customized.
            if (_configServiceItemVM.Name != Name || _configServiceItemVM.PortalFolder != Folder ||
                _configServiceItemVM.ServerFolder != ServerFolder)
            {

                _configServiceItemVM.Name = Name;
                _configServiceItemVM.PortalFolder = Folder;
                _configServiceItemVM.PortalFolderSelectedIndex = PortalFolderSelectedIndex;
                _configServiceItemVM.ServerFolder = ServerFolder;
                _configServiceItemVM.ServerFolderSelectedIndex = ServerFolderSelectedIndex;
                _configServiceItemVM.IsCustomizedName = true;
            }

            SaveCDWLayerInfo();

            pane = DockPaneVM.CurrentViewModel as WebMapViewModel;
            if (pane != null)
            {
                pane.UpdateContent();
                pane.ShowConfig = false;
            }


            // Runs only when an analysis has already happened. The error and warning counts are
            // reset together with the result groups.
            if (_hasAnalyzed && DockPaneVM.AnalyzerResultsVM != null)
            {
                // clear up before the next Analyze
                DockPaneVM.AnalyzerResultsVM.GroupAnalyzeResults = new ObservableCollection<GroupAnalyzeResultItems>();
                DockPaneVM.AnalyzerResultsVM.ErrorNum = 0;
                DockPaneVM.AnalyzerResultsVM.WarningNum = 0;
                _hasAnalyzed = false;

                if (pane != null && pane.SharingMapPanelHeader.Count >= 3)
                {
                    // GoBack() will re-edit publishing settings. It will almost certainly change Tags and Summarty etc.
                    // Make sure we update service properties and it will be up to date for upcoming Share.
                    int indexMapPanel = _parent.SelectedIndex;
                    pane.Analyze();
                    pane.SelectedIndex = indexMapPanel;
                }
            }
        }
        /// <summary>
        /// Each of these service type commands wraps an async method in a lambda and is created
        /// once, like the others.
        /// </summary>
        public ICommand SetTileServiceCmd
        {
            get
            {
                if (_setTileServiceCmd == null)
                    _setTileServiceCmd = new RelayCommand(async () =>
                    {
                        await SetTileService();
                    });

                return _setTileServiceCmd;
            }
        }



        public ICommand SetVectorTileServiceCmd
        {
            get
            {
                if (_setVectorTileServiceCmd == null)
                    _setVectorTileServiceCmd = new RelayCommand(async () =>
                    {
                        await SetVectorTileService();
                    });

                return _setVectorTileServiceCmd;
            }
        }

        public ICommand SetDynamicServiceCmd
        {
            get
            {
                if (_setDynamicServiceCmd == null)
                    _setDynamicServiceCmd = new RelayCommand(async () =>
                    {
                        await SetDynamicService();
                    });

                return _setDynamicServiceCmd;
            }
        }

        public ICommand LoadWebLayerMetadataCmd
        {
            get
            {
                if (_loadWebLayerMetadataCmd == null)
                    _loadWebLayerMetadataCmd = new RelayCommand(() => LoadWebLayerMetadata());

                return _loadWebLayerMetadataCmd;
            }
        }

        public ICommand LoadMapOrLayerMetadataCmd
        {
            get
            {
                if (_loadMapOrLayerMetadataCmd == null)
                    _loadMapOrLayerMetadataCmd = new RelayCommand(() => LoadMapOrLayerMetadata());

                return _loadMapOrLayerMetadataCmd;
            }
        }

        /// <summary>
        /// Each properties command opens the web layer properties for one fixed item type, with an
        /// empty second argument.
        /// </summary>
        public ICommand ShowFeaturePropertiesCmd
        {
            get
            {
                if (_showFeaturePropertiesCmd == null)
                    _showFeaturePropertiesCmd = new RelayCommand(() =>
                    {
                        ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeFeature, "");
                    });

                return _showFeaturePropertiesCmd;
            }
        }

        public ICommand ShowTilePropertiesCmd
        {
            get
            {
                if (_showTilePropertiesCmd == null)
                    _showTilePropertiesCmd = new RelayCommand(() =>
                    {
                        ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeTile, "");
                    });

                return _showTilePropertiesCmd;
            }
        }

        public ICommand ShowVectorTilePropertiesCmd
        {
            get
            {
                if (_showVectorTilePropertiesCmd == null)
                    _showVectorTilePropertiesCmd = new RelayCommand(() =>
                    {
                        ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeVectorTileService, "");
                    });

                return _showVectorTilePropertiesCmd;
            }
        }

        public ICommand ShowMapImagePropertiesCmd
        {
            get
            {
                if (_showMapImagePropertiesCmd == null)
                    _showMapImagePropertiesCmd = new RelayCommand(() =>
                    {
                        ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeMapImage, "");
                    });

                return _showMapImagePropertiesCmd;
            }
        }

        public ICommand ShowScenePropertiesCmd
        {
            get
            {
                if (_showScenePropertiesCmd == null)
                    _showScenePropertiesCmd = new RelayCommand(() =>
                    {
                        ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeScene, "");
                    });

                return _showScenePropertiesCmd;
            }
        }

        /// <summary>
        /// The same lazy pattern in expression form: ?? creates and stores the command only while
        /// the backing field is null.
        /// </summary>
        public ICommand ShowImageServicePropertiesCmd => _showImageServicePropertiesCmd ??
                                                         (_showImageServicePropertiesCmd = new RelayCommand(() =>
                                                         {
                                                             ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeImageService, "");
                                                         }));
        public ICommand ShowNAPropertiesCmd => _showNAPropertiesCmd ??
                                                         (_showNAPropertiesCmd = new RelayCommand(() =>
                                                         {
                                                             ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeNAService, "");
                                                         }));


        public ICommand GoBackWLCmd
        {
            get
            {
                if (_goBackWLCmd == null)
                    _goBackWLCmd = new RelayCommand(() =>
                        GoBackToWebLayer());

                return _goBackWLCmd;
            }
        }

        public ICommand BrowseTempFolderCmd
        {
            get
            {
                if (_browseTempFolderCmd == null)
                    _browseTempFolderCmd = new RelayCommand(() => SelectTempFolder());

                return _browseTempFolderCmd;
            }
        }

        public ICommand BrowseIndexPolygonCmd
        {
            get
            {
                if (_browseIndexPolygonCmd == null)
                    _browseIndexPolygonCmd = new RelayCommand(() => SelectIndexPolygon());

                return _browseIndexPolygonCmd;
            }
        }

        public ICommand BuildTilesCmd
        {
            get
            {
                if (_buildTilesCmd == null)
                    _buildTilesCmd = new RelayCommand(() => OpenBuildTiles());

                return _buildTilesCmd;
            }
        }

        public ICommand EstimateCacheSizeCmd
        {
            get
            {
                if (_estimateCacheSizeCmd == null)
                    _estimateCacheSizeCmd = new RelayCommand(() => OpenEstimateCacheSize());

                return _estimateCacheSizeCmd;
            }
        }

        public ICommand BrowseAOIFeatureClassCmd
        {
            get
            {
                if (_browseAOIFeatureClassCmd == null)
                    _browseAOIFeatureClassCmd = new RelayCommand(() => SelectFeatureClass());

                return _browseAOIFeatureClassCmd;
            }
        }


        #endregion //commands
    }
}
