using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>A reference to the symbol (what an element or a renderer holds); null for no symbol.</summary>
    public static CIMSymbolReference WrapSymbol(CIMSymbol symbol) => symbol == null ? null : new CIMSymbolReference { Symbol = symbol };

    /// <summary>A fully transparent white.</summary>
    public static CIMColor TransparentColor() => CIMColor.CreateRGBColor(255, 255, 255, 0);

    /// <summary>A solid stroke of the color and width (points).</summary>
    public static CIMSolidStroke DefaultStroke(CIMColor color, double width) => new CIMSolidStroke { Enable = true, Color = color, Width = width };

    /// <summary>A solid fill of the color.</summary>
    public static CIMSolidFill DefaultFill(CIMColor color) => DefaultSolidFill(color);

    /// <summary>A black text symbol of the size (points) in the default font.</summary>
    public static CIMTextSymbol CreateDefaultTextSymbol(double size)
    {
      var font = DefaultFontInfo;
      return string.IsNullOrEmpty(font?.FontName)
        ? SymbolFactory.Instance.ConstructTextSymbol(BlackColor(), size)
        : SymbolFactory.Instance.ConstructTextSymbol(BlackColor(), size, font.FontName, font.FontStyle);
    }
  }
}
