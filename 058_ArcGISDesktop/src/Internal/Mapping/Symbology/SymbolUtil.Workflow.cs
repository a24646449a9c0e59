using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// A fill of parallel solid lines of the colour (one point wide), turned by rotation degrees and
    /// spacing points apart; the workflow's areas of interest are drawn with it.
    /// </summary>
    public static CIMHatchFill DefaultHatchFill(CIMColor color, double rotation = 45, double spacing = 5) => new CIMHatchFill
    {
      Enable = true,
      Rotation = rotation,
      Separation = spacing,
      LineSymbol = new CIMLineSymbol
      {
        SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke { Enable = true, Color = color, Width = 1 } }
      }
    };
  }
}
