/*
 * Builds the geometry exception for spatial reference and transformation failures. The message is
 * "ProjectionEngineException" plus a detail that DetailFromHR picks from the code. The message,
 * code and inner exception go to GeometryException, and ExceptionType reports the
 * ProjectionEngineException kind.
 */
using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// The generic exception that is thrown when some operation requested of the geometry service cannot be performed
  /// because transformations cannot be processed.
  /// 
  /// </summary>
  public class ProjectionEngineException : GeometryException
  {
    private const string _exMessage = "ProjectionEngineException";

    /// <summary>
    /// Example: code -2147188971 gives "ProjectionEngineException: Input geometries do not have
    /// same spatial reference."
    /// </summary>
    internal ProjectionEngineException(int code, Exception inExc)
      : base(ProjectionEngineException._exMessage + ProjectionEngineException.DetailFromHR(code), code, inExc)
    {
    }

    /// <summary>
    /// The type of this exception.
    /// 
    /// </summary>
    /// <value>
    /// the type of this exception.
    /// </value>
    public override GeometryException.GeometryExceptionType ExceptionType => GeometryException.GeometryExceptionType.ProjectionEngineException;

    /// <summary>
    /// Internal lookup from a code to its detail text. Each detail starts with ": ", and unknown
    /// codes return an empty string.
    /// </summary>
    internal static string DetailFromHR(int code)
    {
      switch (code)
      {
        case -2147188983:
          return ": Envelopes cannot have arbitrary transformations applied to them.";
        case -2147188971:
          return ": Input geometries do not have same spatial reference.";
        case -2147188953:
          return ": The operation requires the presence of a spatial reference.";
        case -2147188946:
          return ": The project method cannot do a datum transformation directly on segments.";
        case -2147188904:
          return ": The transformation is undefined.";
        case -2147188903:
          return ": The geometry is Z-Aware, but its spatial reference has no Z domain or resolution defined.";
        case -2147188902:
          return ": The geometry is M-Aware, but its spatial reference has no M domain or resolution defined.";
        case -2147188888:
          return ": The xy cluster tolerance was too large for the extent of the data.";
        case -1610350101:
          return ": Cannot create spatial reference from specified input text.";
        // An unlisted code leaves the message as the bare prefix.
        default:
          return "";
      }
    }

    /// <summary>
    /// Names for the handled codes. E_C_GEOMETRY_INVALID_SR_WKT comes from a different numeric
    /// range from the rest.
    /// </summary>
    internal enum Code
    {
      E_GEOMETRY_TRANSFORMENVELOPE = -2147188983,
      E_GEOMETRY_INCONSISTANT_SPATIAL_REFERENCE = -2147188971,
      E_GEOMETRY_UNDEFINED_SPATIAL_REFERENCE = -2147188953,
      E_GEOMETRY_PROJECTDATUM = -2147188946,
      E_GEOMETRY_TRANSFORMATION_UNDEFINED = -2147188904,
      E_GEOMETRY_SR_Z_MISMATCH = -2147188903,
      E_GEOMETRY_SR_M_MISMATCH = -2147188902,
      E_GEOMETRY_TOLERANCE_TOO_LARGE_FOR_EXTENT = -2147188888,
      E_C_GEOMETRY_INVALID_SR_WKT = -1610350101,
    }
  }
}
