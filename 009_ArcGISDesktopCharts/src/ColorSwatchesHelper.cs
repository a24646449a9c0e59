using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

// Written for this repo from its callers (the first commit lacks it): the colour swatch of a chart
// element, showing the colour of a symbol, or for a font swatch of the element's text settings.
namespace ArcGIS.Desktop.Charts
{
  /// <summary>The chart elements whose swatch the scatter plot and profile pages show.</summary>
  internal enum ColorSwatchesType
  {
    TrendLine,
    PointSymbol,
  }

  internal class ColorSwatchesHelper : PropertyChangedBase
  {
    private CIMSymbol _colorSwatchesSymbol;
    private CIMChartTextProperties _textProps;

    /// <summary>Without an image type the swatch is drawn as the kind of symbol it is given.</summary>
    public ColorSwatchesHelper(CIMSymbol symbol, ColorSwatchesImageType imageType = ColorSwatchesImageType.None)
    {
      _colorSwatchesSymbol = symbol;
      ImageType = imageType != ColorSwatchesImageType.None ? imageType : symbol switch
      {
        CIMLineSymbol => ColorSwatchesImageType.Line,
        CIMPolygonSymbol => ColorSwatchesImageType.Fill,
        CIMPointSymbol => ColorSwatchesImageType.Marker,
        _ => ColorSwatchesImageType.None
      };
    }

    /// <summary>The swatch of a trend line (a line) or of the point symbols (a marker), with its symbol.</summary>
    public ColorSwatchesHelper(ColorSwatchesType type, CIMSymbol symbol)
      : this(symbol, type == ColorSwatchesType.TrendLine ? ColorSwatchesImageType.Line : ColorSwatchesImageType.Marker)
    {
    }

    public ColorSwatchesImageType ImageType { get; }

    public CIMSymbol ColorSwatchesSymbol
    {
      get => _colorSwatchesSymbol;
      set => SetProperty(ref _colorSwatchesSymbol, value, () => ColorSwatchesSymbol);
    }

    public CIMChartTextProperties TextProps
    {
      get => _textProps;
      set => SetProperty(ref _textProps, value, () => TextProps);
    }

    /// <summary>
    /// A 16x16 swatch of a data label's text settings: an "A" in the font's family, weight and fill colour
    /// (none without settings).
    /// </summary>
    public static System.Windows.Media.ImageSource CreateTextSymbolImage(CIMChartTextProperties textProps)
    {
      if (textProps == null)
        return null;
      var typeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(textProps.FontFamilyName ?? "Segoe UI"),
        System.Windows.FontStyles.Normal, textProps.FontWeight == ChartFontWeight.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
        System.Windows.FontStretches.Normal);
      var brush = textProps.FontFillColor == null ? System.Windows.Media.Brushes.Black : ChartTheme.FromCIMColorToBrush(textProps.FontFillColor);
      var text = new System.Windows.Media.FormattedText("A", System.Globalization.CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
        typeface, 14, brush, 1.0);
      var drawing = new System.Windows.Media.DrawingGroup();
      drawing.Children.Add(new System.Windows.Media.GeometryDrawing(System.Windows.Media.Brushes.Transparent, null,
        new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(0, 0, 16, 16))));
      drawing.Children.Add(new System.Windows.Media.GeometryDrawing(brush, null, text.BuildGeometry(new System.Windows.Point((16 - text.Width) / 2, (16 - text.Height) / 2))));
      var img = new System.Windows.Media.DrawingImage(drawing);
      img.Freeze();
      return img;
    }
  }
}
