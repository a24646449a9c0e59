/*
 * Drives a dialog that lists tile scale levels and estimates the size of a tile cache.
 * InitializeTileList builds one row per level from the service manifest, then overlays existing
 * cache status onto those rows by position. StartCalculateCacheSize sends the chosen levels to
 * WebLayerViewModel.CalculateCacheSize and awaits it. While that runs, a half-second timer calls
 * CheckCacheEstimateStatus, which reads per-level results and a status code from shared memory and
 * updates the rows. The totals are only published once the awaited call has stored its summary in
 * _tempTotalEstimateSizeText, RunningCalculation is false again, and the polled status reports
 * success.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.GeoProcessing;
using System.Timers;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using System.Text.Json;
using ArcGIS.Desktop.Sharing.Views;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Sharing
{
    class BuildTilesViewModel : ViewModelBase
    {
        private WebLayerViewModel _webLayerViewModel;
        private ObservableCollection<TilesViewModel> _tilesList;
        private bool? _dialogResult;
        /// <summary>
        /// Nullable so the select-all checkbox can hold an indeterminate state; null is stored
        /// without changing any row.
        /// </summary>
        private bool? _selectAllScaleLevels = false;

        private ArcGIS.Desktop.Framework.RelayCommand _onOKCmd;
        private ArcGIS.Desktop.Framework.RelayCommand _onCancelCmd;
        private ArcGIS.Desktop.Framework.RelayCommand _startCalculateCmd;
        private ArcGIS.Desktop.Framework.RelayCommand _stopCalculateCmd;
        private long _totalTilesCreated;
        private long _totalTiles;
        private double _totalPercentageComplete;
        private double _totalStorageMB;
        private string _selectedQuality;
        private string _totalEstimateSizeText;
        /// <summary>
        /// Holds the formatted total from the awaited estimate until a poll sees a succeeded status
        /// and copies it into TotalEstimateSizeText.
        /// </summary>
        private string _tempTotalEstimateSizeText;
        private string _totalEstimateTilesText;
        private string _estimateCacheStatusMessage;

        private System.Timers.Timer _timer;
        private bool _runningCalculation;

        /// <summary>
        /// Lock object registered with BindingOperations.EnableCollectionSynchronization for each
        /// new tile collection, so WPF bindings can work with a collection that is changed from the
        /// timer thread.
        /// </summary>
        private readonly object _locks = new object();

        /// <summary>
        /// Builds the rows at once, honouring the web layer's keep-existing-cache setting. The
        /// timer is created disabled and only starts when an estimate starts.
        /// </summary>
        public BuildTilesViewModel(WebLayerViewModel webLayerViewModel)
        {
            _webLayerViewModel = webLayerViewModel;
            InitializeTileList(_webLayerViewModel.KeepExistingMapCache);

            CalculationSuccess = false;

            // Each instance owns its timer, so stopping it from one dialog does not affect
            // another dialog's polling.
            _timer = new System.Timers.Timer(500); // check estimate cache every half second
            // With AutoReset true the handler fires every 500 ms until one of the paths that call
            // Stop runs.
            _timer.Elapsed += CheckCacheEstimateStatus;
            _timer.AutoReset = true;
            _timer.Enabled = false;
        }

        /// <summary>
        /// Sends a cancel if an estimate is still running and stops polling; unlike OnCancel, it
        /// leaves CalculationSuccess as it is, so a finished estimate remains valid.
        /// </summary>
        private void OnOK()
        {
            if (RunningCalculation)
                StopCalculateCacheSize();

            _timer.Stop();
            DialogResult = true;
        }

        private void OnCancel()
        {
            if (RunningCalculation)
                StopCalculateCacheSize();

            _timer.Stop();

            CalculationSuccess = false;
            DialogResult = false;
        }

        /// <summary>
        /// Order matters: SetIsSelected rebuilds the rows from the manifest, and
        /// RetrieveCachingStatus then replaces some of those rows in place by index.
        /// </summary>
        internal void InitializeTileList(bool keepExistingCache = true)
        {
            CalculationSuccess = false;
            TotalEstimateSizeText = "";
            // Without AOI support the tile total text is filled from TotalTiles in
            // CalculateTotals, so it is not cleared here.
            if (SupportAOI)
                TotalEstimateTilesText = "";

            SetIsSelected();
            RetrieveCachingStatus(keepExistingCache);
        }

        /// <summary>
        /// Returns early when there is no manifest and leaves the previous rows in place. Otherwise
        /// it replaces _tilesList directly without raising a change notification;
        /// RetrieveCachingStatus raises that notification afterwards.
        /// </summary>
        internal void SetIsSelected()
        {
            FacadeManifest manifest = _webLayerViewModel.GetCurrentManifest();
            if (manifest == null)
                return;

            object oValue = manifest.GetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings);
            string selectedLODs = oValue == null ? "" : oValue.ToString();

            _tilesList = new ObservableCollection<TilesViewModel>();
            BindingOperations.EnableCollectionSynchronization(_tilesList, _locks);
      
            var svcManifest = manifest.GetSVCManifest();
            if (svcManifest != null)
            {
                foreach (GISClient.SVCInitialCacheInfo lodInfo in svcManifest.InitCacheLevels.InitialCacheInfos)
                {
                    // Keeps only levels within the web layer's min and max scale levels. For
                    // example, with a range of 2 to 5, levels 1 and 6 are skipped.
                    if (Convert.ToInt32(lodInfo.LevelID) < _webLayerViewModel.MinScaleLevel || Convert.ToInt32(lodInfo.LevelID) > _webLayerViewModel.MaxScaleLevel)
                        continue;

                    string scaleText = string.Format(Properties.Resources.TileScaleFormat, Convert.ToInt64(lodInfo.Scale));

                    bool bCacheLevel = false;
                    // Levels inside the service's own min and max range are flagged, and the flag
                    // is passed for both boolean constructor arguments.
                    if (Convert.ToInt32(lodInfo.LevelID) >= _webLayerViewModel.ServiceMinScaleLevel && Convert.ToInt32(lodInfo.LevelID) <= _webLayerViewModel.ServiceMaxScaleLevel)
                        bCacheLevel = true;

                    var tile = new TilesViewModel(this, Convert.ToInt32(lodInfo.LevelID), scaleText, 0, Convert.ToInt64(lodInfo.NumberOfTiles),
                        Convert.ToInt64(lodInfo.NumberOfTiles), 0, 0, Convert.ToDouble(lodInfo.Size), bCacheLevel, bCacheLevel);

                    // Selection comes from the comma-separated SelectedLODLevels staging property.
                    tile.SetIsSelected(IsSelectedLOD(Convert.ToInt32(lodInfo.LevelID), selectedLODs));
                    _tilesList.Add(tile);
                }
            }

            TilesListMinScale = _webLayerViewModel.MinScaleLevel;
            TilesListMaxScale = _webLayerViewModel.MaxScaleLevel;
        }

        /// <summary>
        /// Works only when the existing cache is kept. Rows start at MinScaleLevel, but
        /// CachingStatus entries start at ServiceMinScaleLevel, so the index begins at the
        /// difference between them. For example, with a service minimum of 3 and a minimum of 1,
        /// the first status entry maps to row 2. Entries whose index falls outside the rows are
        /// skipped, but the index still advances.
        /// </summary>
        internal void RetrieveCachingStatus(bool keepExistingCache)
        {
            try
            {
                if (keepExistingCache)
                {
                    int index = _webLayerViewModel.ServiceMinScaleLevel - _webLayerViewModel.MinScaleLevel;
                    if (_webLayerViewModel.CachingStatus != null)
                    {
                        foreach (var cache in _webLayerViewModel.CachingStatus)
                        {
                            if (index < 0 || TilesList == null || index >= TilesList.Count())
                            {
                                index++;
                                continue;
                            }

                            // A row is replaced only when its level matches the status entry and
                            // the entry has a non-zero scale.
                            if (TilesList[index].LODLevel == cache.LevelID && cache.Scale >= Double.Epsilon)
                            {
                                string scaleText = string.Format(Properties.Resources.TileScaleFormat, Convert.ToInt64(cache.Scale));
                                // Converts bytes to decimal megabytes; for example, 2,500,000
                                // bytes becomes 2.5.
                                var cacheSize = cache.TilesSize / 1000000.0;

                                // Parses the Percent string as a double and then truncates it to
                                // Int16. A null or empty string gives 0.
                                var tile = new TilesViewModel(this, cache.LevelID, scaleText, cache.TileCount, cache.ExpectedTileCount,
                                    (Int64)0, cache.Percent == null || cache.Percent.Length <= 0 ? 0 : Convert.ToInt16(Convert.ToDouble(cache.Percent)), cacheSize, 0, true, false);

                                // The replacement row keeps the old row's selection and estimates
                                // so that earlier user choices and results survive.
                                tile.SetIsSelected(TilesList[index].IsSelected);
                                tile.EstimatedStorageMB = TilesList[index].EstimatedStorageMB;
                                tile.EstimatedTotalTiles = TilesList[index].EstimatedTotalTiles;
                                TilesList[index] = tile;

                                index++;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // These flags are set even when retrieval threw, because the catch above swallows
            // every exception. The notification refreshes bindings after rows or the collection
            // were replaced.
            _webLayerViewModel.IsRetrievingCachingStatus = false;
            _webLayerViewModel.HasRetrievedCachingStatus = true;
            NotifyPropertyChanged("TilesList");
        }

        /// <summary>
        /// Returns false for a negative level or an empty list. Otherwise it splits on commas and
        /// compares each entry as an integer; for example, "2,4" with level 4 gives true. A
        /// non-numeric entry makes Convert.ToInt32 throw.
        /// </summary>
        private bool IsSelectedLOD(int nLOD, string selectedLODs)
        {
            if (nLOD < 0 || selectedLODs.Count() <= 0)
                return false;

            string[] lods = selectedLODs.Split(',');
            foreach (var lod in lods)
            {
                if (Convert.ToInt32(lod) == nLOD)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sums created tiles, total tiles and storage over every row, writing the fields directly,
        /// so no property change notifications are raised here.
        /// </summary>
        internal void CalculateTotals()
        {
            RunningCalculation = false;
            _estimateCacheStatusMessage = "Click start button to estimate.";

            _totalTilesCreated = 0;
            _totalTiles = 0;
            _totalStorageMB = 0;
            
            foreach (var item in TilesList)
            {
                _totalTilesCreated += item.TilesCreated;
                _totalTiles += item.TotalTiles;
                _totalStorageMB += item.StorageMB;
            }

            if (SupportAOI == false)
            {
                TotalEstimateTilesText = TotalTiles.ToString();
            }

            // When the existing cache is discarded, created tiles, storage and percentage all
            // count as zero. Otherwise the percentage is 100 × created / total; for example, 250
            // of 1000 gives 25. With zero total tiles the previous percentage is only rounded.
            if (!WebLayerViewModel.KeepExistingMapCache)
            {
                _totalTilesCreated = 0;
                _totalStorageMB = 0;
                _totalPercentageComplete = 0;
            }
            else if (_totalTiles > 0)
            {
                _totalPercentageComplete = 100 * (1.0 * _totalTilesCreated / _totalTiles);
            }
            _totalPercentageComplete = Math.Round(_totalPercentageComplete, 2);
        }

        internal void ResetEstimateCache()
        {
            TotalEstimateSizeText = "";
            if (SupportAOI)
                TotalEstimateTilesText = "";

            foreach (var item in TilesList)
            {
                if (SupportAOI)
                    item.EstimateTilesText = Properties.Resources.NotStarted;

                item.EstimateSizeText = Properties.Resources.NotStarted;
            }
        }

        /// <summary>
        /// A row is included when it is selected, or always when the service is not an overwrite of
        /// a cached map image service. For example, rows 1, 2 and 3 with 1 and 3 selected while
        /// overwriting give "1,3".
        /// </summary>
        private async void StartCalculateCacheSize()
        {
            if (TilesList.Count == 0)
                return;

            string selectedLODs = string.Empty;
            foreach (var item in TilesList)
            {
                if (item.IsSelected || !_webLayerViewModel.IsOverwriteCachedMapImageService)
                {
                    if (!string.IsNullOrEmpty(selectedLODs))
                        selectedLODs += ",";

                    selectedLODs += item.LODLevel.ToString();
                }
            }

            if (string.IsNullOrEmpty(selectedLODs))
            {
                DialogManager.ShowMessageBox(Properties.Resources.NoScaleLevelSelectedMessage, Properties.Resources.CalculateCacheSizeTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            RunningCalculation = true;
            CalculationSuccess = false;

            TotalEstimateSizeText = "";
            if (SupportAOI)
                TotalEstimateTilesText = "";

            // Only the first included row is marked Calculating. UpdateEstimateResult moves that
            // marker forward as results arrive.
            bool isFirstPending = true;
            foreach (var item in TilesList)
            {
                item.EstimateSizeText = Properties.Resources.NotStarted;
                if (SupportAOI)
                    item.EstimateTilesText = Properties.Resources.NotStarted;

                if (item.IsSelected || !_webLayerViewModel.IsOverwriteCachedMapImageService)
                {
                    if (isFirstPending)
                    {
                        item.EstimateSizeText = Properties.Resources.Calculating;
                        if (SupportAOI)
                            item.EstimateTilesText = Properties.Resources.Calculating;
                    }
                    isFirstPending = false;
                }
            }

            // The timer starts before the await so that per-level progress is polled while the
            // estimate runs.
            _timer.Start();
            _tempTotalEstimateSizeText = "";
            var result = await _webLayerViewModel.CalculateCacheSize(GetTilesQuality(), selectedLODs);
            // Item2 holds the JSON summary. An empty string is treated as failure, so polling
            // stops at once and any row still marked Calculating is shown as failed.
            if (result.Item2.Length > 0)
            {
                // Deserialize JSON to EstimateSummary object
                var estimateSummary = JsonSerializer.Deserialize<EstimateSummary>(result.Item2);
                if (estimateSummary != null)
                {
                    _tempTotalEstimateSizeText = GetEstimateSizeText(estimateSummary.TotalCacheEstimate, estimateSummary.TotalCacheEstimateUnit);
                }
            }
            else
            {
                _timer.Stop();
                UpdateUnfinishedEstimateResult(Properties.Resources.FailedTitle);
                this.EstimateCacheStatusMessage = "Failed to estimate the cache.";
            }

            // Clearing this flag lets the next poll get past its guard and publish the final
            // totals.
            RunningCalculation = false;
        }


        /// <summary>
        /// Runs on a timer thread-pool thread. The three shared-memory reads run in a task, and any
        /// exception makes the results empty for this tick. The status message is always copied,
        /// and per-level results are applied on every tick.
        /// </summary>
        private async void CheckCacheEstimateStatus(object o, ElapsedEventArgs e)
        {
            string status = string.Empty;
            string statusMessage = string.Empty;

            var results = await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    status = SharingModule.SharingService.ReadFromSharedMemory("SharingStatusCode", false);
                    statusMessage = SharingModule.SharingService.ReadFromSharedMemory("CacheEstimateStatusMessage", false);
                    return SharingModule.SharingService.ReadFromSharedMemory("CacheEstimateResults", true);
                }
                catch (System.Exception)
                {                   
                }

                return "";
            });

            if (!string.IsNullOrWhiteSpace(results))
            {
                try
                {
                    // Sorting by LevelID makes the last result the highest level, which
                    // UpdateEstimateResult relies on. Parse or lookup errors are ignored, and the
                    // next tick tries again.
                    var estimateCacheResults = JsonSerializer.Deserialize<EstimateCacheStaus[]>(results).OrderBy(
                        x => x.LevelID).ToArray();
                    UpdateEstimateResult(estimateCacheResults);
                }
                catch (Exception)
                {
                }
            }

            this.EstimateCacheStatusMessage = statusMessage;

            // While the awaited estimate is still running, or no status has been written yet,
            // totals are not published.
            if (RunningCalculation || string.IsNullOrEmpty(status))
                return;

            // Success also requires the summary total from StartCalculateCacheSize. Until that
            // total has arrived, the timer keeps polling.
            if (status.ToLower().Contains("succeeded") && _tempTotalEstimateSizeText.Length > 0)
            {
                CalculationSuccess = true;
                TotalEstimateSizeText = _tempTotalEstimateSizeText;
                TotalTiles = GetTotalTiles();
                // Tiles to create counts only included rows, whereas TotalTiles counts every row.
                _webLayerViewModel.TilesToCreate  = GetTilesToCreate();
                if (SupportAOI)
                    TotalEstimateTilesText = _webLayerViewModel.TilesToCreate.ToString();
                else
                    TotalEstimateTilesText = TotalTiles.ToString();

                _webLayerViewModel.EstimatedStorageText = TotalEstimateSizeText;
                _webLayerViewModel.EstimateQuality = this.SelectedQuality;

                _timer.Stop();
            }
            else if (status.ToLower().Contains("cancel") || status.ToLower().Contains("failed"))
            {
                _timer.Stop();
                // "cancel" is tested first, so a status that contains both words is shown as
                // Cancelled.
                UpdateUnfinishedEstimateResult(status.ToLower().Contains("cancel") ? Properties.Resources.Cancelled : Properties.Resources.FailedTitle);
            }
        }

        /// <summary>
        /// Copies each result's tile count and sizes onto the row with the same level. First throws
        /// when no row matches, and the caller's catch absorbs it. Afterwards, the first included
        /// row above the highest updated level is marked Calculating. For example, results for
        /// levels 1 and 2 with included rows 1, 2 and 4 mark row 4. With no results, the first
        /// included row above level 0 is marked.
        /// </summary>
        private void UpdateEstimateResult(EstimateCacheStaus[] tileCaches)
        {
            var updatedLOD = 0;
            foreach (var estimateItem in tileCaches)
            {
                updatedLOD = estimateItem.LevelID;
                var item = TilesList.First(x => x.LODLevel == estimateItem.LevelID);
                if (item != null)
                {
                    item.EstimatedTotalTiles = estimateItem.EstimatedNumberOfTilesComputed;
                    item.EstimateTilesText = estimateItem.EstimatedNumberOfTilesComputed.ToString();
                    item.EstimateSize = estimateItem.EstimateInMBComputed;
                    item.EstimateSizeText = GetEstimateSizeText(estimateItem.MeanComputed, estimateItem.MeanUnit);
                }
            }

            foreach (var item in TilesList)
            {
                if (item.LODLevel > updatedLOD && (item.IsSelected || !_webLayerViewModel.IsOverwriteCachedMapImageService))
                {
                    if (SupportAOI)
                        item.EstimateTilesText = Properties.Resources.Calculating;

                    item.EstimateSizeText = Properties.Resources.Calculating;
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces only the Calculating markers, so finished and not-started rows keep their text.
        /// </summary>
        private void UpdateUnfinishedEstimateResult(string updateMessage)
        {
            foreach (var item in TilesList)
            {
                if (item.EstimateSizeText == Properties.Resources.Calculating)
                {
                    if (SupportAOI)
                        item.EstimateTilesText = updateMessage;

                    item.EstimateSizeText = updateMessage;
                }
            }
        }

        /// <summary>
        /// Asks the estimating side to stop by writing "Cancel" to shared memory on a background
        /// thread, ignoring any write error. It does not stop the timer; a later poll sees the
        /// cancel status and stops it. OnOK and OnCancel do not wait for the write before they stop
        /// the timer.
        /// </summary>
        private async void StopCalculateCacheSize()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    SharingModule.SharingService.WriteToSharedMemory("CacheEstimateInstruction", "Cancel");
                }
                catch (System.Exception)
                {
                }

                return;
            });
        }

        /// <summary>
        /// Maps unit codes 0 to 4 to bytes, KB, MB, GB and TB resource labels. Bytes are shown
        /// unformatted, and the other units are shown with two decimals; for example, (1.5, 2)
        /// gives "1.50" followed by the megabyte label. Any other code gives "unknown size".
        /// </summary>
        private string GetEstimateSizeText(double size, int sizeUnit)
        {
            switch (sizeUnit)
            {
                case 0:
                    return string.Format("{0} {1}", size, Properties.Resources.SizeByte);
                case 1:
                    return string.Format("{0:0.00} {1}", size, Properties.Resources.SizeKByte);
                case 2:
                    return string.Format("{0:0.00} {1}", size, Properties.Resources.SizeMByte);
                case 3:
                    return string.Format("{0:0.00} {1}", size, Properties.Resources.SizeGByte);
                case 4:
                    return string.Format("{0:0.00} {1}", size, Properties.Resources.SizeTByte);
            }

            return "unknown size";

        }

        /// <summary>
        /// Only the Best quality selection gives 0.6; every other selection gives 0.3.
        /// </summary>
        private double GetTilesQuality()
        {
            if (SelectedQuality == Properties.Resources.TilesQualityBest)
                return 0.6;

            return 0.3;
        }

        public long GetTilesToCreate()
        {
            long result = 0;

            foreach (var item in TilesList)
            {
                if (item.IsSelected || !_webLayerViewModel.IsOverwriteCachedMapImageService)
                    result += item.EstimatedTotalTiles;
            }

            return result;
        }

        /// <summary>
        /// Uses each row's estimate when it is positive and otherwise the manifest's tile count.
        /// For example, rows estimated at 40 and 0, with manifest counts 50 and 80, give 120.
        /// </summary>
        public long GetTotalTiles()
        {
            long result = 0;

            foreach (var item in TilesList)
            {
                if(item.EstimatedTotalTiles > 0)
                    result += item.EstimatedTotalTiles;
                else
                    result += item.TotalTiles;
            }

            return result;
        }

        #region Property

        /// <summary>
        ///   Gets OK command.
        /// </summary>
        public System.Windows.Input.ICommand OnOKCmd
        {
            get
            {
                if (_onOKCmd == null)
                {
                    // Each command is created once on first access and then reused.
                    _onOKCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => OnOK(), true);
                }

                return _onOKCmd;
            }
        }

        /// <summary>
        ///   Gets Cancel command.
        /// </summary>
        public System.Windows.Input.ICommand OnCancelCmd
        {
            get
            {
                if (_onCancelCmd == null)
                {
                    _onCancelCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => OnCancel(), true);
                }

                return _onCancelCmd;
            }
        }

        /// <summary>
        ///   Gets StartCalculate command.
        /// </summary>
        public System.Windows.Input.ICommand StartCalculateCmd
        {
            get
            {
                if (_startCalculateCmd == null)
                {
                    _startCalculateCmd = new ArcGIS.Desktop.Framework.RelayCommand(
                        () =>
                        {
                            StartCalculateCacheSize();
                        }, () => true, true, false);
                }

                return _startCalculateCmd;
            }
        }

        /// <summary>
        ///   Gets StopCalculate command.
        /// </summary>
        public System.Windows.Input.ICommand StopCalculateCmd
        {
            get
            {
                if (_stopCalculateCmd == null)
                {
                    _stopCalculateCmd = new ArcGIS.Desktop.Framework.RelayCommand(
                        () =>
                        {
                            StopCalculateCacheSize();
                        }, () => true, true, false);
                }

                return _stopCalculateCmd;
            }
        }

        /// <summary>
        /// Tiles List
        /// </summary>
        public ObservableCollection<TilesViewModel> TilesList
        {
            get
            {
                // Creates an empty collection lazily; this one is not registered for cross-thread
                // synchronization.
                if(_tilesList == null)
                    _tilesList = new ObservableCollection<TilesViewModel>();

                return _tilesList;
            }
            set
            {
                SetProperty(ref _tilesList, value, () => TilesList);
            }
        }

        /// <summary>
        /// SelectAllScaleLevels property.
        /// </summary>
        public bool? SelectAllScaleLevels
        {
            get
            {
                return _selectAllScaleLevels;
            }
            set
            {
                // Only a non-null value that differs from the current one is pushed to every row;
                // setting null changes only the checkbox state.
                if (value != null && value != _selectAllScaleLevels)
                {
                    foreach (var item in TilesList)
                    {
                        item.IsSelected = (bool)value;
                    }
                }
                SetProperty(ref _selectAllScaleLevels, value, () => SelectAllScaleLevels);
            }
        }

        /// <summary>
        /// DialogResult property.
        /// </summary>
        public bool? DialogResult
        {
            get 
            { 
                return _dialogResult; 
            }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public int TilesListMinScale { get; set; }
        public int TilesListMaxScale { get; set; }

        public WebLayerViewModel WebLayerViewModel
        {
            get { return _webLayerViewModel; }
        }

        /// <summary>
        /// Total Tiles Created
        /// </summary>
        public long TotalTilesCreated
        {
            get { return _totalTilesCreated; }
            set
            {
                SetProperty(ref _totalTilesCreated, value, () => TotalTilesCreated);
            }
        }

        /// <summary>
        /// Total Tiles
        /// </summary>
        public long TotalTiles
        {
            get { return _totalTiles; }
            set
            {
                SetProperty(ref _totalTiles, value, () => TotalTiles);
            }
        }

        /// <summary>
        /// Total Percentage Complete
        /// </summary>
        public double TotalPercentageComplete
        {
            get { return _totalPercentageComplete; }
            set
            {
                SetProperty(ref _totalPercentageComplete, value, () => TotalPercentageComplete);
            }
        }

        /// <summary>
        /// Total Storage MB
        /// </summary>
        public double TotalStorageMB
        {
            get { return _totalStorageMB; }
            set
            {
                SetProperty(ref _totalStorageMB, value, () => TotalStorageMB);
            }
        }

        /// <summary>
        /// Returns "0" when the cache is discarded or empty and "&lt;1" below 1 MB. Otherwise it
        /// truncates to two decimals and drops a trailing ".00": 12.349 gives "12.34" and 5.0 gives
        /// "5".
        /// </summary>
        public string TotalStorageMBText
        {
            get
            {
                if (!WebLayerViewModel.KeepExistingMapCache)
                    return "0";

                if (_totalStorageMB == 0)
                    return "0";

                if (_totalStorageMB < 1.0)
                    return "<1";

                string formattedString = string.Empty;
                formattedString = string.Format("{0:0.00}", Math.Truncate(_totalStorageMB * 100) / 100).ToString();
                if (formattedString.EndsWith(".00"))
                    formattedString = formattedString.Substring(0, formattedString.Length - 3);

                return formattedString;
            }
        }

        public bool FailedToRetrieveCachingStatus { get; set; }


        public List<string> TileQualities
        {
            get
            {
                return new List<string>
                {
                    Properties.Resources.TilesQualityGood,
                    Properties.Resources.TilesQualityBest
                };
            }
        }

        public string SelectedQuality
        {
            get 
            {
                // Defaults to the first entry in TileQualities, which is Good.
                if(string.IsNullOrEmpty(_selectedQuality))
                    _selectedQuality = TileQualities[0];

                return _selectedQuality;
            }
            set
            {
                SetProperty(ref _selectedQuality, value, () => SelectedQuality);
            }
        }

        public string TotalEstimateTilesText
        {
            get
            {
                return _totalEstimateTilesText;
            }
            set
            {
                SetProperty(ref _totalEstimateTilesText, value, () => TotalEstimateTilesText);
            }
        }

        public string TotalEstimateSizeText
        {
            get 
            {
                return _totalEstimateSizeText; 
            }
            set
            {
                SetProperty(ref _totalEstimateSizeText, value, () => TotalEstimateSizeText);
            }
        }

        public string EstimateCacheStatusMessage
        {
            get
            {
                return _estimateCacheStatusMessage;
            }
            set
            {
                SetProperty(ref _estimateCacheStatusMessage, value, () => EstimateCacheStatusMessage);
            }
        }

        public bool RunningCalculation
        {
            get { return _runningCalculation; }
            set 
            {
                // Changing this flag also changes the tooltip text and whether OK is enabled, so
                // both are re-notified.
                SetProperty(ref _runningCalculation, value, () => RunningCalculation);
                NotifyPropertyChanged("StartEstimateCacheTooltip");
                NotifyPropertyChanged("OKEnabled");
            }
        }

        public bool OKEnabled
        {
            get
            {
                return !RunningCalculation;
            }
        }

        public bool CalculationSuccess { get; set; }

        public bool KeepExistingMapCache
        {
            get { return _webLayerViewModel.KeepExistingMapCache; }
        }

        public string StartEstimateCacheTooltip
        {
            get
            {
                if (RunningCalculation == false)
                    return SharingPaneViewRes.StartEstimateCacheTooltip;

                return Properties.Resources.InProgress;
            }
        }

        /// <summary>
        /// When true, per-row and total tile texts come from estimates; otherwise the tile total
        /// comes from TotalTiles.
        /// </summary>
        public bool SupportAOI
        {
            get { return _webLayerViewModel.DynamicMapService; }
        }

        #endregion

        #region help method
        /// <summary>
        /// Re-applies selection from DynamicManifest to the existing rows without rebuilding them.
        /// It does nothing when there are no rows or no manifest.
        /// </summary>
        internal void SyncIsSelected()
        {
            if (_tilesList == null || _tilesList.Count() == 0)
                return;

            FacadeManifest manifest = _webLayerViewModel.DynamicManifest;
            if (manifest == null)
                return;

            object oValue = manifest.GetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings);
            string selectedLODs = oValue == null ? "" : oValue.ToString();
            foreach (var item in TilesList)
            {
                if (IsSelectedLOD(item.LODLevel, selectedLODs))
                {
                    item.SetIsSelected(true);
                }
                else
                {
                    item.SetIsSelected(false);
                }
            }
        }

        /// <summary>
        /// Sets the backing field only, so no row is changed and no notification is raised.
        /// </summary>
        internal void SetSelectAllScaleLevels(bool selectAllScaleLevels)
        {
            _selectAllScaleLevels = selectAllScaleLevels;
        }
        #endregion
    }
}
