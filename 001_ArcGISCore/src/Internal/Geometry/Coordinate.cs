/*
 * Holds one vertex as X, Y, Z, M and ID values, plus a bit set saying which of Z, M and ID the
 * vertex carries. The constructors and the Z, M and ID setters switch those bits on, but X and Y
 * never touch them. Conversions link it to Coordinate2D, Coordinate3D and MapPoint, and AreEqual
 * compares two vertices with or without their awareness bits.
 */
using System.ComponentModel;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Geometry
{
  [System.Runtime.InteropServices.ComVisible(true)]
  public struct Coordinate
  {
    /// <summary>
    /// The X and Y values decide emptiness: a NaN in either one makes the coordinate empty.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _x;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _y;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _z;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _m;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _id;

    /// <summary>
    /// Packs the Z, M and ID awareness as the bits below, so Z with ID but no M is 0b101, which is
    /// 5.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _flags;

    private const int cHasZ = 0b001;
    private const int cHasM = 0b010;
    private const int cHasID = 0b100;


    internal Coordinate(
      MapPoint mapPoint)
    {
      _x = mapPoint.X;
      _y = mapPoint.Y;
      _z = mapPoint.Z;
      _m = mapPoint.M;
      _id = mapPoint.ID;
      // The struct's fields must all be assigned before the _hasz, _hasm and _hasId setters can
      // run on this, so _flags starts at zero first.
      _flags = 0;
      _hasz = mapPoint.HasZ;
      _hasm = mapPoint.HasM;
      _hasId = mapPoint.HasID;
    }

    internal Coordinate(
      double x,
      double y)
    {
      _x = x;
      _y = y;
      // Z gets 0 and M gets NaN, but no awareness bit is set, so the result is a plain XY
      // coordinate.
      _z = 0.0;
      _m = double.NaN;
      _id = 0;
      _flags = 0;
    }

    internal Coordinate(
      double x,
      double y,
      double z)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = double.NaN;
      _id = 0;
      _flags = 0;
      _hasz = true;
    }

    internal Coordinate(
      double x,
      double y,
      double z,
      double m)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = 0;
      _flags = 0;
      _hasz = true;
      _hasm = true;
    }

    internal Coordinate(
      double x,
      double y,
      double z,
      double m,
      int id)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = id;
      _flags = 0;
      _hasz = true;
      _hasm = true;
      _hasId = true;
    }

    internal static Coordinate CreateDefault()
    {
      // A parameterless new gives X and Y of 0, which is not empty, so SetDefault is needed to
      // make the result empty.
      Coordinate result = new Coordinate();
      result.SetDefault();
      return result;
    }

    internal bool IsEmpty
    {
      get
      {
        return double.IsNaN(X) || double.IsNaN(Y);
      }
    }

    /// <summary>
    /// Only X and Y change; Z, M, ID and the awareness bits keep their values.
    /// </summary>
    internal void SetEmpty()
    {
      X = Y = double.NaN;
    }

    internal double X
    {
      get
      {
        return _x;
      }
      set
      {
        _x = value;
      }
    }

    internal double Y
    {
      get
      {
        return _y;
      }
      set
      {
        _y = value;
      }
    }

    internal double Z
    {
      get
      {
        return _z;
      }
      // Assigning Z, and likewise M or ID, also marks the coordinate as aware of it, even when the
      // value is 0 or NaN.
      set
      {
        _hasz = true;
        _z = value;
      }
    }

    internal double M
    {
      get
      {
        return _m;
      }
      set
      {
        _hasm = true;
        _m = value;
      }
    }

    internal int ID
    {
      get
      {
        return _id;
      }
      set
      {
        _hasId = true;
        _id = value;
      }
    }

    internal void SetDefault()
    {
      _x = _y = _m = double.NaN;
      _z = _id = 0;
      // Clears all three bits, so a default coordinate is XY only as well as empty.
      _hasz = _hasm = _hasId = false;
    }

    internal MapPoint ToMapPoint(SpatialReference sr = null)
    {
      return new MapPoint(this, sr);
    }

    /// <summary>
    /// The result of this conversion has no awareness bits. The Coordinate3D conversion below sets
    /// only the Z bit.
    /// </summary>
    public static implicit operator Coordinate(Coordinate2D coordinate)
    {
      return new Coordinate(coordinate.X, coordinate.Y);
    }

    public static implicit operator Coordinate(Coordinate3D coordinate)
    {
      return new Coordinate(coordinate.X, coordinate.Y, coordinate.Z);
    }

    /// <summary>
    /// The conversion drops Z, M, ID and the awareness bits; the 3D version below keeps Z but drops
    /// M and ID.
    /// </summary>
    public static explicit operator Coordinate2D(Coordinate coordinate)
    {
      return new Coordinate2D(coordinate.X, coordinate.Y);
    }

    public static explicit operator Coordinate3D(Coordinate coordinate)
    {
      return new Coordinate3D(coordinate.X, coordinate.Y, coordinate.Z);
    }

    public static implicit operator Coordinate(MapPoint point)
    {
      return new Coordinate(point);
    }

    internal bool _hasz
    {
      get { return (_flags & cHasZ) != 0; }
      set
      {
        if (value)
          _flags |= cHasZ;
        else
          _flags &= ~cHasZ;
      }
    }
    internal bool _hasm
    {
      get { return (_flags & cHasM) != 0; }
      set
      {
        if (value)
          _flags |= cHasM;
        else
          _flags &= ~cHasM;
      }
    }
    internal bool _hasId
    {
      get { return (_flags & cHasID) != 0; }
      set
      {
        if (value)
          _flags |= cHasID;
        else
          _flags &= ~cHasID;
      }
    }
    /// <summary>
    /// Replaces the whole bit set rather than adding to it, so any flag not passed as true ends up
    /// cleared.
    /// </summary>
    private void setAwareness(bool hasz, bool hasm, bool hasid)
    {
      int flags = (hasz ? cHasZ : 0);
      flags |= (hasm ? cHasM : 0);
      flags |= (hasid ? cHasID : 0);
      _flags = flags;
    }

    internal Coordinate(
      double x,
      double y,
      double z,
      double m,
      bool hasz,
      bool hasm)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = 0;
      _flags = 0;
      setAwareness(hasz, hasm, false);
    }

    internal Coordinate(
      double x,
      double y,
      double z,
      double m,
      int id,
      bool hasz,
      bool hasm,
      bool hasId)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = id;
      _flags = 0;
      setAwareness(hasz, hasm, hasId);
    }

    /// <summary>
    /// When checkFlags is false, two coordinates with the same values but different Z, M or ID
    /// awareness compare as equal. ID is always compared exactly with ==.
    /// </summary>
    internal static bool AreEqual(Coordinate c1, Coordinate c2, bool checkFlags = false)
    {
      if (checkFlags)
        return ((c1._flags == c2._flags) &&
                (c1.ID == c2.ID) &&
                (Utilities.DoublesAreEqualOrNaN(c1.X, c2.X)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.Y, c2.Y)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.Z, c2.Z)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.M, c2.M)));
      else
        return (c1.ID == c2.ID &&
                (Utilities.DoublesAreEqualOrNaN(c1.X, c2.X)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.Y, c2.Y)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.Z, c2.Z)) &&
                (Utilities.DoublesAreEqualOrNaN(c1.M, c2.M)));
    }
  }
}
