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
  }
}
