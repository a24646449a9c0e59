using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class SymbolExtensionMethods
  {
    /// <summary>The color of the first outline (stroke) of a polygon symbol, the one SetOutlineColor sets; null if it has none.</summary>
    public static CIMColor GetOutlineColor(this CIMPolygonSymbol symbol) => SymbolUtil.GetColor(symbol, true);
  }
}
