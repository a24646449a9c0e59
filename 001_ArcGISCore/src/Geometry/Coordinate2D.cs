using System;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Utilities;

namespace ArcGIS.Core.Geometry;

/// <summary>
/// Represents a 2-dimensional point with an X and Y value.
/// </summary>
/// <remarks>
/// Value type that stores only the x,y values. Implements value based equality and has no overhead of spatial reference, m, z etc.
/// It is mutable and therefore NOT thread safe.  It is orders of magnitude lighter than a <see cref="MapPoint"/>.
/// You can use the explicit conversion operator from MapPoint to Coordinate2D.
/// This is a value type and cannot be inherited from.
/// </remarks>
[System.Runtime.InteropServices.ComVisible(true)]
public struct Coordinate2D : IEquatable<Coordinate2D>
{
    /// <summary>
    /// X value for the coordinate.
    /// </summary>
    /// <value>X value for the coordinate.</value>
	public double X { get; set; }

    /// <summary>
    /// Y value for the coordinate.
    /// </summary>
    /// <value>Y value for the coordinate.</value>
	public double Y { get; set; }

    /// <summary>
    /// Method to create a Coordinate2D from a Coordinate3D.
    /// </summary>
    /// <param name="coordinate">ArcGIS.Core.Geometry.Coordinate3D. The right side operand.</param>
    /// <returns>This object (mutable value type) with its value set to the input.</returns>
    public Coordinate2D(Coordinate3D coordinate)
    {
        // The Z value of the 3D coordinate is dropped.
        X = coordinate.X;
        Y = coordinate.Y;
    }

    /// <summary>
    /// Method to create a Coordinate2D from a MapPoint.
    /// </summary>
    /// <param name="mapPoint">ArcGIS.Core.Geometry.MapPoint. The right side operand.</param>
    /// <returns>This object (mutable value type) with its value set to the input.</returns>
    public Coordinate2D(MapPoint mapPoint)
    {
        X = mapPoint.X;
        Y = mapPoint.Y;
    }

    /// <summary>
    /// Initializes a new coordinate2d.
    /// </summary>
    /// <param name="x">X value to initialize the Coordinate2D.</param>
    /// <param name="y">Y value to initialize the Coordinate2D.</param>
    public Coordinate2D(double x, double y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Converts a coordinate into a <see cref="MapPoint"/>
    /// </summary>
    /// <param name="spatialReference">the spatial reference of the coordinate(default null, which would make x,y unitless).</param>
    /// <returns>A valid <see cref="MapPoint"/> with values of the current coordinate</returns>
    public MapPoint ToMapPoint(SpatialReference spatialReference = null) => new((Internal.Geometry.Coordinate)this, spatialReference);

    /// <summary>
    /// Converts a <see cref="MapPoint"/> to a <see cref="Coordinate2D"/>
    /// </summary>
    /// <param name="point">Valid <see cref="MapPoint"/> object to convert into a coordinate</param>
    /// <returns>The point as a Coordinate2D (x,y)</returns>
    public static explicit operator Coordinate2D(MapPoint point) => new(point);

    /// <summary>
    /// Sets the X and Y component of this coordinate.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <param name="y">The y value.</param>
    /// <remarks>
    /// <para>This method provides a way to directly set both the components of the coordinate. It is convenient, for example, to load values 
    /// from a file rather than for the application to create objects only to be used to set values.</para>
    /// </remarks>
    public void SetComponents(double x, double y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Method returns a tuple of X and Y values.
    /// </summary>
    /// <returns> Tuple, of X and Y, corresponding to the properties of the Coordinate2D structure.</returns>
    /// <remarks>
    /// <para>QueryComponents is provided for convenience and code readability in situations where multiple assignment would work.</para>
    /// </remarks>
    public Tuple<double, double> QueryComponents() => new(X, Y);

    #region Magnitude methods

    /// <summary>
    /// Gets or sets the length of the Coordinate2D from the origin.
    /// </summary>
    /// <value>The current magnitude.</value>
    /// <exception cref="System.ArgumentException">The magnitude is NaN or Negative.</exception>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This gets or sets the length of the vector.</para>
    /// <para>When setting the magnitude to some value, the implied Direction is unchanged. The magnitude can only be set to a non-negative value. Notice that setting the
    /// magnitude will not allow an empty coordinate to become valid again.</para>
    /// </remarks>
    public double Magnitude
    {
        // For example, (3, 4) gives 5. An empty coordinate gives NaN.
        get => Math.Sqrt((X * X) + (Y * Y));
        set
        {
            if (double.IsNaN(value))
            {
                throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
            }

            if (value < 0)
            {
                throw new ArgumentException(GeometryResources.MagnitudeNegative);
            }

            // Setting 0 writes the zeros directly instead of scaling. Scaling an infinite
            // component by 0 would give NaN.
            if (value == 0)
            {
                X = Y = 0; // the odd case of 0*inf == NaN is avoided here
            }
            else
            {
                // A zero vector has no direction, and an empty one has a NaN magnitude for which
                // "> 0" is false. In both cases X and Y stay unchanged. For example, (3, 4) has
                // magnitude 5; setting 10 gives scale 2 and the result (6, 8).
                var tMagnitude = Magnitude;
                if (tMagnitude > 0)
                {
                    var tScale = value / tMagnitude;
                    X *= tScale;
                    Y *= tScale;
                }
            }
        }
    }

    /// <summary>
    /// Get the angle (in radians) with respect to the positive X-Axis of the Coordinate2D from the origin.
    /// </summary>
    /// <value>The direction of the Coordinate2D.</value>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This method returns the angle of the vector with respect to
    /// the positive X-Axis. The return is negative for angles measured clockwise and positive for angles measured counter-clockwise.</para>
    /// </remarks>
    public double Direction => Math.Atan2(Y, X);

    /// <summary>
    /// Returns boolean to indicate if the Coordinate2D is empty (X or Y is NaN).
    /// </summary>
    /// <value><see langword="true" /> if empty; otherwise, <see langword="false" />.</value>
    public bool IsEmpty => double.IsNaN(X) || double.IsNaN(Y);

    /// <summary>
    /// Sets the Coordinate2D into its empty state.
    /// </summary>
    public void SetEmpty()
    {
        // Either NaN component makes IsEmpty true, and both are set here.
        X = Y = double.NaN;
    }

    /// <summary>
    /// Scales the Coordinate2D by multiplying it by some magnitude.
    /// </summary>
    /// <param name="scaleFactor">A double specifying by how much to scale the Coordinate2D.</param>
    /// <exception cref="System.ArgumentException">ScaleFactor is NaN.</exception>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This method scales the vector so that it visually changes
    /// length.</para>
    /// </remarks>
    public void Scale(double scaleFactor)
    {
        // Only NaN is rejected. Infinite and negative factors are applied as given, and a negative
        // factor reverses the direction.
        if (double.IsNaN(scaleFactor))
        {
            throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
        }

        X *= scaleFactor;
        Y *= scaleFactor;
    }

    /// <summary>
    /// Rotate the Coordinate2D about the origin, the angle is in radians.
    /// </summary>
    /// <param name="angle">Angle of rotation given in radians, positive indicates counter-clockwise rotation and negative is clock wise.</param>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This method rotates the vector so that it visually changes
    /// direction but does not change its magnitude.</para>
    /// </remarks>
    public void Rotate(double angle) //--- note: Can't predict input as this is public.
    {
        // NaN is rejected because Cos and Sin of NaN would make both components NaN.
        if (double.IsNaN(angle))
            throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

        var cs = Math.Cos(angle);
        var sn = Math.Sin(angle);
        // Both new values are computed from the old X and Y before either is assigned. Writing X
        // first would corrupt the Y result. For example, rotating (1, 0) by π/2 gives about
        // (6e-17, 1), not exactly (0, 1).
        var tempX = X *cs - Y * sn;
        var tempY = X * sn + Y *cs;

        X = tempX;
        Y = tempY;
    }

    /// <summary>
    /// Rotate the Coordinate2D about some given axis by some given angle, the angle is in radians.
    /// </summary>
    /// <param name="angle">Angle to rotate the vector.</param>
    /// <param name="axis">Axis to rotate about.</param>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This method rotates the vector so that it visually changes
    /// direction but does not change its magnitude. In this case, the vector is rotated using the specified axis as the origin, which is most useful for
    /// Coordinate2Ds, formed from points rather than vectors.</para>
    /// </remarks>
    public void Rotate(double angle, Coordinate2D axis)
    {
        if (double.IsNaN(angle))
            throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

        // Move axis to origin of world.
        this -= axis;

        // Rotate about the new center.
        Rotate(angle);

        // Put axis back where it was.
        this += axis;
    }

    /// <summary>
    /// Compute the dot-product of the two vectors.
    /// </summary>
    /// <param name="other">Vector to compute the dot-product with.</param>
    /// <returns>The dot product of the Coordinate2D and target.</returns>
    public double DotProduct(Coordinate2D other)
    {
        return (X * other.X) + (Y * other.Y);
    }

    /// <summary>
    /// Method to move a Coordinate2D by some amount.
    /// </summary>
    /// <param name="dx">Amount to move the Coordinate2D along the x axis.</param>
    /// <param name="dy">Amount to move the Coordinate2D along the y axis.</param>
    public void Move(double dx, double dy)
    {
        X += dx;
        Y += dy;
    }

    /// <summary>
    /// Normalize the Coordinate2D by making its magnitude 1.
    /// </summary>
    /// <remarks>
    /// <para>The Coordinate2D is viewed as a vector extending from the origin (0, 0) to X, Y. This method changes the vector so that
    /// its magnitude is 1.0 by scaling.</para>
    /// </remarks>
    public void Normalize()
    {
        var magnitude = Magnitude;
        // A zero vector becomes (1, 0) so that the result always has length 1. An empty coordinate
        // has a NaN magnitude, fails this test, and stays NaN after the division. For example, (3,
        // 4) normalizes to (0.6, 0.8).
        if (magnitude == 0) // The other normalization operations convert a 0 vector into, 0 vector, but this one can't be as it must have a length of 1.
        {
            X = 1;
            Y = 0;
            return;
        }

        X /= magnitude;
        Y /= magnitude;
    }

    /// <summary>
    /// Get the unit vector of the Coordinate2D
    /// </summary>
    /// <returns>A Coordinate2D that has been normalized.</returns>
    public Coordinate2D GetUnitVector()
    {
        // Because this is a struct, the copy is normalized and the original coordinate is left
        // unchanged.
        var normalized = this;
        normalized.Normalize();
        return normalized;
    }

    /// <summary>
    /// Computes the perpendicular direction to the target Coordinate2D, to the right or left.
    /// </summary>
    /// <param name="turnRight">Determines if perpendicular vector should be computed to the right or left.</param>
    /// <returns>A perpendicular vector.</returns>
    public Coordinate2D GetPerpendicular(bool turnRight)
    {
        // The right turn is clockwise and the left turn is counter-clockwise. For example, (1, 0)
        // gives (0, -1) to the right and (0, 1) to the left. The magnitude is unchanged.
        return turnRight ? new Coordinate2D(Y, -X) : new Coordinate2D(-Y, X);
    }

    #endregion // Magnitude methods

    /// <summary>
    /// Method to get the midpoint of two Coordinate2Ds.
    /// </summary>
    /// <param name="coord1">First coordinate to get the midpoint.</param>
    /// <param name="coord2">Second coordinate to get the midpoint.</param>
    /// <returns>The midpoint as a Coordinate2D.</returns>
    public static Coordinate2D Midpoint(Coordinate2D coord1, Coordinate2D coord2)
    {
        var coordinate = coord1 + coord2;
        // For example, (0, 0) and (2, 4) sum to (2, 4) and halve to (1, 2).
        coordinate.Scale(0.5);
        return coordinate;
    }

    /// <summary>
    /// Method to calculate the distance between two points, where point coord2 is the target. Nothing to do with the distance
    /// method for a vector.
    /// </summary>
    /// <param name="coordinate1">Coordinate to calculate distance from.</param>
    /// <param name="coordinate2">Coordinate to calculate distance to.</param>
    /// <returns>The distance between the two points.</returns>
    public static double Distance(Coordinate2D coordinate1, Coordinate2D coordinate2)
    {
        var x1 = coordinate1.X;
        var y1 = coordinate1.Y;
        var x2 = coordinate2.X;
        var y2 = coordinate2.Y;
        // For example, (0, 0) to (3, 4) gives √(9 + 16) = 5.
        return Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)));
    }

    #region Equality methods

    /// <summary>
    /// Overrides Object.Equals.
    /// </summary>
    /// <param name="obj">Target object.</param>
    /// <returns>A boolean value indicating if the two Coordinate2D are equal.</returns>
    public override bool Equals(object obj)
    {
        // Null, or a boxed value of any other type, returns false.
        if (obj is Coordinate2D tCoordinate2D)
        {
            return Equals(tCoordinate2D);
        }

        return false;
    }

    /// <summary>
    /// Returns the hash code of the X, Y components of the coordinate.
    /// </summary>
    /// <returns>Hash code for the coordinate.</returns>
    public override int GetHashCode() => (X, Y).GetHashCode();

    #region IEquatable<Coordinate2D> Members

    /// <summary>
    /// Strongly typed equals comparison.
    /// </summary>
    /// <param name="other">Target Coordinate2D to compare.</param>
    /// <returns>A boolean value indicating if the two Coordinate2D are equal.</returns>
    public bool Equals(Coordinate2D other)
    {
        // Equality is component-wise through DoublesAreEqualOrNaN. GetHashCode must give equal
        // hashes to any two values this method calls equal.
        return X.DoublesAreEqualOrNaN(other.X) && Y.DoublesAreEqualOrNaN(other.Y);
    }

    #endregion // IEquatable<Coordinate2D> Members

    /// <summary>
    /// Equality operator.
    /// </summary>
    /// <param name="lhs">Value on the left side of the '==' operator.</param>
    /// <param name="rhs">Value on the right side of the '==' operator.</param>
    /// <returns>A boolean value indicating if the two Coordinate2D are equal.</returns>
    public static bool operator ==(Coordinate2D lhs, Coordinate2D rhs)
    {
        // x is logically leftside operand.
        return lhs.Equals(rhs);
    }

    /// <summary>
    /// Not Equals operator.
    /// </summary>
    /// <param name="lhs">Value on the left side of the '!=' operator.</param>
    /// <param name="rhs">Value on the right side of the '!=' operator.</param>
    /// <returns>A boolean value indicating if the two Coordinate2D are not equal.</returns>
    public static bool operator !=(Coordinate2D lhs, Coordinate2D rhs)
    {
        // Defined through == so the two operators can never disagree.
        return !(lhs == rhs);
    }

    #endregion //Equality members

    #region Arithmetic Operations

    /// <summary>
    /// Method to, add two Coordinate2Ds together.
    /// </summary>
    /// <param name="a">Coordinate on the left side.</param>
    /// <param name="b">Coordinate on the right side.</param>
    /// <returns>A Coordinate2D that represents the sum.</returns>
    public static Coordinate2D operator +(Coordinate2D a, Coordinate2D b)
    {
        return new Coordinate2D(a.X + b.X, a.Y + b.Y);
    }

    /// <summary>
    /// Operator to subtract one Coordinate2D from another.
    /// </summary>
    /// <param name="a">Coordinate on the left.</param>
    /// <param name="b">Coordinate on the right.</param>
    /// <returns>The difference between the Coordinate2Ds as a Coordinate2D.</returns>
    public static Coordinate2D operator -(Coordinate2D a, Coordinate2D b)
    {
        return new Coordinate2D(a.X - b.X, a.Y - b.Y);
    }

    /// <summary>
    /// Operator to scale a Coordinate2D by a double.
    /// </summary>
    /// <param name="s">Value to scale the Coordinate2D.</param>
    /// <param name="b">Coordinate to be scaled.</param>
    /// <returns>A scaled coordinate.</returns>
    public static Coordinate2D operator *(double s, Coordinate2D b)
    {
        return new Coordinate2D(s * b.X, s * b.Y);
    }

    /// <summary>
    /// Operator to scale a Coordinate2D by a double.
    /// </summary>
    /// <param name="b">Coordinate to be scaled.</param>
    /// <param name="s">Value to scale the Coordinate2D.</param>
    /// <returns>A scaled coordinate.</returns>
    public static Coordinate2D operator *(Coordinate2D b, double s)
    {
        return new Coordinate2D(s * b.X, s * b.Y);
    }

    /// <summary>
    /// Operator to divide a Coordinate2D by a double.
    /// </summary>
    /// <param name="b">Coordinate to be divided.</param>
    /// <param name="s">Value to divide the Coordinate2D.</param>
    /// <returns>A divided coordinate.</returns>
    /// <exception cref="DivideByZeroException">Thrown when s = 0.</exception>
    public static Coordinate2D operator /(Coordinate2D b, double s)
    {
        // -0.0 == 0 is true, so negative zero also throws. A NaN divisor passes this test and
        // yields NaN components.
        if (s == 0) // Don't want IEEE infinity to propagate!
        {
            throw new DivideByZeroException();
        }

        return new Coordinate2D(b.X / s, b.Y / s);
    }

    #endregion // Arithmetic Operations

    /// <summary>
    /// Static method to create an empty Coordinate2D.
    /// </summary>
    /// <returns>A coordinate with doubles set to Nan.</returns>
    public static Coordinate2D ConstructEmpty()
    {
        return new Coordinate2D(double.NaN, double.NaN);
    }

    /// <summary>Calculate the angle between two coordinates.</summary>
    /// <param name="c1">First coordinate.</param>
    /// <param name="c2">Second coordinate.</param>
    internal static double AngleBetween(Coordinate2D c1, Coordinate2D c2)
    {
        // Both products carry the same factor |c1|·|c2|, so Atan2 needs no normalization. The
        // result is signed in (-π, π] and is positive when c2 lies counter-clockwise of c1. For
        // example, (1, 0) and (0, 1) give π/2.
        var cy = c1.CrossProductMagnitude(c2); // sin of the angle
        var cx = c1.DotProduct(c2); // cos of the angle
        return Math.Atan2(cy, cx); // the angle
    }

    internal static double Angle(Coordinate2D from, Coordinate2D through, Coordinate2D to)
    {
        // The angle is measured at through, from the vector through→from to the vector through→to.
        // For example, from (1, 0), through (0, 0), to (0, 1) gives π/2.
        var cy = CrossProduct(through, from, to); // sin of the angle
        var cx = DotProduct(through, from, to); // cos of the angle
        return Math.Atan2(cy, cx); // the angle
    }

    /// <summary>Calculate the crossProduct magnitude between this vector and another vector.</summary>
    /// <param name="other">Target vector to calculate the crossProduct.</param>
    /// <returns>Returns a double value of the magnitude.</returns>
    private double CrossProductMagnitude(Coordinate2D other)
    {
        return (X * other.Y) - (Y * other.X);
    }

    /// <summary>Calculate the crossProduct magnitude between two vectors where the target vector subtracts the origin.
    /// If the magnitude is positive it means that the target vector moves clockwise about the origin vector
    /// and if it is negative then counter-clockwise.</summary>
    /// <returns>Returns a double value of the magnitude.</returns>
    internal static double CrossProduct(Coordinate2D origin, Coordinate2D p1, Coordinate2D p2)
    {
        // The result is positive when p2 lies counter-clockwise of p1 as seen from origin. For
        // example, origin (0, 0), p1 (1, 0), p2 (0, 1) gives 1·1 − 0·0 = 1.
        var x = (p1.X - origin.X) * (p2.Y - origin.Y);
        var y = (p1.Y - origin.Y) * (p2.X - origin.X);
        return x - y;
    }

    internal static double DotProduct(Coordinate2D origin, Coordinate2D p1, Coordinate2D p2)
    {
        var x = (p1.X - origin.X) * (p2.X - origin.X);
        var y = (p1.Y - origin.Y) * (p2.Y - origin.Y);
        return x + y;
    }

    /// <summary>
    /// Get the largest absolute coordinate value of this coordinate.
    /// </summary>
    internal double AbsMaxCoord => Math.Max(Math.Abs(X), Math.Abs(Y));

    internal double MagnitudeSquared
    {
        get
        {
            // The value is taken from the square root and then squared, so it may differ from X*X
            // + Y*Y in the last bits. It is NaN for an empty coordinate.
            var magnitude = Magnitude;
            return magnitude * magnitude;
        }
    }

    /// <summary>Calculate the distance from a point to a lineSegment. If the point is on
    /// the lineSegment the distance returned will be 0.</summary>
    /// <param name="lineSegment">The endpoints representing the lineSegment.</param>
    /// <returns>Returns a double which is the distance from the point to the lineSegment.</returns>
    internal double Distance(LineSegment lineSegment)
    {
        // A point on the segment is at distance 0 and returns before any line is built.
        if (IsOnLineSegment(lineSegment))
        {
            return 0;
        }

        // if the point projects onto a line
        if (InternalGeometryLine.PointIsOnLine(this, lineSegment))
        {
            //then it projects onto the segment since IsOnLinesegment returned false,
            // or it doesn't project onto the line and so the minimum distance is
            //to one of the end points of the line.
            return Math.Min((this - lineSegment.StartCoordinate).Magnitude, (this - lineSegment.EndCoordinate).Magnitude);
        }

        // When the perpendicular foot lies beyond an endpoint, the nearest point of the segment is that endpoint.
        var projection = DotProduct(lineSegment.StartCoordinate, this, lineSegment.EndCoordinate);
        if (projection < 0 || projection > (lineSegment.EndCoordinate - lineSegment.StartCoordinate).MagnitudeSquared)
        {
            return Math.Min((this - lineSegment.StartCoordinate).Magnitude, (this - lineSegment.EndCoordinate).Magnitude);
        }

        //Otherwise the perpendicular foot lies within the lineSegment, so the distance is the distance to the closest point on the
        //line. This point is also not on the lineSegment.
        var line = new InternalGeometryLine(lineSegment);
        return line.Distance(this);
    }

    /// <summary>
    /// Determines whether this Coordinate is on the circular arc.
    /// </summary>
    /// <param name="arc">Arc to test with.</param>
    /// <returns>Returns boolean value to indicate if the point is on the arc.</returns>
    internal bool IsOnCircularArc(EllipticArcSegment arc)
    {
        const double tol = 1E-12;
        // Endpoints are accepted before the radius and angle tests. The angle tests use strict
        // comparisons and would otherwise reject a point sitting exactly on the start or end
        // angle.
        if ((this - arc.StartCoordinate).Magnitude < tol || (this - arc.EndCoordinate).Magnitude < tol)
        {
            return true;
        }

        var dx = X - arc.CenterPoint.X;
        var dy = Y - arc.CenterPoint.Y;
        var distanceFromCenter = Math.Sqrt((dx * dx) + (dy * dy));

        // Point is not on circle if its radius is not equal to this circle arc's radius:
        if (Math.Abs(arc.SemiMajorAxis - distanceFromCenter) > tol)
        {
            return false;
        }

        // Ensure unlimited angle ranges from 0.0 to 2.0*PI
        var A0 = arc.StartAngle;
        // A single addition of 2π maps an angle in [-2π, 0) into [0, 2π). Start, end and point
        // angles must be on that same range before they can be compared.
        if (A0 < 0.0)
        {
            A0 += 2.0 * Math.PI;
        }

        var A1 = arc.EndAngle;
        if (A1 < 0.0)
        {
            A1 += 2.0 * Math.PI;
        }

        // Atan2 returns values in (-π, π], so after the correction below A lies in [0, 2π). That
        // matches the range of A0 and A1.
        var A = Math.Atan2(dy, dx);
        if (A < 0.0)
        {
            A += 2.0 * Math.PI;
        }

        if (arc.IsCounterClockwise)
        {
            // In the counter-clockwise case, A0 < A1 means the arc does not cross angle 0. When A0
            // > A1 the arc wraps past 0, so A qualifies if it lies above A0 or below A1. For
            // example, with A0 = 3π/2 and A1 = π/2, A = 0.1 is on the arc.
            return A0 < A1 ? A0 < A && A < A1 : A > A0 || A < A1;
        }

        // A0, A1 and A now lie in [0, 2π). When A0 > A1 the clockwise arc stays within that range,
        // so the point must fall strictly between them. Otherwise the arc passes through angle 0
        // and the test becomes an "or". The inequalities are strict, but exact endpoints were
        // already accepted by the tolerance check above.
        return A0 > A1 ? A0 > A && A > A1 : A < A0 || A > A1;
    }

    /// <summary>
    /// Determines whether this Coordinate is on the lineSegment.
    /// </summary>
    /// <param name="lineSegment">LineSegment to test with.</param>
    /// <returns>Returns boolean value to indicate if the point is on lineSegment.</returns>
    internal bool IsOnLineSegment(LineSegment lineSegment)
    {
        //By looking at the parameters we can check if a point is actually on the lineSegment or not.
        var distanceRatio = DistanceAlongSegment(lineSegment);
        // A NaN ratio fails both comparisons, so a point that PointIsOnLine rejects is never on
        // the segment. Both endpoints, with ratios 0 and 1, are included.
        return (distanceRatio >= 0 && distanceRatio <= 1);
    }

    /// <summary>
    /// Determines the ratio of the distance of this coordinate along the
    /// given lineSegment to the total distance of the lineSegment's length.
    /// </summary>
    /// <param name="lineSegment">LineSegment to calculate distance.</param>
    /// <param name="asRatio">Boolean value indicating whether to return a ratio instead of a double value.</param>
    /// <returns>Ratio of the point along lineSegment.</returns>
    internal double DistanceAlongSegment(LineSegment lineSegment, bool asRatio = true)
    {
        //If this point doesn't project onto the lineSegment, then return NaN as this parameter is invalid.
        var line = new InternalGeometryLine(lineSegment);
        // NaN marks a point that PointIsOnLine rejects. Callers compare the result with ranges,
        // and NaN fails every such comparison.
        if (!line.PointIsOnLine(this))
        {
            return double.NaN;
        }

        //Get the distance between the origin of the lineSegment and this point
        var distance = (this - lineSegment.StartCoordinate).Magnitude;

        //Safety check to ensure that the distance is always positive. This is a possible situation if this point
        //projects onto the infinite line formed by the lineSegment but edge wise does not actually fall along
        //the lineSegment. We therefore change the sign of the distance before the division into the segment length is performed.
        var directionsAreEqual = DotProduct(lineSegment.StartCoordinate, this, lineSegment.EndCoordinate) >= 0;
        // The distance is negated when the vector from start to this point points away from the
        // segment's direction.
        if (!directionsAreEqual)
        {
            distance = -distance;
        }

        // Return the distance, or distance ratio depending on the boolean parameter.
        return asRatio ? distance / lineSegment.Length : distance;
    }
}
