using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Reads and changes the color and size of a CIM symbol through its layers: the fills of a
  /// polygon symbol, the strokes of a line symbol, the markers of a point symbol (and the symbols
  /// of their graphics or characters), and the fill of a text symbol. Layers whose color is locked
  /// keep their color.
  /// </summary>
  public static partial class SymbolExtensionMethods
  {
    /// <summary>A reference to the symbol, as renderers and graphics hold it.</summary>
    public static CIMSymbolReference MakeSymbolReference(this CIMSymbol symbol) => new CIMSymbolReference { Symbol = symbol };

    /// <summary>Sets the color of every unlocked color-bearing layer of the symbol.</summary>
    public static void SetColor(this CIMSymbol symbol, CIMColor color)
    {
      switch (symbol)
      {
        case CIMTextSymbol text:
          text.Symbol?.SetColor(color);
          break;
        case CIMPointSymbol point:
          foreach (var marker in Layers(point).OfType<CIMMarker>().Where(m => !m.ColorLocked))
            SetMarkerColor(marker, color);
          break;
        case CIMLineSymbol line:
          foreach (var stroke in Layers(line).OfType<CIMSolidStroke>().Where(s => !s.ColorLocked))
            stroke.Color = color;
          break;
        case CIMPolygonSymbol polygon:
          foreach (var layer in Layers(polygon).Where(l => !l.ColorLocked))
          {
            if (layer is CIMSolidFill fill) fill.Color = color;
            else if (layer is CIMHatchFill hatch) hatch.LineSymbol?.SetColor(color);
            else if (layer is CIMWaterFill water) water.Color = color;
          }
          break;
      }
    }

    private static void SetMarkerColor(CIMMarker marker, CIMColor color)
    {
      if (marker is CIMCharacterMarker character)
        character.Symbol?.SetColor(color);
      else if (marker is CIMVectorMarker vector)
        foreach (var graphic in vector.MarkerGraphics ?? new CIMMarkerGraphic[0])
          graphic.Symbol?.SetColor(color);
    }

    /// <summary>The color of the symbol's first color-bearing layer; null if it has none.</summary>
    public static CIMColor GetColor(this CIMSymbol symbol)
    {
      switch (symbol)
      {
        case CIMTextSymbol text:
          return text.Symbol?.GetColor();
        case CIMPointSymbol point:
          foreach (var marker in Layers(point).OfType<CIMMarker>())
          {
            CIMColor c = marker is CIMCharacterMarker character ? character.Symbol?.GetColor()
              : (marker as CIMVectorMarker)?.MarkerGraphics?.Select(g => g.Symbol?.GetColor()).FirstOrDefault(x => x != null);
            if (c != null) return c;
          }
          return null;
        case CIMLineSymbol line:
          return Layers(line).OfType<CIMSolidStroke>().FirstOrDefault()?.Color;
        case CIMPolygonSymbol polygon:
          foreach (var layer in Layers(polygon))
          {
            if (layer is CIMSolidFill fill) return fill.Color;
            if (layer is CIMHatchFill hatch) return hatch.LineSymbol?.GetColor();
            if (layer is CIMWaterFill water) return water.Color;
          }
          // a symbol of outlines alone reads as the outline color
          return Layers(polygon).OfType<CIMSolidStroke>().FirstOrDefault()?.Color;
      }
      return null;
    }

    /// <summary>Sets the color of the outlines (strokes) of a polygon symbol.</summary>
    public static void SetOutlineColor(this CIMPolygonSymbol symbol, CIMColor color)
    {
      foreach (var stroke in Layers(symbol).OfType<CIMSolidStroke>())
        stroke.Color = color;
    }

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
