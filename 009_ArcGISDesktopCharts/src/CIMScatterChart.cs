// The older scatter chart form that the profile graph's setup (ChartUtils.SetUpProfileGraphChartCIM) builds and
// hands on as CIMChart.Chart. It stands here, not in the core part, since a UnitType in the CIM namespace there
// would clash with the geometry UnitType in the parts that use both namespaces.
namespace ArcGIS.Core.CIM
{
  internal enum ScatterPlotType { Profile }

  internal enum UnitType { Custom }

  /// <summary>A scatter chart of the fields, the selected features only or all.</summary>
  internal class CIMScatterChart : CIMChart
  {
    public string[] Fields { get; set; }
    public bool UseSelectedFeatures { get; set; }
    public ScatterPlotType PlotType { get; set; }
    public ChartType Type { get; set; }
    public CIMValueAxis YAxis { get; set; }
  }

  internal class CIMScatterChartSeries : CIMChartSeries
  {
    public bool ShowTrendLine { get; set; }
  }

  /// <summary>A value axis whose unit is given by its type or, when custom, by its text.</summary>
  internal class CIMValueAxis
  {
    public UnitType UnitType { get; set; }
    public CIMChartUnit CustomUnit { get; set; }
  }

  internal class CIMChartUnit
  {
    public string Text { get; set; }
  }
}
