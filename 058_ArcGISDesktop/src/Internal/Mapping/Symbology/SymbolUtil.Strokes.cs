using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>A solid stroke of the color, 1 point wide.</summary>
    public static CIMSolidStroke DefaultStroke(CIMColor color) => DefaultStroke(color, 1);

    /// <summary>Sets the transparency (percent) of the colors that GetSymbolColor reads.</summary>
    public static void ApplySymbolTransparency(CIMSymbol symbol, bool outline, float transparency)
    {
      var colors = new List<CIMColor>();
      GetSymbolColor(symbol, outline, colors);
      foreach (var color in colors)
        color?.SetAlphaValue(100 - transparency);
    }
  }
}
