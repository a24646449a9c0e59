/*
 * A value type holding X, Y, Z, M and an integer ID, together with bit flags that record which of
 * Z, M and ID are set. The constructors and the Z, M and ID setters keep the flags in step with
 * the values. Conversions bring in Coordinate2D, Coordinate3D and MapPoint values and turn back
 * into the first two, and AreEqual compares coordinates with NaN treated as equal to NaN.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Represents a value stored in coordinate arrays.
  /// </summary>
  /// <remarks>
  /// Because not all clients are able to reference _MapPoints.dll,
  /// we cannot use GeomCoordinate.
  /// </remarks>

  [ComVisible(true)]

  public struct Coordinate
  {
    #region Constants
    //defines the coordinate awareness
    const int cHasZ = 0x01;      //Z value is set
    const int cHasM = 0x02;      //M value is set
    const int cHasID = 0x04;     //ID value is set
    #endregion
    #region Member Variables

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    double _x;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    double _y;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    double _z;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    double _m;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    int _id;
    /// <summary>
    /// Bit set of cHasZ, cHasM and cHasID, read and written through _hasz, _hasm and _hasId.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    int _flags;
    #endregion
    #region Constructors

    /// <summary>
    /// Copies every value and awareness flag from the map point. _flags is assigned before the flag
    /// properties are used because a struct constructor must assign every field before calling its
    /// members.
    /// </summary>
    internal Coordinate(ArcGIS.Core.Geometry.MapPoint mapPoint)
    {
      _x = mapPoint.X;
      _y = mapPoint.Y;
      _z = mapPoint.Z;
      _m = mapPoint.M;
      _id = mapPoint.ID;
      _flags = 0;
      _hasz = mapPoint.HasZ;
      _hasm = mapPoint.HasM;
      _hasId = mapPoint.HasID;
    }

    /// <summary>
    /// XY only: Z is 0, M is NaN and no flags are set.
    /// </summary>
    internal Coordinate(double x, double y)
    {
      _x = x;
      _y = y;
      _z = 0;
      _m = double.NaN;
      _id = 0;
      _flags = 0;
    }

    internal Coordinate(double x, double y, double z)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = double.NaN;
      _id = 0;
      _flags = 0;
      _hasz = true;
    }

    internal Coordinate(double x, double y, double z, double m)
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

    internal Coordinate(double x, double y, double z, double m, int id)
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

    /// <summary>
    /// Starts from the all-zero struct, then SetDefault makes X, Y and M NaN, so the result counts
    /// as empty.
    /// </summary>
    internal static Coordinate CreateDefault()
    {
      Coordinate retVal = new Coordinate();
      retVal.SetDefault();
      return retVal;
    }

    #endregion
	#region Properties

    //Coordinate awareness.
    internal bool _hasz
    {
      get { return ((_flags & cHasZ) != 0); }
      set
      {
        if (value == true)
          _flags |= cHasZ;
        else
          _flags &= ~cHasZ;
      }
    }

    internal bool _hasm
    {
      get { return ((_flags & cHasM) != 0); }
      set
      {
        if (value == true)
          _flags |= cHasM;
        else
          _flags &= ~cHasM;
      }
    }

    internal bool _hasId
    {
      get { return ((_flags & cHasID) != 0); }
      set
      {
        if (value == true)
          _flags |= cHasID;
        else
          _flags &= ~cHasID;
      }
    }

    /// <summary>
    /// Empty when either X or Y is NaN; Z, M and ID play no part.
    /// </summary>
    internal bool IsEmpty
    {
      get { return (double.IsNaN(X) || double.IsNaN(Y)); }
    }

    /// <summary>
    /// Leaves Z, M, ID and the flags unchanged.
    /// </summary>
    internal void SetEmpty()
    {
      X = Y = double.NaN;
    }

    internal double X
    {
      get { return _x; }
      set { _x = value; }
    }

    internal double Y
    {
      get { return _y; }
      set { _y = value; }
    }

    internal double Z
    {
      get { return _z; }
      set
      {
        // Any assignment, NaN included, marks Z as set; the X and Y setters touch no flags.
        _hasz = true;
        _z = value;
      }
    }

    internal double M
    {
      get { return _m; }
      set
      {
        _hasm = true;
        _m = value;
      }
    }

    internal int ID
    {
      get { return _id; }
      set
      {
        _hasId = true;
        _id = value;
      }
    }

    #endregion
    /// <summary>
    /// Clears all flags, and unlike SetEmpty it also resets Z, M and ID.
    /// </summary>
    internal void SetDefault()
    {
      _x = _y = _m = Double.NaN;
      _z = _id = 0;
      _hasz = false;
      _hasm = false;
      _hasId = false;
    }


    #region helper functions

    //Helper functions to set coordinate awareness flags
    void setAwareness(bool hasz, bool hasm, bool hasid)
    {
      // Replaces the whole flag set rather than adding to it.
      int flags = hasz ? cHasZ : 0;
      flags |= hasm ? cHasM : 0;
      flags |= hasid ? cHasID : 0;
      _flags = flags;
    }
    #endregion

    #region New members

    /// <summary>
    /// Flags come from the arguments, not from the values; ID stays 0 and unflagged.
    /// </summary>
    internal Coordinate(double x, double y, double z, double m, bool hasz, bool hasm)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = 0;
      _flags = 0;
      setAwareness(hasz, hasm, false);
    }

    internal Coordinate(double x, double y, double z, double m, int id, bool hasz, bool hasm, bool hasId)
    {
      _x = x;
      _y = y;
      _z = z;
      _m = m;
      _id = id;
      _flags = 0;
      setAwareness(hasz, hasm, hasId);
    }

	internal MapPoint ToMapPoint(SpatialReference sr = null)
	{
	return new MapPoint(this, sr);
	}

	/// <summary>
	/// Implicit: a 2D value gets Z 0, M NaN and no flags, while the 3D form below sets only the Z
	/// flag.
	/// </summary>
	public static implicit operator Coordinate(ArcGIS.Core.Geometry.Coordinate2D coordinate)
	{
		return new Coordinate(coordinate.X, coordinate.Y);
	}

	public static implicit operator Coordinate(ArcGIS.Core.Geometry.Coordinate3D coordinate)
	{
		return new Coordinate(coordinate.X, coordinate.Y, coordinate.Z);
	}

	/// <summary>
	/// Explicit because M, ID and the flags are dropped, and Z is dropped too for the 2D form.
	/// </summary>
	public static explicit operator Coordinate2D(Coordinate coordinate)
	{
		return new Coordinate2D(coordinate.X, coordinate.Y);
	}

	public static explicit operator Coordinate3D(Coordinate coordinate)
	{
		return new Coordinate3D(coordinate.X, coordinate.Y, coordinate.Z);
	}
	
	/// <summary>
	/// Goes through the MapPoint constructor, so the flags follow the point's own HasZ, HasM and
	/// HasID.
	/// </summary>
	public static explicit operator Coordinate(MapPoint point)
	{
		return new Coordinate(point);
	}

	/// <summary>
	/// Flags are compared only when checkFlags is true, while ID and all four doubles are always
	/// compared, even a Z or M whose flag is off. For example, two coordinates from CreateDefault
	/// are equal even though their X is NaN.
	/// </summary>
	internal static bool AreEqual(Coordinate c1, Coordinate c2, bool checkFlags = false)
	{
		if (checkFlags && c1._flags != c2._flags)
			return false;

		if (c1.ID != c2.ID)
			return false;

		if (!DoublesAreEqual(c1.X, c2.X))
			return false;

		if (!DoublesAreEqual(c1.Y, c2.Y))
			return false;

		if (!DoublesAreEqual(c1.Z, c2.Z))
			return false;

		if (!DoublesAreEqual(c1.M, c2.M))
			return false;

		return true;
	}

	/// <summary>
	/// Exact comparison with no tolerance, except that two NaNs count as equal, unlike the ==
	/// operator.
	/// </summary>
	private static bool DoublesAreEqual(double d1, double d2)
	{
		if (double.IsNaN(d1) && double.IsNaN(d2))
			return true;
			
		return d1 == d2;
	}
	

#endregion
}
}
