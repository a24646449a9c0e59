/*
 * Builds a geometry exception whose message is the prefix "GeometryObjectException" followed by a
 * detail text that DetailFromHR picks from the numeric code. Each constructor funnels into the
 * two-argument form, which passes the composed message, the code and an optional inner exception
 * to GeometryException. ExceptionType reports the GeometryObjectException kind, so callers can
 * branch on the kind without type checks. The Code enum names every value that the switch handles,
 * but the switch matches literal numbers, so the two lists have to be kept in step by hand.
 */
using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// The generic exception that is thrown when some unspecified exception has occurred while executing a client
  /// request.
  /// 
  /// </summary>
  [Serializable]
  public class GeometryObjectException : GeometryException
  {
    /// <summary>
    /// The fixed prefix of every message this class builds. The detail text, when there is one,
    /// follows it directly.
    /// </summary>
    private const string _exMessage = "GeometryObjectException";

    /// <summary>
    /// Code 0 matches no case, so the message is just "GeometryObjectException" and there is no
    /// inner exception.
    /// </summary>
    internal GeometryObjectException() : this(0, null)
    {
    }

    /// <summary>
    /// Same as the full constructor but with no inner exception attached.
    /// </summary>
    internal GeometryObjectException(int code) : this(code, null)
    {
    }

    /// <summary>
    /// Example: code -2147188990 gives the message "GeometryObjectException: An operation on an
    /// empty geometry was attempted." The code and inExc go to the base constructor unchanged.
    /// </summary>
    internal GeometryObjectException(int code, Exception inExc)
      : base(GeometryObjectException._exMessage + GeometryObjectException.DetailFromHR(code), code, inExc)
    {
    }

    /// <summary>
    /// The type of this exception.
    /// 
    /// </summary>
    /// <value>
    /// the type of this exception.
    /// </value>
    public override GeometryException.GeometryExceptionType ExceptionType => GeometryException.GeometryExceptionType.GeometryObjectException;

    /// <summary>
    /// This method is private, so only this class's constructors build its detail text. Each detail
    /// starts with ": " so that it joins the prefix directly, and an unmatched code yields an empty
    /// string.
    /// </summary>
    private static string DetailFromHR(int code)
    {
      switch (code)
      {
        // The cases follow the same order as the entries in Code, which makes it easy to check
        // that the two stay in step.
        case -2147188990:
          return ": An operation on an empty geometry was attempted.";
        case -2147188984:
          return ": Envelopes cannot be rotated.";
        case -2147188982:
          return ": The geometry parameter was of the wrong type for the method.";
        case -2147188981:
          return ": The geometry type is not supported.";
        case -2147188976:
          return ": Something other than a point was added to a multipoint.";
        case -2147188969:
          return ": The part could not be found in the geometry.";
        case -2147188968:
          return ": The operation cannot be performed on a non-simple geometry.";
        case -2147188963:
          return ": A null geometry does not correspond to any Esri geometry type.";
        case -2147188961:
          return ": Something other than a polygon was encountered.";
        case -2147188960:
          return ": Something other than a polyline was encountered.";
        case -2147188959:
          return ": Something other than a geometry was encountered.";
        case -2147188940:
          return ": The geometry is not Z-Aware.";
        case -2147188939:
          return ": The geometry is not M-Aware.";
        case -2147188938:
          return ": A SegmentGraph can only organize polyline and polygon objects.";
        case -2147188937:
          return ": The geometries could not be topologically structured.";
        case -2147188936:
          return ": The coordinates of this geometry are out of bounds.";
        case -2147188928:
          return ": The geometry is not ID-Aware.";
        case -2147188924:
          return ": The geometry has undefined Z-values for some of its vertices.";
        case -2147188923:
          return ": The geometry has undefined M-values for some of its vertices.";
        case -2147188918:
          return ": The geometry contains a ring that is invalid or has an undefined type.";
        case -2147188917:
          return ": The given ring is not of the required type. For example, an inner ring may be used where an outer ring is required.";
        // Although the text asks for an interior part, this code is named E_GEOMETRY_EXTERIORPART
        // in Code.
        case -2147188913:
          return ": An interior part must be specified.";
        case -2147188909:
          return ": The operation could not be performed because the geometry is degenerate.";
        case -2147188907:
          return ": The same segment has been added to the geometry more than once.";
        case -2147188906:
          return ": The number of control points is insufficient.";
        case -2147188905:
          return ": The participating segments must be Bezier curves.";
        case -2147188901:
          return ": The geometries are not all of the same type.";
        case -2147188900:
          return ": The geometries must be polylines or polygons.";
        case -2147188898:
          return ": A polygon part has no defined Z-values.";
        case -2147188897:
          return ": No segment available to determine extrapolation ratio.";
        // Separate codes report a combined Z-or-M overflow, a Z-only overflow and an M-only
        // overflow, so callers can tell which coordinate failed.
        case -2147188881:
          return ": The Z or M coordinates of this geometry are out of bounds.";
        case -2147188880:
          return ": The Z coordinates of this geometry are out of bounds.";
        case -2147188879:
          return ": The M coordinates of this geometry are out of bounds.";
        case -2147188877:
          return ": The geometry must have only one part.";
        // The last four codes belong to the E_C_ group in Code and lie in a different numeric
        // range from the codes above.
        case -1610350106:
          return ": Cannot convert geo coordinate string to xy-coordinates.";
        case -1610350104:
          return ": Cannot convert xy-coordinates to geo coordinate string.";
        case -1610350103:
          return ": XML serialization/deserialization failed.";
        case -1610350102:
          return ": JSON serialization/deserialization failed.";
        // Any code not listed above, including 0, adds no detail.
        default:
          return "";
      }
    }

    /// <summary>
    /// Maps names to the codes that the switch recognises, one entry per case. Changing a value
    /// here does not change the switch.
    /// </summary>
    internal enum Code
    {
      E_GEOMETRY_EMPTYGEOMETRY = -2147188990,
      E_GEOMETRY_ROTATEENVELOPE = -2147188984,
      E_GEOMETRY_WRONGTYPE = -2147188982,
      E_GEOMETRY_UNKNOWNTYPE = -2147188981,
      E_GEOMETRY_NONPOINT = -2147188976,
      E_GEOMETRY_PARTNOTFOUND = -2147188969,
      E_GEOMETRY_NOTSIMPLE = -2147188968,
      E_GEOMETRY_NULL = -2147188963,
      E_GEOMETRY_NONPOLYGON = -2147188961,
      E_GEOMETRY_NONPOLYLINE = -2147188960,
      E_GEOMETRY_NONGEOMETRY = -2147188959,
      E_GEOMETRY_NOT_Z_AWARE = -2147188940,
      E_GEOMETRY_NOT_M_AWARE = -2147188939,
      E_GEOMETRY_SEGMENTGRAPH_CANTLOAD = -2147188938,
      E_GEOMETRY_SEGMENTGRAPH_CONSTRUCTERROR = -2147188937,
      E_GEOMETRY_OUT_OF_BOUNDS = -2147188936,
      E_GEOMETRY_NOT_ID_AWARE = -2147188928,
      E_GEOMETRY_NOT_Z_SIMPLE = -2147188924,
      E_GEOMETRY_NOT_M_SIMPLE = -2147188923,
      E_GEOMETRY_UNDEFINEDRING = -2147188918,
      E_GEOMETRY_INVALIDRINGTYPE = -2147188917,
      E_GEOMETRY_EXTERIORPART = -2147188913,
      E_GEOMETRY_DEGENERATEGEOMETRY = -2147188909,
      E_GEOMETRY_DUPLICATESEGMENTPOINTER = -2147188907,
      E_GEOMETRY_INSUFFICIENT_CONTROLPOINTS = -2147188906,
      E_GEOMETRY_NOT_BEZIERCURVES = -2147188905,
      E_GEOMETRY_INPUT_TYPE_MISMATCH = -2147188901,
      E_GEOMETRY_INPUT_TYPE_INCORRECT = -2147188900,
      E_GEOMETRY_PART_ZS_ARE_NAN = -2147188898,
      E_GEOMETRY_CANNOT_EXTRAPOLATE_BY_SEGMENT = -2147188897,
      E_GEOMETRY_ZM_OUT_OF_BOUNDS = -2147188881,
      E_GEOMETRY_Z_OUT_OF_BOUNDS = -2147188880,
      E_GEOMETRY_M_OUT_OF_BOUNDS = -2147188879,
      E_GEOMETRY_NOT_SINGLEPART = -2147188877,
      E_C_GEOMETRY_GEOCOORD_TO_XY_FAILED = -1610350106,
      E_C_GEOMETRY_XY_TO_GEOCOORD_FAILED = -1610350104,
      E_C_GEOMETRY_XML_SERIALIZATION_FAILED = -1610350103,
      E_C_GEOMETRY_JSON_SERIALIZATION_FAILED = -1610350102,
    }
  }
}
