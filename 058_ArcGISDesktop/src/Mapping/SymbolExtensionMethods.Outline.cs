using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class SymbolExtensionMethods
  {
    /// <summary>The color of the first outline (stroke) of a polygon symbol, the one SetOutlineColor sets; null if it has none.</summary>
    public static CIMColor GetOutlineColor(this CIMPolygonSymbol symbol) =>
      Layers(symbol).OfType<CIMSolidStroke>().FirstOrDefault()?.Color;
  }
}
