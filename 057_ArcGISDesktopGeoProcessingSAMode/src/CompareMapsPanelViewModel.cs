using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The comparison's compare maps panel, as SACompareUtil.GetCompareMapsPanelVM finds it among the open panes:
    /// its overview maps (the models' suitability and criteria) and compare maps, each with the statistic row whose
    /// histogram SACompareUtil.PlotCompareHistogram draws.</summary>
    internal class CompareMapsPanelViewModel : Pane
    {
        internal OverviewMapsViewModel OverviewMapsVM { get; } = new OverviewMapsViewModel();
        internal CompareMapsViewModel CompareMapsVM { get; } = new CompareMapsViewModel();
    }

    internal class OverviewMapsViewModel
    {
        public CompareMapsStatisticRow OverviewSuitabilitySelectedStatisticRow { get; set; }
        public CompareMapsStatisticRow OverviewCriteriaSelectedStatisticRow { get; set; }
    }

    internal class CompareMapsViewModel
    {
        public CompareMapsStatisticRow CompareSuitabilitySelectedStatisticRow { get; set; }
        public CompareMapsStatisticRow CompareCriteriaSelectedStatisticRow { get; set; }
    }

    /// <summary>A compare maps layer's statistics: its data (input for the overview maps, output for the compare maps),
    /// its values and colors, and the chart series drawn of it.</summary>
    internal class CompareMapsStatisticRow
    {
        public string HistogramTitle { get; set; }
        public string InputConnect { get; set; }
        public string OutputConnect { get; set; }
        public string UniqueField { get; set; }
        public bool IsStringField { get; set; }
        public eSuitabilityLayerType SuitabilityType { get; set; }
        public List<int> RasterValues { get; set; }
        public Dictionary<int, Tuple<string, CIMColor>> ColorValues { get; set; }
        public string LayerColorizerXML { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public object Series { get; set; }
        public object SeriesData { get; set; }
        public DiscreteChartSeries DiscreteSeriesData { get; set; }
    }
}
