using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    public static CIMColor WhiteColor() => CIMColor.CreateRGBColor(255, 255, 255);

    /// <summary>An enabled solid fill of the color.</summary>
    public static CIMSolidFill DefaultSolidFill(CIMColor color) => new CIMSolidFill { Enable = true, Color = color };

    /// <summary>
    /// Adds to colors the colors of the symbol as ApplySymbolColor sets them: with outline its
    /// outline strokes', else its fills' (a line symbol's strokes'), going into the graphics of
    /// vector markers and the symbols of character markers.
    /// </summary>
    public static void GetSymbolColor(CIMSymbol symbol, bool outline, List<CIMColor> colors)
    {
      if ((symbol as CIMMultiLayerSymbol)?.SymbolLayers is not { } layers)
        return;
      bool strokes = outline || symbol is CIMLineSymbol;
      foreach (var layer in layers)
      {
        if (layer is CIMSolidStroke stroke && strokes)
          colors.Add(stroke.Color);
        else if (layer is CIMSolidFill fill && !outline)
          colors.Add(fill.Color);
        else if (layer is CIMVectorMarker { MarkerGraphics: { } graphics })
          foreach (var graphic in graphics)
            GetSymbolColor(graphic.Symbol, outline, colors);
        else if (layer is CIMCharacterMarker character)
          GetSymbolColor(character.Symbol, outline, colors);
      }
    }
 
    /// <summary>The first color GetSymbolColor finds in the symbol, or null.</summary>
    public static CIMColor GetColor(CIMSymbol symbol, bool outline = false)
    {
      var colors = new List<CIMColor>();
      GetSymbolColor(symbol, outline, colors);
      return colors.Count > 0 ? colors[0] : null;
    }

    /// <summary>Sets the color on the layers whose colors GetSymbolColor reads.</summary>
    public static void ApplySymbolColor(CIMSymbol symbol, bool outline, CIMColor color)
    {
      if ((symbol as CIMMultiLayerSymbol)?.SymbolLayers is not { } layers)
        return;
      bool strokes = outline || symbol is CIMLineSymbol;
      foreach (var layer in layers)
      {
        if (layer is CIMSolidStroke stroke && strokes)
          stroke.Color = color;
        else if (layer is CIMSolidFill fill && !outline)
          fill.Color = color;
        else if (layer is CIMVectorMarker { MarkerGraphics: { } graphics })
          foreach (var graphic in graphics)
            ApplySymbolColor(graphic.Symbol, outline, color);
        else if (layer is CIMCharacterMarker character)
          ApplySymbolColor(character.Symbol, outline, color);
      }
    }
  }
}
