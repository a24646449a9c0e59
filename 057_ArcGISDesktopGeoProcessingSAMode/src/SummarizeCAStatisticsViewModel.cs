/*
 * Shows summary statistics for the criteria-area row that is selected in the suitability evaluate
 * pane. ShowCriteriaAreaStatistics looks up the pane, reads its SummarizeCAHistogramItem (the same
 * row the histogram tab plots) and copies a title plus min, max, mean and standard deviation into
 * the bound properties. Each value is written straight to its backing field and then announced
 * with NotifyPropertyChanged.
 */
using System;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SummarizeCAStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        private string _summarizeCAStatsTitle;
        private double _summarizeCAStatsMin;
        private double _summarizeCAStatsMax;
        private double _summarizeCAStatsMean;
        private double _summarizeCAStatsStdv;

        public override string Tag { get { return "SCAS"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateStatisticsTab; } }

        public string SummarizeCAStatsTitle
        {
            get { return _summarizeCAStatsTitle; }
            set { SetProperty(ref _summarizeCAStatsTitle, value, () => SummarizeCAStatsTitle); }
        }
        public double SummarizeCAStatsMin
        {
            get { return _summarizeCAStatsMin; }
            set { SetProperty(ref _summarizeCAStatsMin, value, () => SummarizeCAStatsMin); }
        }
        public double SummarizeCAStatsMax
        {
            get { return _summarizeCAStatsMax; }
            set { SetProperty(ref _summarizeCAStatsMax, value, () => SummarizeCAStatsMax); }
        }
        public double SummarizeCAStatsMean
        {
            get { return _summarizeCAStatsMean; }
            set { SetProperty(ref _summarizeCAStatsMean, value, () => SummarizeCAStatsMean); }
        }
        public double SummarizeCAStatsStdv
        {
            get { return _summarizeCAStatsStdv; }
            set { SetProperty(ref _summarizeCAStatsStdv, value, () => SummarizeCAStatsStdv); }
        }

        // Summarize CA Statistics Plot

        internal void ShowCriteriaAreaStatistics()
        {
            var SAMUtil = new SAModelsUtil();
            var symPRO = SAMUtil.GetSuitabilityEvaluatePaneVM();
            if (symPRO == null)
            {
                return;
            }
            if (symPRO.EvaluateSummarize == null)
            {
                return;
            }

            // The row is the pane's histogram item, not a separate statistics selection.
            EvaluateSummarizeViewModel.CriterionAreaStatInfo caStatRow = null;
            if (symPRO.EvaluateSummarize != null)
            {
                caStatRow = symPRO.EvaluateSummarize.SummarizeCAHistogramItem;
            }
            if (caStatRow == null)
            {
                return;
            }

            // If any of the four values is NaN, nothing is updated, so the previously shown title
            // and numbers remain.
            if (double.IsNaN(caStatRow.Min) || double.IsNaN(caStatRow.Max) || double.IsNaN(caStatRow.Mean) || double.IsNaN(caStatRow.Stdv))
            {
                return;
            }

            // A null statistic item concatenates as nothing, leaving only the StatisticsFor text.
            _summarizeCAStatsTitle = LocalResources.SaModelsResources.StatisticsFor + symPRO.EvaluateSummarize.SelectedSummarizeCAStatisticItem?.ToString(); 
            NotifyPropertyChanged(() => SummarizeCAStatsTitle);
            // Values are rounded to six decimals for display; for example, 0.12345678 becomes
            // 0.123457.
            _summarizeCAStatsMin = Math.Round(caStatRow.Min, 6);
            NotifyPropertyChanged(() => SummarizeCAStatsMin);
            _summarizeCAStatsMax = Math.Round(caStatRow.Max, 6);
            NotifyPropertyChanged(() => SummarizeCAStatsMax);
            _summarizeCAStatsMean = Math.Round(caStatRow.Mean, 6);
            NotifyPropertyChanged(() => SummarizeCAStatsMean);
            _summarizeCAStatsStdv = Math.Round(caStatRow.Stdv, 6);
            NotifyPropertyChanged(() => SummarizeCAStatsStdv);
        }
    }
}
