/*
 * Tests ApplyFormatStyle with a serialized ChartTheme and with a single axis-label size. The
 * theme's title, axis and data label text, palette, data label visibility and legend visibility
 * are expected to land on the chart. The return value reports whether the palette changed.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A chart's look saved as a theme file (as the theme gallery saves it) and read back when the
  // theme is applied to another chart's definition.
  public class ChartThemeTests
  {
    /// <summary>
    /// The bar series uses axis 1 as its vertical axis, and the test expects that axis, not axis 0,
    /// to take the theme's Y axis label size.
    /// </summary>
    private static CIMChart NewChart() => new CIMChart
    {
      GeneralProperties = new CIMChartGeneralProperties { TitleText = new CIMChartTextProperties { FontFamilyName = "Arial", FontSize = 12 } },
      Legend = new CIMChartLegend { Visible = true },
      Axes = new[] { new CIMChartAxis(), new CIMChartAxis(), new CIMChartAxis() },
      Series = new CIMChartSeries[] { new CIMChartBarSeries { VerticalAxis = 1 } },
    };

    [Fact]
    public async Task AThemeWrittenToItsFileIsReadBackIntoAChartsDefinition()
    {
      var theme = new ChartTheme
      {
        ThemeName = "Custom Theme 1",
        TitleText = new CIMChartTextProperties { FontFamilyName = "Tahoma", FontSize = 16, FontFillColor = CIMColor.CreateRGBColor(200, 0, 0) },
        AxisLabels = new CIMChartTextProperties { FontFamilyName = "Tahoma", FontSize = 9 },
        YAxisLabels = new CIMChartTextProperties { FontFamilyName = "Tahoma", FontSize = 11 },
        DataLabels = new CIMChartTextProperties { FontFamilyName = "Tahoma", FontSize = 8 },
        PaletteFixed = new CIMFixedColorRamp { Colors = new[] { CIMColor.CreateRGBColor(0, 0, 255), CIMColor.CreateRGBColor(0, 255, 0) } },
        DataLabelVisible = true,
        LegendVisible = false,
      };
      // The theme is passed on as its serialized XML string, the form held in a theme file.
      string themeFile = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theme);
      var chart = NewChart();

      bool paletteChanged = await ChartUtils.ApplyFormatStyle(chart, FormatElementType.enumElementType_Theme, FormatStyleType.enumStyleType_All, themeFile);

      // The chart started with no palette ramp, so applying the theme's two-colour palette counts
      // as a change.
      Assert.True(paletteChanged);
      Assert.Equal(2, ((CIMFixedColorRamp)chart.GeneralProperties.PaletteColorRamp).Colors.Length);
      Assert.Equal("Tahoma", chart.GeneralProperties.TitleText.FontFamilyName);
      Assert.Equal(16, chart.GeneralProperties.TitleText.FontSize);
      Assert.Equal(200, ((CIMRGBColor)chart.GeneralProperties.TitleText.FontFillColor).R);
      Assert.Equal(9, chart.Axes[0].LabelText.FontSize);
      Assert.Equal(11, chart.Axes[1].LabelText.FontSize);
      Assert.Equal(8, chart.Series[0].DataLabelText.FontSize);
      // DataLabelVisible true in the theme turns on the series' labels, and LegendVisible false
      // hides the legend that started out visible.
      Assert.True(chart.Series[0].ShowLabels);
      Assert.False(chart.Legend.Visible);
    }

    [Fact]
    public async Task AStyleOfTheAxisLabelsReachesEveryAxis()
    {
      var chart = NewChart();
      foreach (var axis in chart.Axes)
        axis.LabelText = new CIMChartTextProperties { FontSize = 10 };

      await ChartUtils.ApplyFormatStyle(chart, FormatElementType.enumElementType_AxisLabels, FormatStyleType.enumStyleType_TextSize, "14");

      // Every axis label, not just the first, is expected to move from 10 to 14.
      Assert.All(chart.Axes, axis => Assert.Equal(14, axis.LabelText.FontSize));
    }

    [Fact]
    public async Task AThemeWithOtherPaletteColorsChangesThePalette()
    {
      var chart = NewChart();
      chart.GeneralProperties.PaletteColorRamp = new CIMFixedColorRamp { Colors = new[] { CIMColor.CreateRGBColor(255, 0, 0) } };
      var theme = new ChartTheme { PaletteFixed = new CIMFixedColorRamp { Colors = new[] { CIMColor.CreateRGBColor(0, 0, 255) } } };
      string themeFile = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theme);

      // The chart's red palette differs from the theme's blue one, so the call is expected to
      // return true.
      Assert.True(await ChartUtils.ApplyFormatStyle(chart, FormatElementType.enumElementType_Theme, FormatStyleType.enumStyleType_All, themeFile));
    }
  }
}
