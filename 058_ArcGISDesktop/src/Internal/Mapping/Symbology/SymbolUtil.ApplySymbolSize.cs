using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>Sets the symbol's size in place (its markers' size, its strokes' width, its text's height).</summary>
    public static void ApplySymbolSize(CIMSymbol symbol, double size) => symbol?.SetSize(size);
  }
}
