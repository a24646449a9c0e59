using System;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A lightweight structure that holds X, Y and Z values, the 3D counterpart of
  /// <see cref="Coordinate2D"/>.
  /// </summary>
  public struct Coordinate3D : IEquatable<Coordinate3D>
  {
    /// <summary>Gets or sets the X value.</summary>
    public double X { get; set; }

    /// <summary>Gets or sets the Y value.</summary>
    public double Y { get; set; }

    /// <summary>Gets or sets the Z value.</summary>
    public double Z { get; set; }

    /// <summary>Creates a Coordinate3D from X, Y and Z values.</summary>
    public Coordinate3D(double x, double y, double z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    /// <summary>Creates a Coordinate3D from the X, Y and Z of a MapPoint.</summary>
    public Coordinate3D(MapPoint mapPoint)
    {
      X = mapPoint.X;
      Y = mapPoint.Y;
      Z = mapPoint.Z;
    }

    /// <summary>Sets the X, Y and Z values.</summary>
    public void SetComponents(double x, double y, double z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    /// <summary>True when X or Y is NaN; Z is not looked at.</summary>
    public bool IsXYEmpty => double.IsNaN(X) || double.IsNaN(Y);

    /// <summary>The length of the vector from the origin to this coordinate.</summary>
    public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

    /// <summary>Creates a MapPoint with these X, Y and Z values.</summary>
    public MapPoint ToMapPoint(SpatialReference spatialReference = null) => new((Internal.Geometry.Coordinate)this, spatialReference);

    /// <summary>The vector of length one in the direction of this coordinate.</summary>
    public Coordinate3D GetUnitVector()
    {
      double magnitude = Magnitude;
      return new Coordinate3D(X / magnitude, Y / magnitude, Z / magnitude);
    }

    /// <summary>The 3D distance between two coordinates.</summary>
    public static double Distance(Coordinate3D coordinate1, Coordinate3D coordinate2)
    {
      double dx = coordinate2.X - coordinate1.X;
      double dy = coordinate2.Y - coordinate1.Y;
      double dz = coordinate2.Z - coordinate1.Z;
      return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    public override bool Equals(object obj) => obj is Coordinate3D other && Equals(other);

    public override int GetHashCode() => (X, Y, Z).GetHashCode();

    public bool Equals(Coordinate3D other) => X == other.X && Y == other.Y && Z == other.Z;

    public static bool operator ==(Coordinate3D lhs, Coordinate3D rhs) => lhs.Equals(rhs);

    public static bool operator !=(Coordinate3D lhs, Coordinate3D rhs) => !lhs.Equals(rhs);
  }
}
