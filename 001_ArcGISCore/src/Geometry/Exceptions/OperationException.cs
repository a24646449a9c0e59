/*
 * Builds the geometry exception for operations that cannot be carried out on the given object. The
 * message is "OperationException" plus a detail that DetailFromHR picks from the code. The
 * message, code and inner exception go to GeometryException, and ExceptionType reports the
 * OperationException kind. The Code enum names each handled value.
 */
using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// The exception that is thrown when an operation requested of the geometry service cannot be performed because
  /// that operation is illegal on that object.
  /// 
  /// </summary>
  public class OperationException : GeometryException
  {
    /// <summary>
    /// The message prefix. The detail text from DetailFromHR is appended to it directly.
    /// </summary>
    private const string _exMessage = "OperationException";

    /// <summary>
    /// Example: code -2147188934 gives "OperationException: This operation produced too many
    /// points." inExc is passed on as the inner exception.
    /// </summary>
    internal OperationException(int code, Exception inExc)
      : base(OperationException._exMessage + OperationException.DetailFromHR(code), code, inExc)
    {
    }

    /// <summary>
    /// The type of this exception.
    /// 
    /// </summary>
    /// <value>
    /// the type of this exception.
    /// </value>
    public override GeometryException.GeometryExceptionType ExceptionType => GeometryException.GeometryExceptionType.OperationException;

    /// <summary>
    /// Internal, so other code in the assembly can look up the detail text on its own. Unknown
    /// codes give an empty string.
    /// </summary>
    internal static string DetailFromHR(int code)
    {
      switch (code)
      {
        case -2147188948:
          return ": Something went wrong in Polygon/Polyline simplification.";
        case -2147188945:
          return ": The fillet could not be constructed according to specs.";
        case -2147188943:
          return ": A cut operation could not classify all parts of the polygon as being left or right of the cutting polyline.";
        case -2147188942:
          return ": The Relate operator couldn't evaluate the specified relation expression.";
        case -2147188934:
          return ": This operation produced too many points.";
        case -2147188926:
          return ": Can't use ConstructUnion on a point.";
        case -2147188916:
          return ": The operation would result in the creation of a new part, but the type of part to be created was ambiguous.";
        case -2147188899:
          return ": Cannot merge the two geometries. The edited regions overlap.";
        case -2147188896:
          return ": Cannot merge the two geometries. The edits overlap.";
        case -2147188895:
          return ": Cannot convert between linear and angular units.";
        case -2147188893:
          // This cancellation code is E_GEOMETRY_OPERATION_CANCELLED, which is different from the
          // abort code that GenericCOMException turns into an OperationCanceledException. Here it
          // only produces an OperationException message.
          return ": The geometry operation was cancelled.";
        case -2147188890:
          return ": A client has attempted to re-enter a BufferConstruction object while its ConstructBuffers operation was executing.";
        case -2147188889:
          return ": An error occurred during the buffer operation.";
        case -2147188878:
          return ": Cannot do 3D operations on curve segments.";
        case -2147188876:
          return ": Some combinations of geometries with vertical segments cannot be evaluated with a 9DEM relational expression.";
        case -2147188872:
          return ": A buffer cannot currently cover both poles.";
        // An unlisted code adds no detail.
        default:
          return "";
      }
    }

    /// <summary>
    /// Names for the handled codes, in the same order as the cases. The switch does not read these
    /// values, so both lists have to be edited together.
    /// </summary>
    internal enum Code
    {
      E_GEOMETRY_SIMPLIFYFAILED = -2147188948,
      E_GEOMETRY_FILLET_FAILED = -2147188945,
      E_GEOMETRY_CANT_CUT_POLYGON = -2147188943,
      E_GEOMETRY_BADRELATION = -2147188942,
      E_GEOMETRY_TOOMANYPOINTS = -2147188934,
      E_GEOMETRY_CONSTRUCTPOINTUNION = -2147188926,
      E_GEOMETRY_AMBIGUOUSPARTTYPE = -2147188916,
      E_GEOMETRY_EDITED_REGIONS_OVERLAP = -2147188899,
      E_GEOMETRY_EDITS_OVERLAP = -2147188896,
      E_GEOMETRY_UNIT_CONVERSION = -2147188895,
      E_GEOMETRY_OPERATION_CANCELLED = -2147188893,
      E_GEOMETRY_BUFFERCONSTRUCTION_INUSE = -2147188890,
      E_GEOMETRY_BUFFERFAILURE = -2147188889,
      E_GEOMETRY_CANNOT_DO_3D_OPERATIONS_ON_CURVES = -2147188878,
      E_GEOMETRY_CANT_EVALUATE_RELATION_MATRIX = -2147188876,
      E_GEOMETRY_BUFFER_INVOLVES_BOTH_POLES = -2147188872,
    }
  }
}
