using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    /// <summary>
    /// The territory list's forecast (the values the territories would have after the selected base
    /// features are moved) and its chart switches, on the fields the other parts of the class declare.
    /// </summary>
    internal partial class ModifyTerritoriesViewModel
    {
        /// <summary>The forecast is shown inline in the values: the rows are recomputed when it is switched.</summary>
        public bool IsForecastOn
        {
            get => _bIsForecastOn;
            set
            {
                if (!SetProperty(ref _bIsForecastOn, value))
                    return;
                NotifyPropertyChanged(nameof(IsForecastTableVisible));
                if (value)
                    UpdateForecast();
                else
                    CancelUpdateForecast();
            }
        }

        /// <summary>The forecast texts show the difference to the current value.</summary>
        public bool IsShowDifferenceOn
        {
            get => _bIsShowDifferenceOn;
            set { if (SetProperty(ref _bIsShowDifferenceOn, value)) UpdateForecast(); }
        }

        /// <summary>The forecast texts show the forecast value.</summary>
        public bool IsShowForecastOn
        {
            get => _bIsShowForecastOn;
            set { if (SetProperty(ref _bIsShowForecastOn, value)) UpdateForecast(); }
        }

        /// <summary>
        /// The forecast controls show above level 0 when the level has territory design variables (read
        /// from the territory table: the current table depends on this).
        /// </summary>
        public bool IsShowForecastControls => _activeLevel > 0 && _terrsData != null && _terrsData.Columns.TDVarColumnsCnt > 0;

        /// <summary>The assign/unassign forecast table is shown while the forecast controls show and the inline forecast is off.</summary>
        public bool IsForecastTableVisible => IsShowForecastControls && !IsForecastOn;

        public bool IsShowChartOn { get => _bIsShowChartOn; set { if (SetProperty(ref _bIsShowChartOn, value)) _UpdateChart(false); } }
        public bool IsShowMinLineOn { get => _bIsShowMinLineOn; set { if (SetProperty(ref _bIsShowMinLineOn, value)) _UpdateChart(false); } }
        public bool AutoMinLine { get => _AutoMinLine; set { if (SetProperty(ref _AutoMinLine, value)) _UpdateChart(false); } }
        public bool IsShowMaxLineOn { get => _bIsShowMaxLineOn; set { if (SetProperty(ref _bIsShowMaxLineOn, value)) _UpdateChart(false); } }
        public bool AutoMaxLine { get => _AutoMaxLine; set { if (SetProperty(ref _AutoMaxLine, value)) _UpdateChart(false); } }
        public bool IsShowIdealLineOn { get => _bIsShowIdealLineOn; set { if (SetProperty(ref _bIsShowIdealLineOn, value)) _UpdateChart(false); } }
        public bool IsShowBalancingLineOn { get => _bIsShowBalancingLineOn; set { if (SetProperty(ref _bIsShowBalancingLineOn, value)) _UpdateChart(false); } }

        /// <summary>
        /// Recomputes the forecast of every row on the queued thread (a running update is cancelled
        /// first), then redraws the charts with the forecast.
        /// </summary>
        internal void UpdateForecast()
        {
            CancelUpdateForecast();
            var cps = new CancelableProgressorSource();
            lock (_updateForecastCPSLock)
            {
                _updateForecastCPS = cps;
            }
            lock (_invalidForecastTerrsLock)
            {
                _invalidForecastTerrs = null;
            }
            var table = _CurrentDatasource;
            if (table == null)
                return;
            _inUpdateForecast = true;
            _updateForecast = QueuedTask.Run(() =>
            {
                foreach (var row in table.Rows.ToList())
                {
                    if (IsUpdateForecastCanceled())
                        return;
                    UpdateTerritoryValueForecast(row);
                }
                if (!IsUpdateForecastCanceled())
                    _UpdateChart(true).Wait();
            }).ContinueWith(t => _inUpdateForecast = false);
        }

        /// <summary>Cancels a running forecast update.</summary>
        internal void CancelUpdateForecast()
        {
            lock (_updateForecastCPSLock)
            {
                _updateForecastCPS?.CancellationTokenSource.Cancel();
                _updateForecastCPS = null;
            }
        }

        /// <summary>Marks the forecast of the territories (their ids) invalid and has it recomputed a moment later.</summary>
        internal void InvalidateForecast(List<object> territoryIDs)
        {
            lock (_invalidForecastTerrsLock)
            {
                _invalidForecastTerrs = (_invalidForecastTerrs ?? new List<object>()).Union(territoryIDs ?? new List<object>()).ToList();
            }
            _invalidateForecastDelayedInvoker.Invoke(() => UpdateForecast());
        }

        /// <summary>A row whose territory's forecast is marked invalid starts the forecast update when it is read.</summary>
        internal void UpdateInvalidForecast(DataTableSourceRow row)
        {
            bool invalid;
            lock (_invalidForecastTerrsLock)
            {
                invalid = _invalidForecastTerrs != null && _invalidForecastTerrs.Any(id => row.IsEqualTerrID(id));
            }
            if (invalid && !_inUpdateForecast)
                UpdateForecast();
        }

        /// <summary>Starts a new territory row at the selected place (its name is edited at once).</summary>
        public RelayCommand CreateTerritoryCommand
        {
            get
            {
                return _createTerritoryCommand ?? (_createTerritoryCommand = new RelayCommand(() => _CreateNewTerritoryRow(),
                    () => _IsCmdAllowedRO && _activeLevel > 0, true));
            }
        }

        /// <summary>Drops the command; the next read makes a new one.</summary>
        private static void ClearRelayCommand(ref RelayCommand command)
        {
            command = null;
        }

        /// <summary>The filter by map selection of the level, the grid told when it changes.</summary>
        private System.Threading.Tasks.Task _UpdateMapSelectionFilter(int activeLevel)
        {
            return _UpdateMapSelectionFilter(activeLevel, true);
        }
    }
}
