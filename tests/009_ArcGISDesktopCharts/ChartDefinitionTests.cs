using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A chart's definition written as the chart hands it to the charts service (its CIM XML) and read back: the series
  // kinds that the chart properties pane chooses the chart's editor by.
  public class ChartDefinitionTests
  {
    [Fact]
    public void AChartWrittenAsXmlReadsBackWithItsSeriesKinds()
    {
      var chart = new CIMChart
      {
        Name = "Population",
        Series = new CIMChartSeries[]
        {
          new CIMChartBarSeries { Name = "Sum of POP", Fields = new[] { "STATE", "POP" } },
          new CIMChartLineSeries { Name = "Trend", Fields = new[] { "STATE", "POP" } }
        }
      };

      var read = Assert.IsType<CIMChart>(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(chart.ToXml()));

      Assert.Equal("Population", read.Name);
      Assert.Equal(new[] { "STATE", "POP" }, read.Series[0].Fields);
      Assert.Equal(new[] { ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Column), ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Line) },
        ChartUtils.GetSeriesTypes(read));
    }

    [Fact]
    public void AComboChartWithoutSeriesReadsAsOneComboSeries()
    {
      var read = (CIMChart)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(new CIMChart { Name = "Combo", ChartType = ChartType.Combo }.ToXml());

      Assert.Equal(new[] { ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Combo) }, ChartUtils.GetSeriesTypes(read));
    }
  }
}
