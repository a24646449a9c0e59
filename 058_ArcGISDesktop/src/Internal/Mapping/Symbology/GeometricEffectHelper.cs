using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The geometry a symbol layer draws: the symbol's geometry type, then each geometric effect of the
  /// symbol and of the layer in turn (an effect that draws an area, like a buffer, makes a polygon; a
  /// radial makes a line; the others keep the type).
  /// </summary>
  public static class GeometricEffectHelper
  {
    public static mitaDorType GeometryTypeFromSymbol(CIMMultiLayerSymbol symbol) => symbol switch
    {
      CIMPointSymbol => mitaDorType.mitaDorPoint,
      CIMLineSymbol => mitaDorType.mitaDorPolyline,
      CIMPolygonSymbol => mitaDorType.mitaDorPolygon,
      _ => mitaDorType.mitaDorNull
    };

    /// <summary>The symbol's effects, then the layer's.</summary>
    public static List<CIMGeometricEffect> GetEffects(CIMMultiLayerSymbol symbol, CIMSymbolLayer layer)
    {
      var effects = new List<CIMGeometricEffect>();
      if (symbol?.Effects != null)
        effects.AddRange(symbol.Effects);
      if (layer?.Effects != null)
        effects.AddRange(layer.Effects);
      return effects;
    }

    public static mitaDorType EffectChainOutputType(List<CIMGeometricEffect> effects, mitaDorType inputType)
    {
      var type = inputType;
      foreach (var effect in effects)
      {
        if (effect is CIMGeometricEffectBuffer or CIMGeometricEffectEnclosingPolygon or CIMGeometricEffectDonut
          or CIMGeometricEffectTaperedPolygon or CIMGeometricEffectRegularPolygon or CIMGeometricEffectArrow
          or CIMGeometricEffectCircularSector)
          type = mitaDorType.mitaDorPolygon;
        else if (effect is CIMGeometricEffectRadial)
          type = mitaDorType.mitaDorPolyline;
      }
      return type;
    }

    public static bool IsPolygon(mitaDorType type) => type == mitaDorType.mitaDorPolygon || type == mitaDorType.mitaDorEnvelope;

    public static bool IsPolycurve(mitaDorType type) => type == mitaDorType.mitaDorPolyline || IsPolygon(type);
  }
}
