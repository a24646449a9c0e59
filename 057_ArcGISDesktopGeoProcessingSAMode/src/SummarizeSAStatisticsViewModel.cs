/*
 * Shows summary statistics for the suitability-area row that is selected in the suitability
 * evaluate pane. ShowSuitabilityAreaStatistics finds the pane, takes its SummarizeSAHistogramItem
 * (the row the histogram tab plots) and fills a title plus min, max, mean and standard deviation
 * for the bound view. Each value goes straight into its backing field and is then announced with
 * NotifyPropertyChanged, rather than through the property setters.
 */
using System;
using ArcGIS.Core.Internal.CIM.Conversion;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SummarizeSAStatisticsViewModel : SuitabilityEvaluateViewModel
    {
        private string _summarizeSAStatsTitle;
        private double _summarizeSAStatsMin;
        private double _summarizeSAStatsMax;
        private double _summarizeSAStatsMean;
        private double _summarizeSAStatsStdv;

        public override string Tag { get { return "SSAS"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateStatisticsTab; } }

        public string SummarizeSAStatsTitle
        {
            get { return _summarizeSAStatsTitle; }
            set { SetProperty(ref _summarizeSAStatsTitle, value, () => SummarizeSAStatsTitle); }
        }
        public double SummarizeSAStatsMin
        {
            get { return _summarizeSAStatsMin; }
            set { SetProperty(ref _summarizeSAStatsMin, value, () => SummarizeSAStatsMin); }
        }
        public double SummarizeSAStatsMax
        {
            get { return _summarizeSAStatsMax; }
            set { SetProperty(ref _summarizeSAStatsMax, value, () => SummarizeSAStatsMax); }
        }
        public double SummarizeSAStatsMean
        {
            get { return _summarizeSAStatsMean; }
            set { SetProperty(ref _summarizeSAStatsMean, value, () => SummarizeSAStatsMean); }
        }
        public double SummarizeSAStatsStdv
        {
            get { return _summarizeSAStatsStdv; }
            set { SetProperty(ref _summarizeSAStatsStdv, value, () => SummarizeSAStatsStdv); }
        }
        
        // Summarize SA Statistics Plot

        internal void ShowSuitabilityAreaStatistics()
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

            // The statistics come from the pane's histogram row, not from a separate selection.
            EvaluateSummarizeViewModel.SuitabilityAreaStatInfo saStatRow = null;
            if (symPRO.EvaluateSummarize != null)
            {
                saStatRow = symPRO.EvaluateSummarize.SummarizeSAHistogramItem;
            }
            if (saStatRow == null)
            {
                return;
            }

            // A single NaN among the four values skips the whole update, so the title and numbers
            // already shown stay as they are.
            if (double.IsNaN(saStatRow.Min) || double.IsNaN(saStatRow.Max) || double.IsNaN(saStatRow.Mean) || double.IsNaN(saStatRow.Stdv))
            {
                return;
            }

            // With no statistic item selected, the null-conditional gives null, which concatenates
            // as nothing, leaving just the StatisticsFor text.
            _summarizeSAStatsTitle = LocalResources.SaModelsResources.StatisticsFor + symPRO.EvaluateSummarize.SelectedSummarizeSAStatisticItem?.ToString(); 
            NotifyPropertyChanged(() => SummarizeSAStatsTitle);
            // Rounding keeps six decimals; for example, 12.3456789 is shown as 12.345679.
            _summarizeSAStatsMin = Math.Round(saStatRow.Min, 6);
            NotifyPropertyChanged(() => SummarizeSAStatsMin);
            _summarizeSAStatsMax = Math.Round(saStatRow.Max, 6);
            NotifyPropertyChanged(() => SummarizeSAStatsMax);
            _summarizeSAStatsMean = Math.Round(saStatRow.Mean, 6);
            NotifyPropertyChanged(() => SummarizeSAStatsMean);
            _summarizeSAStatsStdv = Math.Round(saStatRow.Stdv, 6);
            NotifyPropertyChanged(() => SummarizeSAStatsStdv);
        }
    }
}
