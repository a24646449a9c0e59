using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A cubic Bezier curve from the start point to the end point, shaped by two control points.
  /// Create one with <see cref="CubicBezierBuilderEx"/>.
  /// </summary>
  public sealed class CubicBezierSegment : Segment
  {
    private readonly Coordinate2D _controlPoint1;
    private readonly Coordinate2D _controlPoint2;

    // Enough chords for the lengths and splits of the curves the editing tools draw; each one is
    // at most a few thousandths of the curve long.
    private const int LengthChords = 256;

    internal CubicBezierSegment(MapPoint start, Coordinate2D controlPoint1, Coordinate2D controlPoint2, MapPoint end, SpatialReference sr)
      : base(start, end, sr, false)
    {
      _controlPoint1 = controlPoint1;
      _controlPoint2 = controlPoint2;
    }

    /// <summary>Gets the first control point, the one the curve leaves the start point towards.</summary>
    public Coordinate2D ControlPoint1 => _controlPoint1;

    /// <summary>Gets the second control point, the one the curve arrives at the end point from.</summary>
    public Coordinate2D ControlPoint2 => _controlPoint2;

    public override bool IsCurve => true;

    public override SegmentType SegmentType => SegmentType.Bezier;

    /// <summary>Gets the 2D length of the curve, summed over short chords.</summary>
    public override double Length
    {
      get
      {
        // A negative _length marks the cached value as not yet computed.
        if (_length < 0)
          _length = LengthTo(1.0);
        return _length;
      }
    }

    /// <summary>Gets the 2D extent of the start, end and control points, which holds the curve.</summary>
    public Envelope Get2DEnvelope()
    {
      var start = StartCoordinate;
      var end = EndCoordinate;
      double xmin = Math.Min(Math.Min(start.X, end.X), Math.Min(_controlPoint1.X, _controlPoint2.X));
      double xmax = Math.Max(Math.Max(start.X, end.X), Math.Max(_controlPoint1.X, _controlPoint2.X));
      double ymin = Math.Min(Math.Min(start.Y, end.Y), Math.Min(_controlPoint1.Y, _controlPoint2.Y));
      double ymax = Math.Max(Math.Max(start.Y, end.Y), Math.Max(_controlPoint1.Y, _controlPoint2.Y));
      return EnvelopeBuilderEx.CreateEnvelope(xmin, ymin, xmax, ymax, null);
    }

    /// <summary>
    /// The curve's part of a shape buffer: the curve type 4 and the two control points, the layout
    /// ShapeBufferHelper reads back.
    /// </summary>
    internal override byte[] ShapeBuffer
    {
      get
      {
        var buffer = new byte[36];
        ByteBuffer.WriteInt32(buffer, 0, 4, ByteBuffer.ByteOrder.LittleEndian);
        ByteBuffer.WriteDouble(buffer, 4, _controlPoint1.X, ByteBuffer.ByteOrder.LittleEndian);
        ByteBuffer.WriteDouble(buffer, 12, _controlPoint1.Y, ByteBuffer.ByteOrder.LittleEndian);
        ByteBuffer.WriteDouble(buffer, 20, _controlPoint2.X, ByteBuffer.ByteOrder.LittleEndian);
        ByteBuffer.WriteDouble(buffer, 28, _controlPoint2.Y, ByteBuffer.ByteOrder.LittleEndian);
        return buffer;
      }
    }

    /// <summary>
    /// Splits the curve where its length from the start reaches the distance, into two cubic
    /// curves (de Casteljau); Z and M of the split point are interpolated at the same ratio.
    /// </summary>
    internal override void SplitAtDistance(double distance, out Segment segment1, out Segment segment2)
    {
      double t = ParameterAtDistance(distance);
      Coordinate2D p0 = StartCoordinate, p3 = EndCoordinate;
      Coordinate2D p01 = Lerp(p0, _controlPoint1, t), p12 = Lerp(_controlPoint1, _controlPoint2, t), p23 = Lerp(_controlPoint2, p3, t);
      Coordinate2D p012 = Lerp(p01, p12, t), p123 = Lerp(p12, p23, t);
      Coordinate2D split = Lerp(p012, p123, t);

      var midPoint = Utilities.CreatePointInterpolateAttributes(StartPoint, EndPoint, split.X, split.Y, t);
      segment1 = new CubicBezierSegment(StartPoint, p01, p012, midPoint, _sr);
      segment2 = new CubicBezierSegment(midPoint, p123, p23, EndPoint, _sr);
    }

    protected override bool IsEqualImpl(Segment other)
    {
      // Start and end points are compared by Equals before this is called.
      var bezier = other as CubicBezierSegment;
      return bezier != null && bezier._controlPoint1 == _controlPoint1 && bezier._controlPoint2 == _controlPoint2;
    }

    private Coordinate2D PointAt(double t)
    {
      double u = 1 - t;
      Coordinate2D p0 = StartCoordinate, p3 = EndCoordinate;
      return u * u * u * p0 + 3 * u * u * t * _controlPoint1 + 3 * u * t * t * _controlPoint2 + t * t * t * p3;
    }

    private double LengthTo(double tEnd)
    {
      double length = 0;
      Coordinate2D previous = PointAt(0);
      for (int i = 1; i <= LengthChords; i++)
      {
        Coordinate2D next = PointAt(tEnd * i / LengthChords);
        length += Coordinate2D.Distance(previous, next);
        previous = next;
      }
      return length;
    }

    private double ParameterAtDistance(double distance)
    {
      if (distance <= 0)
        return 0;
      double walked = 0;
      Coordinate2D previous = PointAt(0);
      for (int i = 1; i <= LengthChords; i++)
      {
        double t = (double)i / LengthChords;
        Coordinate2D next = PointAt(t);
        double chord = Coordinate2D.Distance(previous, next);
        if (walked + chord >= distance)
          return t - (1.0 / LengthChords) * (1 - (distance - walked) / chord);
        walked += chord;
        previous = next;
      }
      return 1;
    }

    private static Coordinate2D Lerp(Coordinate2D a, Coordinate2D b, double t) => new Coordinate2D(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
  }
}
