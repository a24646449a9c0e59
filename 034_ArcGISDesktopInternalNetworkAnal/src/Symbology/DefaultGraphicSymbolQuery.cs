using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  /// <summary>
  /// The location explore tool's default point symbols, one a location status, and their highlighted form.
  /// </summary>
  internal static class DefaultGraphicPointSymbolQuery
  {
    internal const double DefaultMarkerSize = 8;

    /// <summary>Green for a located point, yellow located but not on the closest edge, blue at the origin, red not located, grey undetermined.</summary>
    internal static CIMColor QueryDefaultColor(PointGraphicType graphicType) => graphicType switch
    {
      PointGraphicType.Located => ColorFactory.Instance.CreateRGBColor(0, 168, 0),
      PointGraphicType.LocatedOnNotClosest => ColorFactory.Instance.CreateRGBColor(255, 170, 0),
      PointGraphicType.LocatedAtOrigin => ColorFactory.Instance.CreateRGBColor(0, 112, 255),
      PointGraphicType.NotLocated => ColorFactory.Instance.CreateRGBColor(230, 0, 0),
      _ => ColorFactory.Instance.CreateRGBColor(156, 156, 156),
    };

    internal static CIMSymbolReference CreateDefaultSymbolReference(PointGraphicType graphicType) =>
      SymbolFactory.Instance.ConstructPointSymbol(QueryDefaultColor(graphicType), DefaultMarkerSize, SimpleMarkerStyle.Circle).MakeSymbolReference();

    /// <summary>
    /// The highlighted form of a marker: a copy a third larger drawn in the highlight colour under a copy of the marker itself.
    /// A null marker gives an empty array.
    /// </summary>
    internal static CIMVectorMarker[] CreateHighlightVectorMarkers(CIMVectorMarker vectorMarker, CIMColor highlightColor)
    {
      if (vectorMarker == null)
        return new CIMVectorMarker[0];

      var halo = vectorMarker.Clone();
      halo.Size = vectorMarker.Size * 4 / 3;
      foreach (var graphic in halo.MarkerGraphics ?? new CIMMarkerGraphic[0])
      {
        var symbol = graphic.Symbol as CIMMultiLayerSymbol;
        foreach (var symbolLayer in symbol?.SymbolLayers ?? new CIMSymbolLayer[0])
        {
          if (symbolLayer is CIMSolidFill fill)
            fill.Color = highlightColor;
          else if (symbolLayer is CIMSolidStroke stroke)
            stroke.Color = highlightColor;
        }
      }
      return new[] { halo, vectorMarker.Clone() };
    }
  }

  /// <summary>The location explore tool's default connector line symbol.</summary>
  internal static class DefaultGraphicLineSymbolQuery
  {
    internal static CIMSymbolReference CreateDefaultSymbolReference(LineGraphicType graphicType) =>
      SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(78, 78, 78), 1.5, SimpleLineStyle.Dash).MakeSymbolReference();

    /// <summary>Markers at both ends of the line.</summary>
    internal static CIMMarkerPlacement CreateDefaultMarkerPlacementAtExtremitiesOfLine() =>
      new CIMMarkerPlacementAtExtremities { ExtremityPlacement = ExtremityPlacement.Both, AngleToLine = true };
  }
}
