/*
 * Tests QueryFormatStyle and ApplyFormatStyle on axis labels: sizes that differ are joined with
 * semicolons in axis order, and sizes that agree come back as one value.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A chart element's format as the ribbon's size box reads it back from the chart's definition.
  public class ChartFormatStyleTests
  {
    [Fact]
    public async Task TheAxisLabelSizesReadBackOneValueWhenTheyAgreeAndOneALabelWhenNot()
    {
      var chart = new CIMChart
      {
        Axes = new[]
        {
          new CIMChartAxis { LabelText = new CIMChartTextProperties { FontSize = 9 } },
          new CIMChartAxis { LabelText = new CIMChartTextProperties { FontSize = 12 } },
        },
      };
      var labels = FormatElementType.enumElementType_AxisLabels;

      // Sizes 9 and 12 differ, so both come back as "9;12" in axis order.
      Assert.Equal("9;12", await ChartUtils.QueryFormatStyle(chart, labels, FormatStyleType.enumStyleType_TextSize));

      await ChartUtils.ApplyFormatStyle(chart, labels, FormatStyleType.enumStyleType_TextSize, "10");
      // Applying "10" sets every axis label to 10, so the query collapses to one value.
      Assert.Equal("10", await ChartUtils.QueryFormatStyle(chart, labels, FormatStyleType.enumStyleType_TextSize));
      // No width is expected for axis labels, so this query returns null.
      Assert.Null(await ChartUtils.QueryFormatStyle(chart, labels, FormatStyleType.enumStyleType_Width));
    }

    [Fact]
    public async Task ASizeListShorterThanTheLabelsGivesTheRestItsFirstSize()
    {
      var chart = new CIMChart
      {
        Axes = new[]
        {
          new CIMChartAxis { LabelText = new CIMChartTextProperties { FontSize = 8 } },
          new CIMChartAxis { LabelText = new CIMChartTextProperties { FontSize = 8 } },
          new CIMChartAxis { LabelText = new CIMChartTextProperties { FontSize = 8 } },
        },
      };
      var labels = FormatElementType.enumElementType_AxisLabels;

      // Two sizes for three axes: the first two take 9 and 12, and the third falls back to the
      // list's first size, 9.
      await ChartUtils.ApplyFormatStyle(chart, labels, FormatStyleType.enumStyleType_TextSize, "9;12");

      Assert.Equal("9;12;9", await ChartUtils.QueryFormatStyle(chart, labels, FormatStyleType.enumStyleType_TextSize));
    }
  }
}
