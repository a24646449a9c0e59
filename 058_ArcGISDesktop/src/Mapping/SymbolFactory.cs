using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Builds the CIM symbols the code draws with: markers of the simple marker shapes or of a font
  /// character, point, line, polygon and text symbols, strokes and fills. Marker shapes are drawn in
  /// a frame of -10 to 10 on both axes; the marker's size scales the frame.
  /// </summary>
  public sealed partial class SymbolFactory
  {
    private const double FrameHalf = 10;
    private static readonly Lazy<SymbolFactory> _instance = new Lazy<SymbolFactory>(() => new SymbolFactory());

    private SymbolFactory() { }

    /// <summary>The single instance.</summary>
    public static SymbolFactory Instance => _instance.Value;

    /// <summary>Size of a marker when none is given, in points.</summary>
    public double DefaultSize => 10;

    /// <summary>Width of a stroke when none is given, in points.</summary>
    public double DefaultWidth => 1;

    /// <summary>A black circle of the default size.</summary>
    public CIMPointSymbol DefaultPointSymbol => ConstructPointSymbol(ColorFactory.Instance.BlackRGB, DefaultSize, SimpleMarkerStyle.Circle);

    /// <summary>A solid black line of the default width.</summary>
    public CIMLineSymbol DefaultLineSymbol => ConstructLineSymbol(ColorFactory.Instance.BlackRGB, DefaultWidth, SimpleLineStyle.Solid);

    /// <summary>A grey fill with a black outline of the default width.</summary>
    public CIMPolygonSymbol DefaultPolygonSymbol => ConstructPolygonSymbol(ColorFactory.Instance.GreyRGB, SimpleFillStyle.Solid, ConstructStroke(ColorFactory.Instance.BlackRGB));

    #region Markers and point symbols

    /// <summary>A marker of one of the simple shapes, filled with the color.</summary>
    public CIMMarker ConstructMarker(CIMColor color, double size, SimpleMarkerStyle markerStyle) =>
      ConstructMarker(color, size, ConstructMarkerShape(markerStyle));

    /// <summary>A marker of the given shape, filled with the color.</summary>
    public CIMMarker ConstructMarker(CIMColor color, double size, Polygon markerShape) =>
      ShapeMarker(new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { ConstructSolidFill(color) } }, size, markerShape);

    /// <summary>A marker of the given shape drawn with the polygon symbol.</summary>
    public CIMMarker ConstructMarker(CIMPolygonSymbol polygonSymbol, double size, Polygon markerShape) =>
      ShapeMarker(polygonSymbol, size, markerShape);

    /// <summary>A marker of the given shape drawn by its outline only.</summary>
    public CIMMarker ConstructMarker(CIMStroke outline, double size, Polygon markerShape) =>
      ShapeMarker(new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { outline } }, size, markerShape);

    /// <summary>A marker that draws one character of a font, filled with the color.</summary>
    public CIMMarker ConstructMarker(int characterIndex, string fontFamily, string fontStyle, int size, CIMColor color) =>
      new CIMCharacterMarker
      {
        CharacterIndex = characterIndex,
        FontFamilyName = fontFamily,
        FontStyleName = fontStyle,
        Size = size,
        ScaleX = 1,
        Symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { ConstructSolidFill(color) } },
      };

    private static CIMMarker ShapeMarker(CIMPolygonSymbol symbol, double size, Polygon markerShape) =>
      new CIMVectorMarker
      {
        Size = size,
        Frame = EnvelopeBuilderEx.CreateEnvelope(-FrameHalf, -FrameHalf, FrameHalf, FrameHalf),
        MarkerGraphics = new[] { new CIMMarkerGraphic { Geometry = markerShape, Symbol = symbol } },
        ScaleSymbolsProportionally = true,
        RespectFrame = true,
      };

    /// <summary>The outline of a simple marker shape in the marker frame (-10 to 10).</summary>
    public Polygon ConstructMarkerShape(SimpleMarkerStyle markerStyle) =>
      PolygonBuilderEx.CreatePolygon(ShapeOutline(markerStyle).Select(p => new Coordinate2D(p.x, p.y)).ToList());

    private static IEnumerable<(double x, double y)> ShapeOutline(SimpleMarkerStyle style)
    {
      const double r = FrameHalf;
      switch (style)
      {
        case SimpleMarkerStyle.Square: return Rect(r, r, 0);
        case SimpleMarkerStyle.RoundedSquare: return Rect(r, r, r / 4);
        case SimpleMarkerStyle.Rectangle: return Rect(r, r / 2, 0);
        case SimpleMarkerStyle.RoundedRectangle: return Rect(r, r / 2, r / 8);
        case SimpleMarkerStyle.Rod: return Rect(r / 4, r, 0);
        case SimpleMarkerStyle.RaceTrack: return Rect(r, r / 2, r / 2);
        case SimpleMarkerStyle.Diamond: return new[] { (0.0, r), (r, 0.0), (0.0, -r), (-r, 0.0) };
        case SimpleMarkerStyle.Triangle: return new[] { (0.0, r), (r, -r), (-r, -r) };
        case SimpleMarkerStyle.RoundedTriangle: return Rounded(new[] { (0.0, r), (r, -r), (-r, -r) }, r / 5);
        case SimpleMarkerStyle.RightTriangle: return new[] { (-r, r), (r, -r), (-r, -r) };
        case SimpleMarkerStyle.Hexagon: return Polar(6, i => r, 0);
        case SimpleMarkerStyle.StretchedHexagon: return new[] { (-r, 0.0), (-r / 2, r / 2), (r / 2, r / 2), (r, 0.0), (r / 2, -r / 2), (-r / 2, -r / 2) };
        case SimpleMarkerStyle.Star: return Polar(10, i => i % 2 == 0 ? r : r * 0.4, 90);
        case SimpleMarkerStyle.Cross: return Cross(r, r / 3, 0);
        case SimpleMarkerStyle.X: return Cross(r, r / 3, 45);
        case SimpleMarkerStyle.HalfCircle: return Arc(0, 0, r, 0, 180, 24);
        case SimpleMarkerStyle.Cloud: return Polar(72, i => r * (0.85 + 0.15 * Math.Abs(Math.Cos(i * Math.PI * 6 / 72))), 0);
        case SimpleMarkerStyle.Pushpin: return Arc(0, r / 3, r * 2 / 3, -30, 210, 24).Append((0.0, -r));
        default: return Polar(36, i => r, 0);
      }
    }

    private static IEnumerable<(double, double)> Polar(int n, Func<int, double> radius, double startDegrees) =>
      Enumerable.Range(0, n).Select(i =>
      {
        double a = (startDegrees - 360.0 * i / n) * Math.PI / 180;
        return (radius(i) * Math.Cos(a), radius(i) * Math.Sin(a));
      });

    private static IEnumerable<(double, double)> Arc(double cx, double cy, double radius, double fromDegrees, double toDegrees, int steps) =>
      Enumerable.Range(0, steps + 1).Select(i =>
      {
        double a = (toDegrees - (toDegrees - fromDegrees) * i / steps) * Math.PI / 180;
        return (cx + radius * Math.Cos(a), cy + radius * Math.Sin(a));
      });

    private static IEnumerable<(double, double)> Rect(double halfWidth, double halfHeight, double corner)
    {
      var corners = new[] { (-halfWidth, halfHeight), (halfWidth, halfHeight), (halfWidth, -halfHeight), (-halfWidth, -halfHeight) };
      return corner > 0 ? Rounded(corners, corner) : corners;
    }

    // Each corner is replaced by an arc of the given radius, turning clockwise.
    private static IEnumerable<(double, double)> Rounded((double x, double y)[] corners, double radius)
    {
      int n = corners.Length;
      for (int i = 0; i < n; i++)
      {
        var prev = corners[(i + n - 1) % n]; var cur = corners[i]; var next = corners[(i + 1) % n];
        var (ax, ay) = Unit(prev.x - cur.x, prev.y - cur.y);
        var (bx, by) = Unit(next.x - cur.x, next.y - cur.y);
        for (int s = 0; s <= 4; s++)
        {
          double t = s / 4.0;
          // a quadratic curve from the point on the incoming edge to the point on the outgoing one
          double px = (1 - t) * (1 - t) * (cur.x + ax * radius) + 2 * t * (1 - t) * cur.x + t * t * (cur.x + bx * radius);
          double py = (1 - t) * (1 - t) * (cur.y + ay * radius) + 2 * t * (1 - t) * cur.y + t * t * (cur.y + by * radius);
          yield return (px, py);
        }
      }
    }

    private static (double, double) Unit(double x, double y)
    {
      double l = Math.Sqrt(x * x + y * y);
      return l > 0 ? (x / l, y / l) : (0, 0);
    }

    private static IEnumerable<(double, double)> Cross(double r, double arm, double rotateDegrees)
    {
      double h = arm / 2;
      var pts = new[] { (-h, r), (h, r), (h, h), (r, h), (r, -h), (h, -h), (h, -r), (-h, -r), (-h, -h), (-r, -h), (-r, h), (-h, h) };
      double a = -rotateDegrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
      return pts.Select(p => (p.Item1 * c - p.Item2 * s, p.Item1 * s + p.Item2 * c));
    }

    /// <summary>A point symbol of a simple marker shape.</summary>
    public CIMPointSymbol ConstructPointSymbol(CIMColor color, double size, SimpleMarkerStyle style) =>
      ConstructPointSymbol(ConstructMarker(color, size, style));

    /// <summary>A point symbol of a circle marker.</summary>
    public CIMPointSymbol ConstructPointSymbol(CIMColor color, double size) => ConstructPointSymbol(color, size, SimpleMarkerStyle.Circle);

    /// <summary>A point symbol that draws the given marker.</summary>
    public CIMPointSymbol ConstructPointSymbol(CIMMarker marker) =>
      new CIMPointSymbol { SymbolLayers = new CIMSymbolLayer[] { marker }, HaloSize = 1, ScaleX = 1 };

    #endregion

    #region Strokes, fills, line and polygon symbols

    /// <summary>A stroke of the color, the width (points) and the dash pattern of the line style.</summary>
    public CIMStroke ConstructStroke(CIMColor color, double width = 1, SimpleLineStyle lineStyle = SimpleLineStyle.Solid)
    {
      var stroke = new CIMSolidStroke { Color = color, Width = width, CapStyle = LineCapStyle.Round, JoinStyle = LineJoinStyle.Round, MiterLimit = 10 };
      double[] template = lineStyle switch
      {
        SimpleLineStyle.Dash => new double[] { 4, 3 },
        SimpleLineStyle.Dot => new double[] { 1, 3 },
        SimpleLineStyle.DashDot => new double[] { 4, 3, 1, 3 },
        SimpleLineStyle.DashDotDot => new double[] { 4, 3, 1, 3, 1, 3 },
        _ => null,
      };
      if (template != null)
      {
        stroke.CapStyle = LineCapStyle.Butt;
        stroke.Effects = new CIMGeometricEffect[] { new CIMGeometricEffectDashes { DashTemplate = template } };
      }
      if (lineStyle == SimpleLineStyle.Null)
        stroke.Enable = false;
      return stroke;
    }

    /// <summary>A line symbol of one stroke.</summary>
    public CIMLineSymbol ConstructLineSymbol(CIMColor color, double size = 1, SimpleLineStyle style = SimpleLineStyle.Solid) =>
      new CIMLineSymbol { SymbolLayers = new CIMSymbolLayer[] { ConstructStroke(color, size, style) } };

    /// <summary>A fill of one color.</summary>
    public CIMFill ConstructSolidFill(CIMColor color) => new CIMSolidFill { Color = color };

    /// <summary>A fill that draws waves of the color.</summary>
    public CIMFill ConstructWaterFill(CIMColor color, WaterbodySize waterBodySize, WaveStrength waveStrength) =>
      new CIMWaterFill { Color = color, WaterbodySize = waterBodySize, WaveStrength = waveStrength };

    /// <summary>A polygon symbol filled with the color, with no outline.</summary>
    public CIMPolygonSymbol ConstructPolygonSymbol(CIMColor color) => ConstructPolygonSymbol(color, SimpleFillStyle.Solid, null);

    /// <summary>
    /// A polygon symbol filled with the color in the fill style (solid, or hatch lines of the color),
    /// drawn over by the outline when one is given. The Null style leaves the fill out.
    /// </summary>
    public CIMPolygonSymbol ConstructPolygonSymbol(CIMColor color, SimpleFillStyle fillStyle, CIMStroke outline = null)
    {
      var layers = new List<CIMSymbolLayer>();
      if (outline != null)
        layers.Add(outline);
      switch (fillStyle)
      {
        case SimpleFillStyle.Solid:
          layers.Add(ConstructSolidFill(color));
          break;
        case SimpleFillStyle.Null:
          break;
        default:
          foreach (double angle in HatchAngles(fillStyle))
            layers.Add(new CIMHatchFill { LineSymbol = ConstructLineSymbol(color, 1), Rotation = angle, Separation = 5 });
          break;
      }
      return new CIMPolygonSymbol { SymbolLayers = layers.ToArray() };
    }

    private static double[] HatchAngles(SimpleFillStyle style) => style switch
    {
      SimpleFillStyle.Horizontal => new double[] { 0 },
      SimpleFillStyle.Vertical => new double[] { 90 },
      SimpleFillStyle.ForwardDiagonal => new double[] { 45 },
      SimpleFillStyle.BackwardDiagonal => new double[] { 135 },
      SimpleFillStyle.Cross => new double[] { 0, 90 },
      _ => new double[] { 45, 135 },
    };

    /// <summary>A polygon symbol of the fill, drawn over by the outline.</summary>
    public CIMPolygonSymbol ConstructPolygonSymbol(CIMFill fill, CIMStroke outline) =>
      new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { outline, fill }.Where(l => l != null).ToArray() };

    #endregion

    /// <summary>A text symbol of the color, the height (points) and the font.</summary>
    public CIMTextSymbol ConstructTextSymbol(CIMColor color, double size, string fontFamilyName = "Tahoma", string fontStyleName = "Regular") =>
      new CIMTextSymbol
      {
        Height = size,
        FontFamilyName = fontFamilyName,
        FontStyleName = fontStyleName,
        Symbol = ConstructPolygonSymbol(color),
      };
  }
}
