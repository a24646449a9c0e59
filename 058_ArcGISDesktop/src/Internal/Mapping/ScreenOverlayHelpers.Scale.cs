using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class ScreenOverlayHelpers
  {
    /// <summary>
    /// Scales the size of the screen graphic's symbol by the spatial reference's scale factor times
    /// the factor (an export to another size than the view's keeps the overlays' size on screen).
    /// </summary>
    public static void ScaleGraphicSymbol(CIMAnimationScreenGraphic screenGraphic, double spatialReferenceSF, double factor)
    {
      var symbol = screenGraphic?.Graphic?.Symbol?.Symbol;
      if (symbol == null)
        return;
      symbol.SetSize(symbol.GetSize() * spatialReferenceSF * factor);
    }
  }
}
