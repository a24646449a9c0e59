using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A chart's category sort, as written into its series' order fields.
  public class ChartSortTests
  {
    private static CIMChart TwoSeriesChart() => new CIMChart
    {
      Series = new CIMChartSeries[]
      {
        new CIMChartBarSeries { Fields = new[] { "Region", "Sales" } },
        new CIMChartBarSeries { Fields = new[] { "Region", "Cost" } },
      }
    };

    [Fact]
    public void AValueSortOrdersEachSeriesByItsOwnValueField()
    {
      var chart = TwoSeriesChart();

      ChartUtils.UpdateOrderFields(chart, SortType.enumSortType_YDSC, null, "");

      Assert.Equal(new[] { "Sales" }, chart.Series[0].OrderFields);
      Assert.Equal(new[] { "Cost" }, chart.Series[1].OrderFields);
      Assert.Equal(new[] { 1 }, chart.Series[1].OrderFieldsSortTypes);
    }

    [Fact]
    public void ACustomSortOrdersByTheCategoryAscending()
    {
      var chart = TwoSeriesChart();

      ChartUtils.UpdateOrderFields(chart, SortType.enumSortType_CUSTOM, "", "");

      Assert.Equal(new[] { "Region" }, chart.Series[0].OrderFields);
      Assert.Equal(new[] { 0 }, chart.Series[0].OrderFieldsSortTypes);
    }

    [Fact]
    public void TheSortIsReadBackFromTheOrderFieldsItWasWrittenInto()
    {
      var chart = TwoSeriesChart();

      ChartUtils.UpdateOrderFields(chart, SortType.enumSortType_XDSC, null, null);
      Assert.Equal(SortType.enumSortType_XDSC, ChartUtils.GetSortTypeFromCIM(chart));

      ChartUtils.UpdateOrderFields(chart, SortType.enumSortType_YASC, null, null);
      Assert.Equal(SortType.enumSortType_YASC, ChartUtils.GetSortTypeFromCIM(chart));
    }

    [Fact]
    public void AChartWithoutOrderFieldsHasNoKnownSort()
    {
      Assert.Equal(SortType.enumSortType_UNKNOWN, ChartUtils.GetSortTypeFromCIM(TwoSeriesChart()));
    }
  }
}
