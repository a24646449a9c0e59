using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The association views' default symbols (connectivity dashed, containment dotted, structural
  /// attachment dash-dotted) and the graphic that previews a symbol in the association settings.
  /// </summary>
  internal static class SymbolHelper
  {
    internal static CIMSymbol PreviousUtilityNetworkConnectivityAssociationSymbol_GetSymbol() =>
      SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(0, 112, 255), 1.5, SimpleLineStyle.Dash);

    internal static CIMSymbol PreviousUtilityNetworkContainmentAssociationSymbol_GetSymbol() =>
      SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(230, 0, 169), 1.5, SimpleLineStyle.Dot);

    internal static CIMSymbol UtilityNetworkAttachmentAssociationSymbol_GetSymbol() =>
      SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(56, 168, 0), 1.5, SimpleLineStyle.DashDot);

    /// <summary>
    /// The symbol drawn across a picture of width by height pixels at the dpi: a line graphic
    /// through the middle of the picture (in points), as the CIM XML that the overlay takes.
    /// </summary>
    internal static string GetPictureFromSymbol(CIMSymbol symbol, int width, int height, double dpi)
    {
      double toPoints = 72.0 / dpi;
      double middle = height * toPoints / 2;
      var line = ArcGIS.Core.Geometry.PolylineBuilderEx.CreatePolyline(new[]
      {
        ArcGIS.Core.Geometry.MapPointBuilderEx.CreateMapPoint(0, middle),
        ArcGIS.Core.Geometry.MapPointBuilderEx.CreateMapPoint(width * toPoints, middle)
      });
      var graphic = new CIMLineGraphic { Line = line, Symbol = symbol.MakeSymbolReference() };
      return ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic);
    }
  }
}
