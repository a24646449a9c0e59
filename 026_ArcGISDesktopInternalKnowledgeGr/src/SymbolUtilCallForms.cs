using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// 058's SymbolUtil.ApplySymbolColor in the form the type symbol update calls it, on the symbol.
  /// </summary>
  internal static class SymbolUtilCallForms
  {
    internal static void ApplySymbolColor(this CIMSymbol symbol, bool outline, CIMColor color)
      => SymbolUtil.ApplySymbolColor(symbol, outline, color);
  }
}
