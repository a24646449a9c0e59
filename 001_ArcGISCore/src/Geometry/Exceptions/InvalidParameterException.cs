/*
 * Builds the geometry exception used for invalid arguments. The message is
 * "InvalidParameterException" plus a detail that DetailFromHR picks from the numeric code. The
 * message, code and inner exception go to GeometryException, and ExceptionType reports the
 * InvalidParameterException kind. The Code enum names each value that the switch handles.
 */
using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// The argument exception that is thrown when an invalid parameter is passed to the called function.
  /// 
  /// </summary>
  public class InvalidParameterException : GeometryException
  {
    /// <summary>
    /// The prefix of every message. A known code appends ": " and its detail text.
    /// </summary>
    private const string _exMessage = "InvalidParameterException";

    /// <summary>
    /// There is only one constructor, so every instance needs both a code and an inner exception,
    /// which may be null. Example: code -2147188885 gives "InvalidParameterException: The buffer
    /// distance must be a valid floating point number."
    /// </summary>
    internal InvalidParameterException(int code, Exception inExc)
      : base(InvalidParameterException._exMessage + InvalidParameterException.DetailFromHR(code), code, inExc)
    {
    }

    /// <summary>
    /// The type of this exception.
    /// 
    /// </summary>
    /// <value>
    /// the type of this exception.
    /// </value>
    public override GeometryException.GeometryExceptionType ExceptionType => GeometryException.GeometryExceptionType.InvalidParameterException;

    /// <summary>
    /// Internal rather than private, so other code in the assembly can get the detail text for a
    /// code without creating the exception. An unknown code returns an empty string.
    /// </summary>
    internal static string DetailFromHR(int code)
    {
      switch (code)
      {
        // This value is named W_ERROR_INVALID_INDEX in Code. It is listed last in the enum but
        // checked first here, and it lies outside the E_GEOMETRY_ range.
        case -2147220091:
          return ": Invalid index.";
        case -2147188989:
          return ": The input parameters could not be reasonably interpreted - for example, asking for the 2D result of a polyline/polygon intersection.";
        case -2147188988:
          return ": An arc construction operation was given an invalid radius.";
        case -2147188987:
          return ": An arc construction operation was given an invalid chord distance.";
        case -2147188980:
          return ": The parameters to a geometric construction did not provide enough information to complete the construction.";
        case -2147188979:
          return ": An arc construction operation was given an invalid angle.";
        case -2147188964:
          return ": The specified splitting distance is not included in the curve to be split.";
        case -2147188951:
          return ": Input geometries do not have same dimensions.";
        case -2147188944:
          return ": An elliptic arc construction operation was given invalid axes.";
        case -2147188919:
          return ": Something other than a multipatch was encountered.";
        case -2147188912:
          return ": The input interface does not belong to a triangle strip object.";
        case -2147188911:
          return ": The input interface does not belong to a triangle fan object.";
        case -2147188910:
          return ": The input interface does not belong to a 3-dimensional vector.";
        case -2147188891:
          return ": The specified combination of relation and geometry types is not valid.";
        // These three buffer codes report a bad side option, a bad end option and a bad distance
        // value in turn.
        case -2147188887:
          return ": The side option used by the BufferConstruction service must be one of: esriBufferLeft, esriBufferRight, esriBufferFull.";
        case -2147188886:
          return ": The end option used by the BufferConstruction service must be one of: esriBufferFlat, esriBufferRound.";
        case -2147188885:
          return ": The buffer distance must be a valid floating point number.";
        case -2147188884:
          return ": The authority parameter is too long.";
        case -2147188883:
          return ": The wkt parameter is too long.";
        case -2147188882:
          return ": An input parameter is too small.";
        // The geodesic-buffer range check reported by this code also appears in Code as
        // E_GEOMETRY_GEODESIC_BUFFER_COORD_OUT_OF_RANGE.
        case -2147188871:
          return ": The input was outside a +-360 longitude range or outside +-90 latitude.";
        case -2147188868:
          return ": Cannot buffer points or polyines by a negative distance.";
        case -2147188866:
          return ": Cannot buffer a geometry with a distance of zero.";
        // An unlisted code leaves the message as the bare prefix.
        default:
          return "";
      }
    }

    /// <summary>
    /// Names for the codes handled above. The switch uses literal numbers, so it has to be updated
    /// along with this enum.
    /// </summary>
    internal enum Code
    {
      E_GEOMETRY_INCONSISTANT_PARAMS = -2147188989,
      E_GEOMETRY_INVALID_RADIUS = -2147188988,
      E_GEOMETRY_INVALID_CHORD = -2147188987,
      E_GEOMETRY_UNDERCONSTRAINED = -2147188980,
      E_GEOMETRY_INVALID_ANGLE = -2147188979,
      E_GEOMETRY_BAD_SPLIT_DISTANCE = -2147188964,
      E_GEOMETRY_INCONSISTANT_DIMENSIONS = -2147188951,
      E_GEOMETRY_INVALID_AXES = -2147188944,
      E_GEOMETRY_NONMULTIPATCH = -2147188919,
      E_GEOMETRY_NONTRIANGLESTRIP = -2147188912,
      E_GEOMETRY_NONTRIANGLEFAN = -2147188911,
      E_GEOMETRY_NONVECTOR3D = -2147188910,
      E_GEOMETRY_WRONG_RELATION_AND_TYPE = -2147188891,
      E_GEOMETRY_BUFFER_INVALID_SIDE_OPTION = -2147188887,
      E_GEOMETRY_BUFFER_INVALID_END_OPTION = -2147188886,
      E_GEOMETRY_BUFFER_INVALID_BUFFER_DISTANCE = -2147188885,
      E_GEOMETRY_AUTHORITY_TOO_LONG = -2147188884,
      E_GEOMETRY_WKT_TOO_LONG = -2147188883,
      E_GEOMETRY_PARAMETER_TOO_SMALL = -2147188882,
      E_GEOMETRY_GEODESIC_BUFFER_COORD_OUT_OF_RANGE = -2147188871,
      E_GEOMETRY_BUFFER_NEGATIVE_DISTANCE = -2147188868,
      E_GEOMETRY_BUFFER_DISTANCE_ZERO = -2147188866,
      W_ERROR_INVALID_INDEX = -2147220091,
    }
  }
}
