namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class EvaluateSummarizeViewModel
  {
    // The fields of the page's choices that its properties keep.
    private int _selectedSummarizeSuitabilityIndex;
    private int _selectedSummarizeCriteriaIndex;
    private string _selectedSummarizeSuitabilityAreaFeatureLayer;
    private string _selectedSummarizeCriterionAreaFeatureLayer;
    private int _summarizeSuitabilityAreaFeatureLayerIndex;
    private int _summarizeSuitabilityAreaFeatureFieldIndex;
    private int _summarizeSuitabilityAreaStatisticIndex;
    private int _summarizeSuitabilitySumAreaFieldIndex;
    private int _summarizeSuitabilityValueAreaFieldIndex;
    private int _summarizeCriterionAreaFeatureLayerIndex;
    private int _summarizeCriterionAreaFeatureFieldIndex;
    private int _summarizeCriterionAreaCriterionIndex;

    /// <summary>The statistics row of the summarized suitable areas that their histogram and statistics tabs show.</summary>
    public SuitabilityAreaStatInfo SummarizeSAHistogramItem => SummarizeSuitabilityStatisticRow;

    /// <summary>The statistics row of the summarized criterion areas that their histogram and statistics tabs show.</summary>
    public CriterionAreaStatInfo SummarizeCAHistogramItem => SummarizeCriterionStatisticRow;

    /// <summary>The statistic chosen for the suitable areas.</summary>
    public SummarizeSA_StatisticItem SelectedSummarizeSAStatisticItem => SelectedSummarizeSuitabilityAreaStatisticItem;

    /// <summary>The statistic chosen for the criterion areas.</summary>
    public SummarizeCA_StatisticItem SelectedSummarizeCAStatisticItem => _selectedSummarizeCriterionAreaStatisticItem;

    /// <summary>A tab of the suitable areas' group; Text is its header.</summary>
    internal class header_summarize_sa
    {
      public string Text { get; set; }
    }

    /// <summary>A tab of the criterion areas' group; Text is its header.</summary>
    internal class header_summarize_ca
    {
      public string Text { get; set; }
    }

    /// <summary>A statistic that summarizes the suitable areas (by its name, as the lists show it).</summary>
    internal class SummarizeSA_StatisticItem
    {
      public string StatisticName { get; set; }
      public override string ToString() => StatisticName;
    }

    /// <summary>A statistic that summarizes the criterion areas (by its name, as the lists show it).</summary>
    internal class SummarizeCA_StatisticItem
    {
      public string StatisticName { get; set; }
      public override string ToString() => StatisticName;
    }

    /// <summary>
    /// The statistics of a summarized area's raster: its connection, its values' range, mean and deviation, and the
    /// histogram's series (classes for a categorical raster, SeriesType 0; bins for a continuous one, SeriesType 1).
    /// </summary>
    internal class AreaStatInfo
    {
      public string Connect { get; set; }
      public double Min { get; set; } = double.NaN;
      public double Max { get; set; } = double.NaN;
      public double Mean { get; set; } = double.NaN;
      public double Stdv { get; set; } = double.NaN;
      public int SeriesType { get; set; }
      public eRampType RampType { get; set; }
      public DiscreteChartSeries DiscreteSeriesData { get; set; }
      public Series Series { get; set; }
      public ContinuousSeriesArray SeriesData { get; set; }
    }

    internal class SuitabilityAreaStatInfo : AreaStatInfo { }

    /// <summary>A criterion area's statistics; its statistic's name, and for the criterion's own values its colors by class count.</summary>
    internal class CriterionAreaStatInfo : AreaStatInfo
    {
      public string StatName { get; set; }
      public System.Collections.Generic.Dictionary<int, ArcGIS.Core.CIM.CIMColor[]> Colors { get; set; }
    }
  }
}
