using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The marker shapes that the charts' symbol pickers offer, in their CIM form as ShapeAsCircle and
  /// ShapeAsSquare give them: the simple marker shapes of the symbol factory (frame -10 to 10), the
  /// tick a vertical polyline.
  /// </summary>
  public static partial class SymbolUtil
  {
    private static ArcGIS.Core.Internal.CIM.Geometry ShapeAs(SimpleMarkerStyle style) =>
      CIMGeomertyHelper.ToCIMGeometry(SymbolFactory.Instance.ConstructMarkerShape(style));

    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsTriangle() => ShapeAs(SimpleMarkerStyle.Triangle);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsRoundedSquare() => ShapeAs(SimpleMarkerStyle.RoundedSquare);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsRoundedTriangle() => ShapeAs(SimpleMarkerStyle.RoundedTriangle);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsPushpin() => ShapeAs(SimpleMarkerStyle.Pushpin);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsDiamond() => ShapeAs(SimpleMarkerStyle.Diamond);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsStar() => ShapeAs(SimpleMarkerStyle.Star);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsCross() => ShapeAs(SimpleMarkerStyle.Cross);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsRectangle() => ShapeAs(SimpleMarkerStyle.Rectangle);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsRoundedRectangle() => ShapeAs(SimpleMarkerStyle.RoundedRectangle);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsHexagon() => ShapeAs(SimpleMarkerStyle.Hexagon);
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsStretchedHexagon() => ShapeAs(SimpleMarkerStyle.StretchedHexagon);

    /// <summary>A 10 by 5 rectangle with its corners cut off.</summary>
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsDiscoRectangle() =>
      CIMGeomertyHelper.ToCIMGeometry(PolygonBuilder.CreatePolygon(new[] { (-10, 3), (-8, 5), (8, 5), (10, 3), (10, -3), (8, -5), (-8, -5), (-10, -3) }
        .Select(p => new Coordinate2D(p.Item1, p.Item2))));

    /// <summary>The tick: a vertical line from -5 to 5.</summary>
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsTick() =>
      CIMGeomertyHelper.ToCIMGeometry(PolylineBuilder.CreatePolyline(new[] { new Coordinate2D(0, -5), new Coordinate2D(0, 5) }));
  }
}
