using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Reads and changes the color and size of a CIM symbol through its layers: the color as SymbolUtil
  /// reads and sets it, the size of the markers of a point symbol, the strokes of another symbol and
  /// the height of a text symbol.
  /// </summary>
  public static partial class SymbolExtensionMethods
  {
    /// <summary>A reference to the symbol, as renderers and graphics hold it.</summary>
    public static CIMSymbolReference MakeSymbolReference(this CIMSymbol symbol) => new CIMSymbolReference { Symbol = symbol };

    /// <summary>Sets the color of the symbol's fills (a line symbol's strokes, a text symbol's fill symbol's), as SymbolUtil.ApplySymbolColor sets it.</summary>
    public static void SetColor(this CIMSymbol symbol, CIMColor color) => SymbolUtil.ApplySymbolColor(FillSymbol(symbol), false, color);

    /// <summary>The first color SetColor sets in the symbol (SymbolUtil.GetColor); null if it has none.</summary>
    public static CIMColor GetColor(this CIMSymbol symbol) => SymbolUtil.GetColor(FillSymbol(symbol), false);

    /// <summary>Sets the color of the outlines (strokes) of a polygon symbol.</summary>
    public static void SetOutlineColor(this CIMPolygonSymbol symbol, CIMColor color) => SymbolUtil.ApplySymbolColor(symbol, true, color);

    private static CIMSymbol FillSymbol(CIMSymbol symbol) => symbol is CIMTextSymbol text ? text.Symbol : symbol;

    /// <summary>
    /// Sets the size: the size of the markers of a point symbol, the width of the strokes of a line
    /// symbol or of the outlines of a polygon symbol, the height of a text symbol.
    /// </summary>
    public static void SetSize(this CIMSymbol symbol, double size)
    {
      switch (symbol)
      {
        case CIMTextSymbol text:
          text.Height = size;
          break;
        case CIMPointSymbol point:
          foreach (var marker in Layers(point).OfType<CIMMarker>())
            marker.Size = size;
          break;
        case CIMMultiLayerSymbol multiLayer:
          foreach (var stroke in Layers(multiLayer).OfType<CIMStroke>())
            stroke.Width = size;
          break;
      }
    }

    /// <summary>The size that SetSize sets: the height of a text symbol, the largest marker of a point symbol, the widest stroke of another symbol; 0 for none.</summary>
    public static double GetSize(this CIMSymbol symbol) => symbol switch
    {
      CIMTextSymbol text => text.Height,
      CIMPointSymbol point => Layers(point).OfType<CIMMarker>().Select(m => m.Size).DefaultIfEmpty(0).Max(),
      CIMMultiLayerSymbol multiLayer => Layers(multiLayer).OfType<CIMStroke>().Select(s => s.Width).DefaultIfEmpty(0).Max(),
      _ => 0,
    };

    /// <summary>Whether the symbol's sizes are in map units instead of points.</summary>
    public static void SetRealWorldUnits(this CIMSymbol symbol, bool useRealWorldUnits)
    {
      if (symbol is CIMMultiLayerSymbol multiLayer)
        multiLayer.UseRealWorldSymbolSizes = useRealWorldUnits;
    }

    private static IEnumerable<CIMSymbolLayer> Layers(CIMMultiLayerSymbol symbol) =>
      symbol.SymbolLayers?.Where(l => l != null) ?? Enumerable.Empty<CIMSymbolLayer>();
  }
}
