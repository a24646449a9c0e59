using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Geometry
{

  /// <summary>
  /// Structure containing Linear Function: Y= mX + b, OR X = b
  /// </summary>
  public struct InternalGeometryLine
  {

    /// <summary>
    ///  Constructor using a line segment
    /// </summary>
    /// <param name="segment">Line Segment</param>
    public InternalGeometryLine(LineSegment segment) :
      this(segment.StartCoordinate, (Coordinate)segment.EndCoordinate)
    {
    }

    /// <summary>
    ///  Constructor using two point
    /// </summary>
    /// <param name="p1">first point</param>
    /// <param name="p2"> second point</param>
    public InternalGeometryLine(Coordinate2D p1, Coordinate p2)
    {
      // A difference under 1e-12 in X counts as vertical, so near-vertical segments become X =
      // p1.X rather than getting a huge slope.
      double diff = (p1.X - p2.X);
      if (Math.Abs(diff) < c_Fudge)
      {
        m = double.PositiveInfinity;
        b = double.NaN;
        x = p1.X;
      }
      else
      {
        // Slope from the two points, e.g. (1,1) and (3,5) give m = 2 and then b = -1.
        m = (p1.Y - p2.Y) / diff;
        b = GetYIntercept(p1, m);
        x = double.NaN;
      }
    }

    /// <summary>
    ///  Constructor using a point and a slope
    /// </summary>
    /// <param name="p">point</param>
    /// <param name="slope">slope</param>
    public InternalGeometryLine(Coordinate2D p, double slope)
    {
      m = slope;
      x = double.NaN;
      b = GetYIntercept(p, slope);
      // Only an infinite slope gives a NaN intercept, so such a line is stored as vertical through
      // p.
      if (double.IsNaN(b))
        x = p.X;
    }



    /// <summary>
    /// Y= MX + B
    /// holds the line's m property
    /// </summary>
    public double m;

    /// <summary>
    /// Y= MX + B
    /// holds the line's b property
    /// </summary>
    public double b;

    /// <summary>
    /// when x is not NaN, the line is a vertical line of the form X = c
    /// </summary>
    public double x;

    /// <summary>
    /// Fudge value for near-zero comparison
    /// </summary>
    const double c_Fudge = 1e-12;

    /// <summary>
    /// An infinite slope has no Y intercept; NaN here is what marks a vertical line to the slope
    /// constructor.
    /// </summary>
    static double GetYIntercept(Coordinate2D p, double slope)
    {
      if (slope == Double.PositiveInfinity)
        return double.NaN;
      return p.Y - slope * p.X;
    }

    /// <summary>
    /// the line is a vertical line of the form X = c
    /// </summary>

    public bool IsVertical { get { return !Double.IsNaN(x); } }

    /// <summary>
    /// Determine if a point is on a line
    /// </summary>
    /// <param name="p">point</param>
    /// <returns>true when point is on the line</returns>
    public bool PointIsOnLine(Coordinate2D p)
    {
      // Vertical lines compare X exactly, while other lines allow a 1e-12 gap in Y.
      if (IsVertical)
        return p.X == x;
      else
        return Math.Abs(p.Y - (m * p.X + b)) < c_Fudge;
    }

    /// <summary>
    /// Determine if a point is on a line
    /// </summary>
    /// <param name="p">point</param>
    /// <param name="lineSegment">lineSegment</param>
    /// <returns>true when point is on the line</returns>
    public static bool PointIsOnLine(Coordinate2D p, LineSegment lineSegment)
    {
      var line = new InternalGeometryLine(lineSegment);
      return line.PointIsOnLine(p);
    }

    /// <summary>
    ///  Gets perpendicular.
    /// </summary>
    /// <param name="p">The p.</param>
    /// <returns></returns>
    public InternalGeometryLine GetPerpendicular(Coordinate2D p)
    {
      // if the slope is zero, make the perp slope infinite
      var pm = m == 0 ? double.PositiveInfinity : -1 / m;

      // An infinite perpendicular slope goes through the slope constructor, which turns it into a
      // vertical line through p.
      return new InternalGeometryLine(p, pm);
    }



    /// <summary>
    /// Get the perpendicular bisector of the two points
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <returns>InternalGeometryLine</returns>
    public static InternalGeometryLine GetPerpBisector(Coordinate2D c1, Coordinate2D c2)
    {
      // Midpoint is the sum of the two points scaled by half, e.g. (0,0) and (4,2) give (2,1).
      Coordinate2D midPoint = c1 + c2;
      midPoint.Scale(0.5);

      // The bisector slope is the negative reciprocal of the chord slope; a nearly horizontal
      // chord gives a vertical bisector.
      double slope = Math.Abs(c2.Y - c1.Y) < c_Fudge
        ? double.PositiveInfinity
        : (c1.X - c2.X) / (c2.Y - c1.Y);

      return new InternalGeometryLine(midPoint, slope);
    }


    /// <summary>
    /// Get the intersection coordinate of two lines,
    /// </summary>
    /// <param name="start">line segment start</param>
    /// <param name="end">line segment end</param>
    /// <returns>Intersection coordinate</returns>
    public Coordinate2D LineIntersection(Coordinate2D start, Coordinate2D end)
    {
      var secondLine = new InternalGeometryLine(start, (Coordinate)end);
      return LineIntersection(secondLine);
    }

    /// <summary>
    /// Get the intersection coordinate of two lines, or Empty/Infinite coordinate
    /// </summary>
    /// <param name="line2">Second line</param>
    /// <returns>Intersection coordinate</returns>
    public Coordinate2D LineIntersection(InternalGeometryLine line2)
    {
      // Vertical lines have NaN for m and b, so they must be handled before the slope formula.
      if (IsVertical || line2.IsVertical)
      {
        if (IsVertical && line2.IsVertical)
        {
          // parallel vertical lines
          if (x == line2.x)
            return new Coordinate2D(double.PositiveInfinity, double.PositiveInfinity);

          // Distinct parallel vertical lines give an empty coordinate, while non-vertical
          // parallels further down give NaN, NaN.
          return Coordinate2D.ConstructEmpty();
        }

        // get the vertical, then perp distance to the other line
        InternalGeometryLine vert = IsVertical ? this : line2;
        InternalGeometryLine perpLine = IsVertical ? line2 : this;

        // The vertical line fixes X; the other line supplies Y at that X.
        return new Coordinate2D(vert.x, perpLine.m * vert.x + perpLine.b);
      }
      else
      {
        double m1 = m, b1 = b;
        double m2 = line2.m, b2 = line2.b;

        // Exact slope equality is required here, so nearly parallel lines still give a very
        // distant intersection.
        if (m1 == m2)
        {
          // parallel lines
          if (b1 == b2) // same line, return pan-dimensional infinity
            return new Coordinate2D(double.PositiveInfinity,
                                    double.PositiveInfinity);
          else  // different lines
            return new Coordinate2D(double.NaN, double.NaN);
        }

        // Solving m1*x + b1 = m2*x + b2, e.g. y = x and y = -x + 4 meet at (2, 2).
        double x = (b1 - b2) / (m2 - m1);
        double y = m1 * x + b1;//   or  m2*rx+b2;

        return new Coordinate2D(x, y);
      }
    }



    /// <summary>
    /// Get the intersection points of a line and circular arc.  
    /// If they intersect in 0 points c1 and c2 are returned EMPTY, 
    /// if the intersect in 1 point c1 is assigned, Otherwise if all three have equal Y and X values, 
    /// meaning the two lines (infinite lines) intersect in, the first 2 dimensions infinite points (SPHERE) for c1 is returned and c2 is EMPTY
    /// </summary>
    /// <param name="start">LineSegment start point to intersect</param>
    /// <param name="end">linesegment end point to intersect</param>
    /// <param name="arc">The elliptic arc segment</param>
    /// <param name="c1">The first of the 0-2 intersection points</param>
    /// <param name="c2">The second of the 0-2 intersection points</param>
    /// <returns>The number of intersection points found [0-2]</returns>
    public static int LineCircularArcIntersection(Coordinate2D start,
                                                  Coordinate2D end,
                                                  EllipticArcSegment arc,
                                                  out Coordinate2D c1,
                                                  out Coordinate2D c2)
    {
      if (!arc.IsCircular)
        throw new ArgumentException();

      var seg = new InternalGeometryLine(start, (Coordinate)end);
      int count = seg.CircleIntersection(arc, out c1, out c2);

      // Equal arc start and end is taken as a full circle, so every circle hit is kept without the
      // on-arc test.
      if (count == 0 ||
          arc.StartCoordinate == arc.EndCoordinate)
        return count;

      if (c1.IsOnCircularArc(arc))
      {
        if (count == 1)
          return count;
      }
      else
      {
        // Hits off the arc are cleared and uncounted, keeping count equal to the filled outputs.
        c1.SetEmpty();
        count--;
      }

      if (count > 0 && !c2.IsOnCircularArc(arc))
      {
        c2.SetEmpty();
        count--;
      }

      // After filtering, a lone surviving point is moved into c1 so callers only read c1 when
      // count is 1.
      if (count == 1 && c1.IsEmpty)
      {
        c1 = c2;
        c2.SetEmpty();
      }

      return count;
    }


    /// <summary>
    /// Get the intersection points of a linesegment and a circular arc.  
    /// If they intersect in 0 points c1 and c2 are returned EMPTY, 
    /// if the intersect in 1 point c1 is assigned, Otherwise if all three have equal Y and X values, 
    /// meaning the two lines (infinite lines) intersect in, the first 2 dimensions infinite points (SPHERE) for c1 is returned and c2 is EMPTY
    /// </summary>
    /// <param name="arc">The elliptic arc segment</param>
    /// <param name="c1">The first of the 0-2 intersection points</param>
    /// <param name="c2">The second of the 0-2 intersection points</param>
    /// <returns>The number of intersections found [0-2]</returns>
    public int CircleIntersection(EllipticArcSegment arc, out Coordinate2D c1, out Coordinate2D c2)
    {
      if (!arc.IsCircular)
        throw new ArgumentException();

      Coordinate2D center = arc.CenterPoint;
      double o = center.X;
      double p = center.Y;
      // SemiMajorAxis serves as the radius; the IsCircular check above is what makes this valid.
      double radius = arc.SemiMajorAxis;

      if (IsVertical)
      {
        double arcMinX = o - radius;
        double arcMaxX = o + radius;

        // Lines more than 1e-12 outside the circle's X range miss it.
        if ((x - arcMinX) < -c_Fudge || (x - arcMaxX) > c_Fudge)
        {
          c1 = Coordinate2D.ConstructEmpty();
          c2 = Coordinate2D.ConstructEmpty();
          return 0;
        }

        // Special case for x nearly equal to arcMinX or arcMaxX
        if (radius - Math.Abs((x - o)) < c_Fudge)
        {
          c1 = new Coordinate2D(x, p);
          c2 = Coordinate2D.ConstructEmpty();
          return 1;
        }

        // Half the chord length, e.g. radius 5 at 3 from the center gives 4, so Y = p ± 4.
        double alpha = Math.Sqrt(radius * radius - (x - o) * (x - o));
        double y1 = p + alpha;
        double yVert2 = p - alpha;
        c1 = new Coordinate2D(x, y1);
        c2 = new Coordinate2D(x, yVert2);

        return 2;
      }

      // The closest approach of the line to the center of the circle - "fudge" a bit on tangents
      Coordinate2D nearestPt;
      double distance = GetNearestPointAndDistance(center, out nearestPt);

      // Tangent tolerance for non-vertical lines, much larger than c_Fudge.
      double fudgeR = 3.814697265625001e-06;
      // The nearest point lies beyond the radius plus tolerance, so there is no contact.
      if (radius + fudgeR < distance)
      {
        c1 = Coordinate2D.ConstructEmpty();
        c2 = Coordinate2D.ConstructEmpty();
        return 0;
      }

      // The default of three times fudgeR keeps the chord test below from treating this as tangent
      // unless the line is inside the circle.
      double distFromCenterToIntersect = fudgeR * 3; // if we didn't find anything closer, then we're tangent
      if (radius > distance)
        distFromCenterToIntersect = Math.Sqrt((radius + distance) * (radius - distance));

      // we intersect in one point if the distance is within fudgeR beyond the radius (tangent case),
      // or if the chord through the circle is no longer than fudgeR
      if ((radius <= distance && radius + fudgeR >= distance) || 2 * distFromCenterToIntersect <= fudgeR)
      {
        // For a tangent, the foot of the perpendicular from the center is the contact point.
        c1 = nearestPt;
        c2 = Coordinate2D.ConstructEmpty();
        return 1;
      }

      // We intersect circle at two points
      double slope = this.m;
      double yInt = this.b;
      // Substituting y = m*x + b into (x - o)^2 + (y - p)^2 = r^2 gives a*x^2 + h*x + k = 0.
      double a = 1.0 + slope * slope;
      double h = -2.0 * (o - slope * yInt + slope * p);
      double k = o * o + yInt * yInt - 2.0 * yInt * p + p * p - radius * radius;
      double temp = 4.0 * a * k;
      double temp2 = h * h;

      // Rounding can make the discriminant negative even after the distance checks above passed.
      if ((temp2 - (temp)) < 0)
      {
        c1 = Coordinate2D.ConstructEmpty();
        c2 = Coordinate2D.ConstructEmpty();
        return 0;
      }

      // else, it is either 1 or 2

      double temp3 = Math.Sqrt(temp2 - (temp));
      double x1 = (-h + temp3) / (2.0 * a);
      double y = slope * x1 + yInt;

      c1 = new Coordinate2D(x1, y);

      double x2 = (-h - temp3) / (2.0 * a);
      double y2 = slope * x2 + yInt;

      // Roots closer than 1e-12 in both X and Y count as one point.
      if (Math.Abs((x1 - x2)) < c_Fudge
          && Math.Abs((y - y2)) < c_Fudge)
      {
        // it's just one intersection point really
        c2 = Coordinate2D.ConstructEmpty();
        return 1;
      }

      c2 = new Coordinate2D(x2, y2);
      return 2;
    }



    /// <summary>
    /// Determine if a line intersects a circle
    /// </summary>
    /// <param name="arc">EllipticArcSegment</param>
    /// <returns>true if line intersects circle</returns>
    public bool CircleIntersects(EllipticArcSegment arc)
    {
      Coordinate2D c1, c2;
      return CircleIntersection(arc, out c1, out c2) > 0;
    }

    /// <summary>
    /// short cut...
    /// </summary>
    /// <returns>double</returns>
    public double Distance(Coordinate2D p)
    {
      Coordinate2D pt;
      return GetNearestPointAndDistance(p, out pt);
    }



    /// <summary>
    /// Nearest Point and Distance.
    /// </summary>
    /// <param name="p">The p.</param>
    /// <param name="nearestPt">The nearest pt.</param>
    /// <returns></returns>
    public double GetNearestPointAndDistance(Coordinate2D p, out Coordinate2D nearestPt)
    {
      // The nearest point is where the perpendicular through p meets this line.
      InternalGeometryLine l1 = GetPerpendicular(p);
      nearestPt = LineIntersection(l1);
      return (nearestPt - p).Magnitude;
    }
  }
}
