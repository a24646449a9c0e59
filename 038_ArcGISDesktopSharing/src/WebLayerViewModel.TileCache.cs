/*
 * Manages the tile-cache part of sharing a web layer. It picks a local cache folder and an index
 * polygon through browse dialogs, stores the selected levels of detail in the current manifest's
 * staging settings as a comma-separated "SelectedLODLevels" string, runs the build-tiles and
 * estimate-size dialogs, checks and records the cache folder under "TileCachePath", and chooses
 * the starting tiling scheme. The manifest returned by GetCurrentManifest is the shared store
 * these steps read and write. The build-tiles view model is created on first use and then reused,
 * so its tile list and selections carry over between openings. An accepted build-tiles dialog
 * feeds WriteCacheProcessingInfoToManifest, which merges the dialog's selections with levels
 * already recorded.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Represents a view-model(VM) in MVVM pattern.
    /// </summary>
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        #region Commands

        /// <summary>
        /// Opens a single-select folder browser and assigns the chosen path to LocalCacheLocation.
        /// If the dialog is cancelled, or the first selected item has no path, selectedPath stays
        /// empty and LocalCacheLocation keeps its old value.
        /// </summary>
        private void SelectTempFolder()
        {
            var location = new BrowseEnvironment("esri_browseDialogFilters_folders");
            location.Title = Properties.Resources.SelectTempCacheFolder;
            location.IsSaveMode = false;
            location.SaveLocation = true;
            location.IsMultipleSelect = false;
            location.InitialLocation = "esri_browsePlaces_Computer";
            string selectedPath = "";
            // ShowDialog returns a nullable bool, so comparing it with true treats both false and
            // null as a cancel.
            if (BrowseDialog.ShowDialog(location) == true)
            {
                Item currentItem = location.SelectedItems.FirstOrDefault();
                if (currentItem is not null)
                    selectedPath = currentItem.Path;
            }

            if (!string.IsNullOrWhiteSpace(selectedPath))
                LocalCacheLocation = selectedPath;
        }

        /// <summary>
        /// Browses for one polygon feature class and makes it the current index polygon, adding it
        /// to the choices offered in IndexPolygonLayerList.
        /// </summary>
        private void SelectIndexPolygon()
        {
            var location = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_polygon");
            location.Title = Properties.Resources.SelectIndexPolygons;
            location.IsSaveMode = false;
            location.SaveLocation = true;
            location.IsMultipleSelect = false;
            location.InitialLocation = "esri_browsePlaces_Computer";
            string selectedPath = "";
            if (BrowseDialog.ShowDialog(location) == true)
            {
                Item currentItem = location.SelectedItems.FirstOrDefault();
                if (currentItem is not null)
                    selectedPath = currentItem.Path;
            }

            if (!string.IsNullOrWhiteSpace(selectedPath))
            {
                // The entry added by an earlier browse is removed first, so only the most recent
                // browsed feature class stays in the list. IndexPolygonLocation is cleared first
                // so the selection never points at the removed entry.
                IndexPolygonLayerList.Remove(_indexPolygonBrowseLocation);
                IndexPolygonLocation = null;

                // Both constructor arguments receive the full selected path.
                _indexPolygonBrowseLocation = new SelectionItemViewMode(selectedPath, selectedPath);
                IndexPolygonLayerList.Add(_indexPolygonBrowseLocation);
                IndexPolygonLocation = _indexPolygonBrowseLocation;

                NotifyPropertyChanged(() => IndexPolygonLayerList);
            }
        }

        private void SelectFeatureClass()
        {
        }

        /// <summary>
        /// Selects or clears every level. With _select true, the stored string lists
        /// FloorCacheLevel through CeilingCacheLevel inclusive; for example, floor 3 and ceiling 6
        /// give "3,4,5,6". If floor is above ceiling, the loop does not run and an empty string is
        /// stored, just as in the clear case. The tile rows of the build-tiles dialog are updated
        /// too, if that dialog has been created, so its check boxes match the manifest.
        /// </summary>
        private void SelectLods(bool _select)
        {
            var manifest = GetCurrentManifest();
            if (_select)
            {
                string LODs = "";
                for (int i = FloorCacheLevel; i <= CeilingCacheLevel; i++)
                {
                    // The first number is written bare and each later one with a leading comma, so
                    // the string never starts or ends with a comma.
                    LODs = LODs += (LODs.Count() == 0) ? Convert.ToString(i) : "," + Convert.ToString(i);
                }
                manifest.SetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, LODs, string.Empty);
            }
            else
            {
                manifest.SetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, "", string.Empty);
            }

            if (_buildTilesViewModel != null)
            {
                foreach (var scale in _buildTilesViewModel.TilesList)
                {
                    scale.SetIsSelected(_select);
                }
            }
        }

        /// <summary>
        /// Write manifest tile scale info
        /// </summary>
        internal bool WriteCacheProcessingInfoToManifest(ObservableCollection<TilesViewModel> _tilesList)
        {
            // Returns false and leaves the manifest untouched for a null or empty list. The later
            // First and Last calls need at least one row.
            if (_tilesList == null || _tilesList.Count() == 0)
                return false;

            var manifest = GetCurrentManifest();

            // The previously stored string is read so that levels outside the dialog's range
            // survive the rewrite.
            var selectedLODsObj = manifest.GetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, "");
            string selectedLODsStr = selectedLODsObj != null ? selectedLODsObj.ToString() : "";
            string LODs = "";
            // Gathers the LODLevel of every checked row, in list order, into a comma-separated
            // string.
            foreach (var scale in _tilesList)
            {
                if (scale.IsSelected)
                {
                    LODs = LODs += (LODs.Count() == 0) ? Convert.ToString(scale.LODLevel) : "," + Convert.ToString(scale.LODLevel);
                }
            }

            //keep existing valid scales
            string[] existingLODs = selectedLODsStr.Split(',');
            string[] selectedLODs = LODs.Split(',');
            // The first and last rows are taken as the lower and upper bounds of the range the
            // dialog shows, so the list is expected in ascending LODLevel order.
            int tileScalesMinScale = _tilesList.First().LODLevel;
            int tileScalesMaxScale = _tilesList.Last().LODLevel;
            // Stored levels inside the dialog's range are dropped, because the dialog's current
            // checks decide that range; stored levels outside it are appended after the new ones.
            // Example: stored "0,1,2,15", rows 5 to 12 with 6 and 7 checked, result
            // "6,7,0,1,2,15".
            foreach (var str in existingLODs)
            {
                if (!string.IsNullOrWhiteSpace(str))
                {
                    // Each token is parsed as a number for the range test, while the duplicate
                    // check below compares the raw text.
                    int existLodnum = Convert.ToInt16(str);
                    if (existLodnum < tileScalesMinScale || existLodnum > tileScalesMaxScale)
                    {
                        if (!selectedLODs.Contains(str))
                        {
                            LODs = LODs += (LODs.Count() == 0) ? str : "," + str;
                        }
                    }
                }
            }

            manifest.SetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, LODs, string.Empty);
            return true;
        }

        /// <summary>
        /// The caching status obtained from the service. A null or empty array tells OpenBuildTiles
        /// that retrieval failed.
        /// </summary>
        internal CachingStatus[] CachingStatus
        {
            get { return _cachingStatus; }
            set
            {
                SetProperty(ref _cachingStatus, value, () => CachingStatus);
            }
        }

        /// <summary>
        /// Set once the caching status has been obtained. Together with IsRetrievingCachingStatus,
        /// it makes OpenBuildTiles start a retrieval only when none has completed and none is
        /// running.
        /// </summary>
        public bool HasRetrievedCachingStatus
        {
            get { return _hasRetrievedCachingStatus; }
            set
            {
                SetProperty(ref _hasRetrievedCachingStatus, value, () => HasRetrievedCachingStatus);
            }
        }

        public bool IsRetrievingCachingStatus
        {
            get { return _isRetrievingCachingStatus; }
            set
            {
                SetProperty(ref _isRetrievingCachingStatus, value, () => IsRetrievingCachingStatus);
            }
        }

        /// <summary>
        /// Prepares the reused build-tiles view model and shows it as a modal dialog. In test mode
        /// the dialog is not shown and nothing is written back.
        /// </summary>
        internal void OpenBuildTiles()
        {
            if (_buildTilesViewModel == null)
                _buildTilesViewModel = new BuildTilesViewModel(this);

            if (CachingStatus == null || CachingStatus.Length == 0)
                _buildTilesViewModel.FailedToRetrieveCachingStatus = true;
            else
                _buildTilesViewModel.FailedToRetrieveCachingStatus = false;

            // Clearing DialogResult makes sure the result of an earlier opening is not read as the
            // outcome of this one.
            _buildTilesViewModel.DialogResult = null;

            // Only update levels if the user has changed the min/max scale in the Cache settings window
            // Otherwise, this will be triggered when the user selects reset in the Manage levels window
            if (_buildTilesViewModel.TilesListMinScale != MinScaleLevel || _buildTilesViewModel.TilesListMaxScale != MaxScaleLevel)
                _buildTilesViewModel.InitializeTileList(KeepExistingMapCache);
            else
                _buildTilesViewModel.SyncIsSelected();

            // Called with false on every opening, whereas the estimate dialog passes true.
            _buildTilesViewModel.SetSelectAllScaleLevels(false);

            if (!HasRetrievedCachingStatus && !IsRetrievingCachingStatus)
                _buildTilesViewModel.RetrieveCachingStatus(KeepExistingMapCache);

            // Totals are recalculated and the estimate reset after the tile list is rebuilt or
            // synced, so they reflect the rows about to be shown.
            _buildTilesViewModel.CalculateTotals();

            _buildTilesViewModel.ResetEstimateCache();

            if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                DialogManager.ShowDialog(_buildTilesViewModel);
                // Only an accepted dialog writes its selections to the manifest and refreshes the
                // AOI cache warning. The sync and the NotifyCachingEstimates call below run
                // whether or not the dialog was accepted.
                if (_buildTilesViewModel.DialogResult.HasValue && _buildTilesViewModel.DialogResult.Value == true)
                {
                    WriteCacheProcessingInfoToManifest(_buildTilesViewModel.TilesList);
                    UpdateValidAOICacheWarning();
                }
                _buildTilesViewModel.SyncIsSelected();
                NotifyCachingEstimates(-1, -1);
            }
        }

        /// <summary>
        /// Shows the estimate-size dialog, reusing its view model. The tile list is rebuilt and
        /// every level selected on each opening, so the estimate does not depend on the build-tiles
        /// selections. InitializeTileList gets false here, where the build-tiles dialog passes
        /// KeepExistingMapCache.
        /// </summary>
        internal void OpenEstimateCacheSize()
        {
            if (_estimateCacheSizeViewModel == null)
                _estimateCacheSizeViewModel = new EstimateCacheSizeViewModel(this);

            _estimateCacheSizeViewModel.DialogResult = null;
            _estimateCacheSizeViewModel.InitializeTileList(false);
            _estimateCacheSizeViewModel.SetSelectAllScaleLevels(true); //select all tile scales
            _estimateCacheSizeViewModel.CalculateTotals();
            _estimateCacheSizeViewModel.ResetEstimateCache();

            if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                DialogManager.ShowDialog(_estimateCacheSizeViewModel);
                if (_estimateCacheSizeViewModel.DialogResult.HasValue && _estimateCacheSizeViewModel.DialogResult.Value == true)
                {
                    // EstimatedStorageText changes only when the dialog is accepted and its
                    // calculation succeeded; otherwise the previous text stays.
                    if (_estimateCacheSizeViewModel.CalculationSuccess == true)
                        EstimatedStorageText = _estimateCacheSizeViewModel.TotalEstimateSizeText;
                }
            }
        }

        /// <summary>
        /// Checks LocalCacheLocation and writes the resulting folder to the manifest's
        /// "TileCachePath". It returns false without writing when the service setup needs no local
        /// cache, when no location or staging folder is available, or when there is no manifest.
        /// The path argument is not read; LocalCacheLocation is the input.
        /// </summary>
        private bool SetUserCacheLocation(string path, bool persist = false)
        {
            // These checks apply to every service type except 3D tiles. A hosted tile or vector
            // tile service with its manifest, or an elevation service, returns early unless the
            // cache is built locally; a scene service cached on the server always returns early.
            if (!Tiles3DService)
            {
                if (CacheOption != CacheOption.LocalBuildCache && ((HostedTileService && TileManifest != null) || (VectorTileService && VectorTileManifest != null) || ElevationService))
                    return false;
                if (SceneService && SceneCacheOnServer)
                    return false;
            }

            if (string.IsNullOrEmpty(LocalCacheLocation))
                return false;

            string validFolderPath = "";
            try
            {
                validFolderPath = Path.GetFullPath(LocalCacheLocation);
                // For a missing folder, the test creates it and then deletes it again, so the
                // check leaves nothing on disk. If the folder cannot be confirmed after creation,
                // the path is treated as invalid.
                if (!Directory.Exists(validFolderPath))
                {
                    Directory.CreateDirectory(validFolderPath);
                    if (Directory.Exists(validFolderPath))
                        Directory.Delete(validFolderPath);
                    else
                        validFolderPath = "";
                }
                else
                {
                    // For an existing folder, a randomly named file opened with DeleteOnClose
                    // proves write access; the file is removed when it is disposed.
                    using (File.Create(Path.Combine(validFolderPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    { }
                }
            }
            catch
            {
                // Any exception, whether an unparsable path or an access or IO failure, clears the
                // path so the default user cache location is used instead.
                validFolderPath = "";
            }
            //if not valid or not have permission
            if (string.IsNullOrWhiteSpace(validFolderPath))
                validFolderPath = SharingUtilities.GetUserCacheLocation();

            if (string.IsNullOrEmpty(validFolderPath))
                return false;

            string stagingPath = null;
            LocationOptionsManager.GetStagingLocation(ref stagingPath, false, true);


            if (string.IsNullOrEmpty(stagingPath))
                return false;
            // A cache folder equal to the staging folder, compared case-insensitively through
            // ToLower, is stored as an empty string.
            if (validFolderPath.ToLower() == stagingPath.ToLower())
                validFolderPath = "";

            FacadeManifest manifest = GetCurrentManifest();
            if (manifest == null)
                return false;
            manifest.SetProperty("TileCachePath", ePropertySet.ePropertySetStagingSettings, validFolderPath, string.Empty);


            // With persist set, the folder is also saved as "LocalCacheLocation" under the current
            // user's Sharing registry key for this product, which is created if missing. Failures
            // in writing the value are swallowed, the key is always closed, and the method still
            // returns true.
            if (persist)
            {
                RegistryKey sharingKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Sharing", true);

                if (sharingKey == null)
                {
                    sharingKey = Registry.CurrentUser.CreateSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Sharing", true);
                }

                if (sharingKey != null)
                {
                    try
                    {
                        sharingKey.SetValue("LocalCacheLocation", validFolderPath);
                    }

                    catch
                    {
                        //ignore
                    }
                    finally
                    {
                        sharingKey.Close();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills _localCacheFolder from the manifest's "TileCachePath". If the value is blank, the
        /// default user cache location is used and written back, so later reads find it. If no
        /// manifest is available, including when GetCurrentManifest throws, the default is used
        /// without writing anything.
        /// </summary>
        private void GetTileCachePath(FacadeManifest manifest = null)
        {
            if (manifest == null)
            {
                try
                {

                    manifest = GetCurrentManifest();
                }
                catch
                {
                    //ignore
                }
            }

            if (manifest != null)
            {
                var tileCachePath = manifest.GetProperty("TileCachePath", ePropertySet.ePropertySetStagingSettings, "");
                if (tileCachePath != null && !string.IsNullOrWhiteSpace(tileCachePath.ToString()))
                {
                    _localCacheFolder = tileCachePath.ToString();
                }
                else
                {
                    //return default cache location
                    _localCacheFolder = SharingUtilities.GetUserCacheLocation();
                    manifest.SetProperty("TileCachePath", ePropertySet.ePropertySetStagingSettings, _localCacheFolder, string.Empty);
                }
            }
            else
            {
                //return default cache location
                _localCacheFolder = SharingUtilities.GetUserCacheLocation();
            }
        }

        /// <summary>
        /// Sets the warning shown for LocalCacheLocation. An unparsable path or a missing folder
        /// shows the invalid-path message, an existing folder where a temporary file cannot be
        /// created shows the no-write-permission message, and a writable folder hides the warning.
        /// Unlike SetUserCacheLocation, it never creates a missing folder. A null location makes
        /// GetFullPath throw, so it is reported as invalid.
        /// </summary>
        private void ValidateTempPath()
        {
            string validFolderPath = "";
            try
            {
                validFolderPath = Path.GetFullPath(LocalCacheLocation);
            }
            catch
            {
                ValidTempPath = Visibility.Visible;
                InValidTempPathMessage = Properties.Resources.InvalidTempPath;
                return;
            }
            try
            {
                if (!Directory.Exists(validFolderPath))
                {
                    InValidTempPathMessage = Properties.Resources.InvalidTempPath;
                    ValidTempPath = Visibility.Visible;
                }
                else if (Directory.Exists(validFolderPath))
                {
                    // The same probe as in SetUserCacheLocation; the file is deleted when
                    // disposed.
                    using (File.Create(Path.Combine(validFolderPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    { }
                    ValidTempPath = Visibility.Collapsed;
                }
            }
            catch
            {
                InValidTempPathMessage = Properties.Resources.NoWritePermissionPath;
                ValidTempPath = Visibility.Visible;
            }
        }

        /// <summary>
        /// Keeps the config item's ManifestPath in step with _manifestPath when only the
        /// configuration is being edited.
        /// </summary>
        private void UpdateManifestPath(string newManifestPath)
        {
            _manifestPath = newManifestPath;
            if (ConfigOnly && _configServiceItemVM != null)
                _configServiceItemVM.ManifestPath = _manifestPath;
        }
        /// <summary>
        /// Returns the label of the first flag that is set, in the fixed order below. For example,
        /// if both Is3DPoint and IsPointCloud are set, the result is "3DPoint". If none is set, it
        /// returns "UnknownSubType".
        /// </summary>
        private string ServiceSubType()
        {
            if (Is3DMultiPatch)
                return "3DMultiPatch";
            if (Is3DPoint)
                return "3DPoint";
            if (Is3DLine)
                return "3DLine";
            if (Is3DPolygon)
                return "3DPolygon";
            if (IsPointCloud)
                return "SceneServicePointCloud";
            if (Is3DBuilding)
                return "Building";
            if (IsIntegratedMesh)
                return "IntegratedMesh";
            if (Is3DVoxel)
                return "3DVoxel";
            if (IsGaussianSplat)
                return "GaussianSplat";

            return "UnknownSubType";
        }

        /// <summary>
        /// Chooses the starting tiling scheme in one of three ways. For a config-only scene or link
        /// chart it uses the text of TilingSchemeSourceName, with no manifest it uses the map's
        /// WKID, and otherwise it uses the manifest's staging properties. The first two ways return
        /// early, so only the manifest way raises the change notifications at the end.
        /// </summary>
        private void InitSelectedTilingScheme()
        {
            if (ConfigOnly && _activeMap != null)
            {
                if (_activeMap.IsScene || _activeMap.IsLinkChart)
                {
                    string installPath = SharingUtilities.GetInstallDir();
                    installPath = Path.Combine(installPath, @"Resources\TilingSchemes");
                    // A local scene view counts as plane mode; it decides whether the auto-suggest
                    // entry is offered.
                    bool isPlanemode = DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal;
                    
                    var onlineScheme = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeOnline).FirstOrDefault();
                    var wgs84Scheme = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84).FirstOrDefault();
                    var autoScheme = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();
                    var cgcs200Scheme = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000).FirstOrDefault();

                    // For CGCS2000 sources, the list is cut down to the CGCS2000 entry: the
                    // online, WGS84 and auto-suggest entries are removed, and CGCS2000 is inserted
                    // at the front if missing.
                    if (TilingSchemeSourceName.Contains("Suggested-4490") || TilingSchemeSourceName.Contains("Customized-CGCS2000"))
                    {
                        if (onlineScheme != null)
                            TilingSchemaList.Remove(onlineScheme);
                        if (wgs84Scheme != null)
                            TilingSchemaList.Remove(wgs84Scheme);
                        if (autoScheme != null)
                            TilingSchemaList.Remove(autoScheme);
                        if (cgcs200Scheme == null)
                            TilingSchemaList.Insert(0, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeCGCS2000, Properties.Resources.CGCS2000TilingScheme, Path.Combine(installPath, "CGCS2000_Geographic_Coordinate_System.xml"), Properties.Resources.CGCS2000TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeCGCS2000AutoID));

                        // If this lookup finds nothing, the fallback below takes the first entry
                        // of the list.
                        _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();
                    }
                    else
                    {
                        // For every other source, the CGCS2000 entry is removed and the online and
                        // WGS84 entries are restored at positions 0 and 1 when missing.
                        // Auto-suggest is removed in a local scene and appended in a global one.
                        if (cgcs200Scheme != null)
                            TilingSchemaList.Remove(cgcs200Scheme);

                        if (onlineScheme == null)
                            TilingSchemaList.Insert(0, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeOnline, Properties.Resources.ArcGISOnlineTilingScheme, Path.Combine(installPath, "ArcGIS_Online_Bing_Maps_Google_Maps.xml"), Properties.Resources.AGOTilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeOnlineAutoID));
                        if (wgs84Scheme == null)
                            TilingSchemaList.Insert(1, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeWGS84, Properties.Resources.WGS84TilingScheme, Path.Combine(installPath, "WGS84_Geographic_Coordinate_System_V2.xml"), Properties.Resources.WGS84TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeWGS84AutoID));

                        if (isPlanemode && autoScheme != null)
                            TilingSchemaList.Remove(autoScheme);
                        if (!isPlanemode && autoScheme == null)
                            TilingSchemaList.Add(new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeAutoSuggest, Properties.Resources.AutoSuggestTilingScheme, "", Properties.Resources.AutoSuggestTilingSchemeForSceneTooltip, TilingSchemaViewModel.TilingSchemeAutoSuggestAutoID));

                        // The specific "Suggested-3857", "Suggested-102100" and "Suggested-4326"
                        // checks come before the general "Suggested-" check, which would also
                        // match them. For example, "Suggested-4326" selects WGS84, while
                        // "Suggested-2193" falls through to auto-suggest.
                        if (TilingSchemeSourceName.Contains("Suggested-3857") || TilingSchemeSourceName.Contains("Suggested-102100"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeOnline).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Suggested-4326"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Suggested-"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Customized-AGOL"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeOnline).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Customized-WGS84"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Customized-ExistService"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeSelectService).FirstOrDefault();
                        }
                        else if (TilingSchemeSourceName.Contains("Customized-SelectedFile"))
                        {
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeSelectFile).FirstOrDefault();
                        }
                        else
                        {
                            // A source name matching none of the patterns selects the first entry.
                            _selectedTilingSchema = TilingSchemaList[0];
                        }
                    }
                    if (_selectedTilingSchema == null)
                        _selectedTilingSchema = TilingSchemaList[0];

                    // The starting choice is also kept in _previousSelectedTilingScheme.
                    _previousSelectedTilingScheme = _selectedTilingSchema;
                    return;
                }
            }

            FacadeManifest manifest = GetCurrentManifest();
            if (manifest == null)
            {
                // Without a manifest, WKID 3857 or 102100 selects the online scheme and 4326
                // selects WGS84. Any other WKID, or no active map or spatial reference, selects
                // auto-suggest, or null if that entry is absent.
                if (_activeMap?.SpatialReference?.Wkid == 3857 || _activeMap?.SpatialReference?.Wkid == 102100)
                    _selectedTilingSchema = TilingSchemaList.Where(t => t.KeyName == TilingSchemaViewModel.TilingSchemeOnline).First();
                else if (_activeMap?.SpatialReference?.Wkid == 4326)
                    _selectedTilingSchema = TilingSchemaList.Where(t => t.KeyName == TilingSchemaViewModel.TilingSchemeWGS84).First();
                else
                    _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();

                _previousSelectedTilingScheme = _selectedTilingSchema;
                return;
            }

            var autoTilingScheme = manifest.GetProperty("AutoSuggestedTilingSchemeFile", ePropertySet.ePropertySetStagingSettings, "");
            // Only the exact text "true" counts as an auto-suggested scheme file.
            if (autoTilingScheme != null && autoTilingScheme.ToString() == "true")
            {
                _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();
                _previousSelectedTilingScheme = _selectedTilingSchema;
            }
            else
            {
                var tilingScheme = manifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "");
                if (tilingScheme != null)
                {
                    string tilingSchemeFile = tilingScheme.ToString();
                    // The stored file path is matched against each entry's FilePath, ignoring
                    // case. An unmatched file whose name contains "_suggested_tilingscheme" maps
                    // to auto-suggest, and any other unmatched file maps to the select-file entry.
                    // If the property is null, the current selection is left as it is.
                    TilingSchemaViewModel schemaViewMode = TilingSchemaList.Where(x => x.FilePath.ToLower() == tilingSchemeFile.ToLower()).FirstOrDefault();
                    if (schemaViewMode != null)
                    {
                        _selectedTilingSchema = schemaViewMode;
                    }
                    else
                    {
                        if (tilingSchemeFile.Contains("_suggested_tilingscheme"))
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest).FirstOrDefault();
                        else
                            _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeSelectFile).FirstOrDefault();
                    }

                }

                _previousSelectedTilingScheme = _selectedTilingSchema;
            }

            // The backing field was assigned directly, so both the scheme and its name are
            // announced here for the bindings to refresh.
            NotifyPropertyChanged(() => SelectedTilingSchema);
            NotifyPropertyChanged(() => SelectedTilingSchemaName);
        }

        #endregion Commands
    }
}
