/*
 * Backs a statistics panel that shows the minimum, maximum, mean and standard deviation of the
 * layer selected in the evaluate pane's overview. ShowOverviewExploreStatistics finds the pane
 * view model, builds the title and looks up the stats row whose name matches the selected layer.
 * It reuses that row's values if they are filled in, or queries the left view's layer and writes
 * the results back to the row. It sets the backing fields directly, then raises change
 * notifications at the end.
 */
using System;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    // ------------------------------- Sub panels ------------------------------------ //


    // ---------- Overview Explore Statistics panel --------- //
    internal class OverviewExploreStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "OS";
        public override string Title => SaModelsResources.EvaluateStatisticsTab;

        private string _overviewExploreStatsTitle = null;
        public string OverviewExploreStatsTitle
        {
            get => _overviewExploreStatsTitle;
            set => SetProperty(ref _overviewExploreStatsTitle, value, () => OverviewExploreStatsTitle);
        }

        private double _overviewExploreStatsMin;
        public double OverviewExploreStatsMin
        {
            get => _overviewExploreStatsMin;
            set => SetProperty(ref _overviewExploreStatsMin, value, () => OverviewExploreStatsMin);
        }

        private double _overviewExploreStatsMax;
        public double OverviewExploreStatsMax
        {
            get => _overviewExploreStatsMax;
            set => SetProperty(ref _overviewExploreStatsMax, value, () => OverviewExploreStatsMax);
        }

        private double _overviewExploreStatsMean;
        public double OverviewExploreStatsMean
        {
            get => _overviewExploreStatsMean;
            set => SetProperty(ref _overviewExploreStatsMean, value, () => OverviewExploreStatsMean);
        }

        private double _overviewExploreStatsStdv;
        public double OverviewExploreStatsStdv
        {
            get => _overviewExploreStatsStdv;
            set => SetProperty(ref _overviewExploreStatsStdv, value, () => OverviewExploreStatsStdv);
        }

        /// <summary>
        /// Being async void, callers cannot await this method, so the bound values change only
        /// after any layer query finishes.
        /// </summary>
        internal async void ShowOverviewExploreStatistics()
        {
            SAModelsUtil util = new SAModelsUtil();

            var epvm = util.GetSuitabilityEvaluatePaneVM();

            // Without the pane view model, nothing is changed and no notifications are raised.
            if (epvm is null)
            {
                return;
            }

            // The field is set directly, bypassing SetProperty, so the notification on the next
            // line is what refreshes the binding.
            _overviewExploreStatsTitle = SaModelsResources.StatsTitle + epvm.EvaluateOverview.SelectedOverviewExploreLayer + ":";
            NotifyPropertyChanged("OverviewExploreStatsTitle");

            // If no row matches, the four fields keep their earlier values.
            var ovrow = epvm.EvaluateOverview.OverviewExploreStatRows.FirstOrDefault(x => x.Name == epvm.EvaluateOverview.SelectedOverviewExploreLayer); //find the selected overview item
            if (ovrow is not null)
            {
                // NaN in any one of the four values marks the row as not yet computed, so all four
                // are fetched again.
                if (double.IsNaN(ovrow.Min) || double.IsNaN(ovrow.Max) || double.IsNaN(ovrow.Mean) || double.IsNaN(ovrow.Stdv)) // need to add stats
                {
                    // If the query returns null, the row stays NaN and the next call tries again.
                    var layerStats = await util.GetPropertiesFromLayerOrPath(epvm.EvaluateOverview.LeftView.LayerView, "");
                    if (layerStats is not null)
                    {
                        // Item1 to Item4 are taken as min, max, mean and standard deviation. Each
                        // is rounded to 6 decimals (3.14159265 becomes 3.141593), and the rounded
                        // value is also cached on the row.
                        ovrow.Min = _overviewExploreStatsMin = Math.Round(layerStats.Item1, 6);
                        ovrow.Max = _overviewExploreStatsMax = Math.Round(layerStats.Item2, 6);
                        ovrow.Mean = _overviewExploreStatsMean = Math.Round(layerStats.Item3, 6);
                        ovrow.Stdv = _overviewExploreStatsStdv = Math.Round(layerStats.Item4, 6);
                    }
                }
                else
                {
                    _overviewExploreStatsMin = Math.Round(ovrow.Min, 6);
                    _overviewExploreStatsMax = Math.Round(ovrow.Max, 6);
                    _overviewExploreStatsMean = Math.Round(ovrow.Mean, 6);
                    _overviewExploreStatsStdv = Math.Round(ovrow.Stdv, 6);
                }
            }

            // These are raised on every path past the null check, even when no row matched.
            NotifyPropertyChanged("OverviewExploreStatsMin");
            NotifyPropertyChanged("OverviewExploreStatsMax");
            NotifyPropertyChanged("OverviewExploreStatsMean");
            NotifyPropertyChanged("OverviewExploreStatsStdv");
        }
    }//End OverviewExploreStatisticsViewModel
}
