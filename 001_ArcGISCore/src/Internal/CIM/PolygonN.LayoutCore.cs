using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  public sealed partial class PolygonN
  {
    private Ring[] _ringArray;

    /// <summary>The rings of the polygon, read from its XML element's RingArray; empty where it has none.</summary>
    public Ring[] RingArray => _ringArray ??= string.IsNullOrEmpty(Xml) ? new Ring[0]
      : (XElement.Parse(Xml).Elements().FirstOrDefault(e => e.Name.LocalName == "RingArray")?.Elements().Select(Ring.Read).ToArray() ?? new Ring[0]);
  }

  /// <summary>A ring of a polygon in CIM XML form: its points, or its segments where it is stored so (one of the two is null).</summary>
  public sealed class Ring
  {
    public Point[] PointArray { get; set; }
    public RingSegment[] SegmentArray { get; set; }

    internal static Ring Read(XElement element)
    {
      XElement Child(XElement parent, string name) => parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
      return new Ring
      {
        PointArray = Child(element, "PointArray")?.Elements().Select(ReadPoint).ToArray(),
        SegmentArray = Child(element, "SegmentArray")?.Elements()
          .Select(s => new RingSegment { FromPoint = ReadPoint(Child(s, "FromPoint")), ToPoint = ReadPoint(Child(s, "ToPoint")) }).ToArray()
      };
    }

    private static Point ReadPoint(XElement element)
    {
      if (element == null)
        return null;
      var point = new PointN();
      using (var reader = element.CreateReader())
        point.ReadXml(reader);
      return point;
    }
  }

  /// <summary>A segment of a ring in CIM XML form: where it starts and ends.</summary>
  public sealed class RingSegment
  {
    public Point FromPoint { get; set; }
    public Point ToPoint { get; set; }
  }

  public static class CIMGeometryExtensions
  {
    /// <summary>The geometry that a CIM XML form describes, as the geometry class T.</summary>
    public static T ToCoreGeometry<T>(this Geometry cimGeometry) where T : ArcGIS.Core.Geometry.Geometry =>
      CIMGeomertyHelper.ToCoreGeometry<T>(cimGeometry);
  }
}
