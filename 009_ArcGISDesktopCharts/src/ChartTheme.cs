using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Mapping;

// In the root namespace, where every reader of a theme file finds it (the charts, and the modules whose charts
// read their own themes, which do not import the charts' namespace).
namespace ArcGIS.Desktop
{
  /// <summary>
  /// The look of a chart saved as a theme (a .ctx file in a gallery folder): the text, line and fill
  /// properties of its parts and its palette, read from a chart and applied to others. The group
  /// entries (AxisLines, AxisLabels, AxisTitles) stand for every axis whose own entry is not set.
  /// </summary>
  public class ChartTheme
  {
    public string ThemeName { get; set; }

    public List<SeriesType> RelatedChartTypes { get; set; } = new List<SeriesType>();

    public bool UseExclude { get; set; } = true;

    public CIMChartFillSymbolProperties Background { get; set; }

    public CIMChartLineSymbolProperties GridLines { get; set; }

    public CIMChartLineSymbolProperties VerticalGridLines { get; set; }

    public CIMChartTextProperties TitleText { get; set; }

    public CIMChartTextProperties DescriptionText { get; set; }

    public CIMChartTextProperties LegendText { get; set; }

    public CIMChartTextProperties LegendTitle { get; set; }

    public bool LegendVisible { get; set; } = true;

    public CIMChartLineSymbolProperties AxisLines { get; set; }

    public CIMChartLineSymbolProperties XAxisLine { get; set; }

    public CIMChartLineSymbolProperties YAxisLine { get; set; }

    public CIMChartLineSymbolProperties YRightAxisLine { get; set; }

    public CIMChartTextProperties AxisLabels { get; set; }

    public CIMChartTextProperties XAxisLabels { get; set; }

    public CIMChartTextProperties YAxisLabels { get; set; }

    public CIMChartTextProperties YRightAxisLabels { get; set; }

    public CIMChartTextProperties AxisTitles { get; set; }

    public CIMChartTextProperties XAxisTitle { get; set; }

    public CIMChartTextProperties YAxisTitle { get; set; }

    public CIMChartTextProperties YRightAxisTitle { get; set; }

    public CIMChartTextProperties DataLabels { get; set; }

    public CIMChartTextProperties YRightDataLabels { get; set; }

    public bool DataLabelVisible { get; set; }

    public CIMChartTextProperties GuideLabels { get; set; }

    public CIMChartTextProperties YRightGuideLabels { get; set; }

    public CIMChartLineSymbolProperties MovingAverageLine { get; set; }

    public CIMChartLineSymbolProperties HistoMeanLine { get; set; }

    public CIMChartLineSymbolProperties HistoMedianLine { get; set; }

    public CIMChartLineSymbolProperties HistoStdDevLine { get; set; }

    public CIMChartLineSymbolProperties HistoDistributionLine { get; set; }

    public CIMChartLineSymbolProperties ScatterTrendLine { get; set; }

    public CIMChartTextProperties RSquareText { get; set; }

    public CIMChartLineSymbolProperties SelectionLine { get; set; }

    public CIMChartLineSymbolProperties MiniChartOutline { get; set; }

    public CIMChartTextProperties MiniChartTitle { get; set; }

    public bool RingLabelVisible { get; set; }

    public bool WedgeLabelVisible { get; set; }

    public CIMChartTextProperties WedgeLabels { get; set; }

    public CIMFixedColorRamp PaletteFixed { get; set; }

    public CIMMultipartColorRamp PaletteMultipart { get; set; }

    public CIMRandomHSVColorRamp PaletteRandomHSV { get; set; }

    /// <summary>
    /// A theme can be drawn (and applied) only with the background, grid lines and title text
    /// that its preview shows.
    /// </summary>
    public bool isValid()
    {
      return Background != null && GridLines != null && TitleText != null;
    }

    /// <summary>
    /// Themes saved before the axes had entries of their own hold only the group entries: each
    /// axis takes the group entry, so the theme reads as one of the current version.
    /// </summary>
    public void UpdateThemeVerison()
    {
      XAxisLine ??= AxisLines;
      YAxisLine ??= AxisLines;
      YRightAxisLine ??= AxisLines;
      XAxisLabels ??= AxisLabels;
      YAxisLabels ??= AxisLabels;
      YRightAxisLabels ??= AxisLabels;
      XAxisTitle ??= AxisTitles;
      YAxisTitle ??= AxisTitles;
      YRightAxisTitle ??= AxisTitles;
      YRightDataLabels ??= DataLabels;
      YRightGuideLabels ??= GuideLabels;
    }

    /// <summary>
    /// The color as a brush; a color that has no RGB form draws nothing.
    /// </summary>
    public static Brush FromCIMColorToBrush(CIMColor color)
    {
      CIMRGBColor rgb = ColorFactory.Instance.ConvertToRGB(color);
      if (rgb == null)
        return Brushes.Transparent;
      return new SolidColorBrush(Color.FromArgb((byte)(rgb.Alpha * 255 / 100), (byte)rgb.R, (byte)rgb.G, (byte)rgb.B));
    }

    /// <summary>
    /// The line's color and dashes at the width given (the preview's, not the line's own).
    /// </summary>
    public static Pen FromLinePropertiesToPen(CIMChartLineSymbolProperties lineProperties, double width)
    {
      var pen = new Pen(FromCIMColorToBrush(lineProperties?.Color), width);
      switch (lineProperties?.Style)
      {
        case ChartLineDashStyle.Dot:
          pen.DashStyle = DashStyles.Dot;
          break;
        case ChartLineDashStyle.Dash:
        case ChartLineDashStyle.LongDash:
          pen.DashStyle = DashStyles.Dash;
          break;
        case ChartLineDashStyle.DashDot:
        case ChartLineDashStyle.LongDashDot:
          pen.DashStyle = DashStyles.DashDot;
          break;
      }
      return pen;
    }

    public static Typeface FromTextPropertiesToTypeface(CIMChartTextProperties textProperties)
    {
      return new Typeface(new FontFamily(textProperties.FontFamilyName),
        textProperties.FontItalic ? FontStyles.Italic : FontStyles.Normal,
        textProperties.FontWeight == ChartFontWeight.Bold ? FontWeights.Bold : (textProperties.FontWeight == ChartFontWeight.Lighter ? FontWeights.Light : FontWeights.Normal),
        FontStretches.Normal);
    }
  }
}
