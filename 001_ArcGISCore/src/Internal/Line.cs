using System;
using System.Linq;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Represents a two-dimensional infinite line. Note: not copied from _MapPoints.dll
  /// </summary>
  internal struct Line
	{
		/// <summary>
		/// Tolerance for the vertical test in the two-point constructor and for the off-vertical
		/// PointIsOnLine test.
		/// </summary>
		const double c_Fudge = 1e-12;

    #region constructors

    /// <summary>
    /// Make a line running through a pair of points
    /// </summary>
    /// <param name="p1">The first point on the line</param>
    /// <param name="p2">The second point on the line</param>
    public Line(ArcGIS.Core.Geometry.Coordinate2D p1, Coordinate p2)
    {
      // When |dx| < 1e-12 the line is vertical: m is +infinity, b is NaN and x holds the position.
      // A non-vertical line always has x = NaN.
      double dx = p1.X - p2.X;
      if (Math.Abs(dx) < c_Fudge)
      {
        m = double.PositiveInfinity;
        b = double.NaN;
        x = p1.X;
      }
      else
      {
        m = (p1.Y - p2.Y) / dx;
        b = GetYIntercept(p1, m);
        x = double.NaN;
      }
    }

    /// <summary>
    /// Make a line with a particular slope running through a point
    /// </summary>
    /// <param name="p"> The point on the line</param>
    /// <param name="slope">The slope of the new line</param>
    public Line(ArcGIS.Core.Geometry.Coordinate2D p, double slope)
    {
      m = slope;
      x = double.NaN;
      // Verticality is detected through a NaN intercept, which GetYIntercept returns for a
      // +infinity slope.
      b = GetYIntercept(p, slope);
      if (double.IsNaN(b))
      {
        x = p.X;
      }
    }
		#endregion

		#region static methods

		/// <summary>
		/// Calculate the y intercept associated with a point and a slope
		/// </summary>
		/// <param name="p">The point</param>
		/// <param name="slope">The slope</param>
		/// <returns>The y-intercept</returns>
		public static double GetYIntercept(ArcGIS.Core.Geometry.Coordinate2D p, double slope)
    {
			// Only +infinity marks a vertical slope.
			if (slope == double.PositiveInfinity)
			{
				return double.NaN;
			}
			return p.Y - slope * p.X;
    }

    /// <summary>
    /// Find the slope of the line that runs through these two points
    /// </summary>
    /// <param name="p1">The first point</param>
    /// <param name="p2">The second point</param>
    /// <returns></returns>
    public static double GetSlope(ArcGIS.Core.Geometry.Coordinate2D p1, ArcGIS.Core.Geometry.Coordinate2D p2)
    {
      double dx = p1.X - p2.X;
      // Uses exact zero rather than c_Fudge. Example: (2,4),(0,0) gives 4/2 = 2, while (1,0),(1,2)
      // gives +infinity.
      if (dx == 0)
      {
        return double.PositiveInfinity;
      }
      double dy = p1.Y - p2.Y;
      return dy / dx;
    }

    #endregion

    #region other properties and methods


    /// <summary>
    /// Is the line vertical?
    /// </summary>
    public bool IsVertical
    {
      // Verticality is keyed on x, not m.
      get { return (!double.IsNaN(x)); }
    }

    /// <summary>
    /// Is the given point on this line?
    /// </summary>
    /// <param name="p">Point to test</param>
    /// <returns>true iff the point lies on this line</returns>
    public bool PointIsOnLine(ArcGIS.Core.Geometry.Coordinate2D p)
    {
      if (IsVertical)
      {
        // Vertical lines compare x exactly. Other lines allow a c_Fudge residual in y.
        return (p.X == x);
      }
      return (Math.Abs(p.Y - (m * p.X + b)) < c_Fudge);
    }

    /// <summary>
    /// Get the line perpendicular to this one that intersects point p
    /// </summary>
    /// <param name="p">A point on this line</param>
    /// <returns>A new Line perpendicular to this one that intersects p</returns>
    public Line GetPerpendicular(ArcGIS.Core.Geometry.Coordinate2D p)
    {
      if (!PointIsOnLine(p))
      {
        throw new ArgumentException();
      }
      double perpSlope;
      // A horizontal line gets a vertical perpendicular. Otherwise the slope is the negative
      // reciprocal, e.g. m = 2 gives -0.5.
      if (m == 0)
      {
        perpSlope = double.PositiveInfinity;
      }
      else
      {
        perpSlope = -1 / m;
      }
      return new Line(p, perpSlope);
    }

    /// <summary>
    /// Perpendicular bisector of two points
    /// </summary>
    /// <param name="c1">The first point</param>
    /// <param name="c2">The second point</param>
    /// <returns></returns>
        public static Line GetPerpBisector(ArcGIS.Core.Geometry.Coordinate2D c1, ArcGIS.Core.Geometry.Coordinate2D c2)
    {
      ArcGIS.Core.Geometry.Coordinate2D mid = c1 + c2;
      mid.Scale(0.5);
			// Perpendicular to c1→c2 through the midpoint. Example: (0,0),(2,2) gives mid (1,1)
			// and slope (0-2)/(2-0) = -1.
			double slope = Math.Abs(c2.Y - c1.Y) < c_Fudge ? double.PositiveInfinity : (c1.X - c2.X) / (c2.Y - c1.Y);
      return new Line(mid, slope);
    }

		/// <summary>
		/// Find the intersection of these two lines
		/// </summary>
		/// <param name="line1">the first line</param>
		/// <param name="line2">the second line</param>
		/// <returns>The intersection point</returns>
		public static ArcGIS.Core.Geometry.Coordinate2D GetLinesIntersection(Line line1, Line line2)
		{
			// Coincident lines return (+inf, +inf) and distinct parallel lines return (NaN, NaN),
			// in both the vertical and slope branches.
			if (line1.IsVertical || line2.IsVertical)
			{
				if (line1.IsVertical && line2.IsVertical)
				{
					if (line1.x == line2.x)
						return new ArcGIS.Core.Geometry.Coordinate2D(double.PositiveInfinity, double.PositiveInfinity);
					else
						return new ArcGIS.Core.Geometry.Coordinate2D(double.NaN, double.NaN);
				}
				Line vert = line1.IsVertical ? line1 : line2;
				Line other = line1.IsVertical ? line2 : line1;
				return new ArcGIS.Core.Geometry.Coordinate2D(vert.x, other.m * vert.x + other.b);
			}
			double m1 = line1.m;
			double y1 = line1.b;
			double m2 = line2.m;
			double y2 = line2.b;
			if (m1 == m2)
			{
				if (y1 == y2)
					return new ArcGIS.Core.Geometry.Coordinate2D(double.PositiveInfinity, double.PositiveInfinity);
				else
					return new ArcGIS.Core.Geometry.Coordinate2D(double.NaN, double.NaN);
			}
			// Example: y = x and y = -x + 2 give x = (0-2)/(-1-1) = 1 and y = 1.
			double x = (y1 - y2) / (m2 - m1);
			double y = m1 * x + y1;
			return new ArcGIS.Core.Geometry.Coordinate2D(x, y);
		}

		#endregion

		#region member variables

		/// <summary>
		/// The slope of this line
		/// </summary>
		public double m;

    /// <summary>
    /// The intercept of this line
    /// </summary>
    public double b;

    /// <summary>
    /// Non-NaN if this line is vertical (regardless of the value of m)
    /// </summary>
    public double x;

		#endregion
	}
}
