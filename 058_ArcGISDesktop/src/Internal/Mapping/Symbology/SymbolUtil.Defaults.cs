using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    public static CIMColor BlackColor() => ColorFactory.Instance.BlackRGB;

    /// <summary>A circle marker of the default size in the color.</summary>
    public static CIMPointSymbol DefaultPointSymbol(CIMColor color) => SymbolFactory.Instance.ConstructPointSymbol(color, SymbolFactory.Instance.DefaultSize);

    /// <summary>A solid line of the default width in the color.</summary>
    public static CIMLineSymbol DefaultLineSymbol(CIMColor color) => SymbolFactory.Instance.ConstructLineSymbol(color);
  }
}
