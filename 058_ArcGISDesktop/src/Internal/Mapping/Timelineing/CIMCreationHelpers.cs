using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
  /// <summary>The CIM pieces that a timeline's time span symbology is made of.</summary>
  internal static partial class CIMCreationHelpers
  {
    /// <summary>A solid line of the color, one, two or three points wide for a thin, normal or thick time span.</summary>
    internal static CIMLineSymbol GetCIMLineSymbol(CIMColor color, TimelineTimespanSymbology_Thickness thickness) =>
      SymbolFactory.Instance.ConstructLineSymbol(color, thickness switch
      {
        TimelineTimespanSymbology_Thickness.Thin => 1,
        TimelineTimespanSymbology_Thickness.Thick => 3,
        _ => 2,
      });

    /// <summary>A random ramp over every hue, of middling saturation and full value, opaque.</summary>
    internal static CIMColorRamp GetBasicRandomColorRamp() => new CIMRandomHSVColorRamp
    {
      MinH = 0,
      MaxH = 360,
      MinS = 40,
      MaxS = 80,
      MinV = 90,
      MaxV = 100,
      MinAlpha = 100,
      MaxAlpha = 100,
    };
  }
}
