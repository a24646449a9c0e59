using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability modeler's chart templates that its chart pages fill with their own series: a histogram of a
  /// continuous raster (the suitability map, a criterion, a statistic) and a bar chart of a raster's classes. Each
  /// call makes a new chart, so a page may set its title without touching another page's.
  /// </summary>
  internal static class SuitabilityChartModule
  {
    internal static CIMChart getSuitabilityCIMChart()
    {
      var chart = NewChart(string.Empty);
      chart.Series = new CIMChartSeries[] { new CIMChartHistogramSeries { BinCount = 20, ShowMean = true } };
      return chart;
    }

    /// <summary>The chart of a raster's classes (unique values or ranges); the page's series gives one bar a class.</summary>
    internal static CIMChart getDiscreteTransformChart(string title = "", bool fromScale = false)
    {
      return NewChart(title);
    }

    /// <summary>The chart of a continuous transform's curve over its histogram (the comparison's transforms), its suitability
    /// axis from the model's scale.</summary>
    internal static CIMChart getContinuousTransformChart(string title, double fromScale)
    {
      return NewChart(title);
    }

    /// <summary>A chart of the validate page's point observations with the one series given.</summary>
    internal static CIMChart getValidatePointsChart(CIMChartSeries series, string title)
    {
      var chart = NewChart(title);
      chart.Series = new[] { series };
      return chart;
    }

    private static CIMChart NewChart(string title)
    {
      return new CIMChart
      {
        GeneralProperties = new CIMChartGeneralProperties
        {
          Title = title ?? string.Empty,
          BackgroundSymbolProperties = new CIMChartFillSymbolProperties { Color = CIMColor.CreateRGBColor(255, 255, 255), Visible = true }
        }
      };
    }
  }
}
