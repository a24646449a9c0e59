/*
 * Tests UpdateOrderFields, which writes a sort into each series' order fields and sort types,
 * GetSortTypeFromCIM, which reads the sort back, and DragDropItem, which moves grid rows and their
 * matching property entries together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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

      // A descending value sort orders each series by its own second field, its value, rather than
      // by the shared category Region.
      Assert.Equal(new[] { "Sales" }, chart.Series[0].OrderFields);
      Assert.Equal(new[] { "Cost" }, chart.Series[1].OrderFields);
      // Descending is written as sort type 1, while the ascending custom sort below is written as
      // 0.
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
      // Each sort type must survive a write and read-back, including a switch from a category sort
      // to a value sort.
      Assert.Equal(SortType.enumSortType_XDSC, ChartUtils.GetSortTypeFromCIM(chart));

      ChartUtils.UpdateOrderFields(chart, SortType.enumSortType_YASC, null, null);
      Assert.Equal(SortType.enumSortType_YASC, ChartUtils.GetSortTypeFromCIM(chart));
    }

    private class Row : IDataGridInfo
    {
      public string Name { get; set; }
      public bool IsSelected { get; set; }
      public bool IsEditing { get; set; }
    }

    [Fact]
    public void RowsDraggedTogetherKeepTheirOwnProperties()
    {
      var rows = new ObservableCollection<Row>(new[] { "a", "b", "c", "d" }.Select(n => new Row { Name = n }));
      var properties = new[] { "a", "b", "c", "d" };
      var dragged = new List<IDataGridInfo> { rows[0], rows[1] };

      // Rows a and b are dropped at index 4, past the end, and the properties array is expected to
      // end up in the same order as the rows.
      Assert.True(ChartUtils.DragDropItem(Tuple.Create(dragged, (int?)4), rows, properties));

      Assert.Equal(rows.Select(r => r.Name), properties);
    }

    [Fact]
    public void AChartWithoutOrderFieldsHasNoKnownSort()
    {
      Assert.Equal(SortType.enumSortType_UNKNOWN, ChartUtils.GetSortTypeFromCIM(TwoSeriesChart()));
    }
  }
}
