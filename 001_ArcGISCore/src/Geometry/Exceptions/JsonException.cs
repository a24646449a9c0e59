using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// The generic exception that is thrown when some operation requested of the geometry service cannot be performed
  /// because Json operations are unsupported.
  /// 
  /// </summary>
  public class JsonException : GeometryException
  {
    /// <summary>
    /// This name is the same as other JsonException types, so code that uses both must qualify it.
    /// </summary>
    private const string _exMessage = "JsonException";

    /// <summary>
    /// The message is the prefix plus the detail, which is empty for an unknown code.
    /// </summary>
    internal JsonException(int code, Exception inExc)
      : base(JsonException._exMessage + JsonException.DetailFromHR(code), code, inExc)
    {
    }

    /// <summary>
    /// The type of this exception.
    /// 
    /// </summary>
    /// <value>
    /// the type of this exception.
    /// </value>
    public override GeometryException.GeometryExceptionType ExceptionType => GeometryException.GeometryExceptionType.JsonException;

    /// <summary>
    /// Only three codes have text here; any other code yields an empty string.
    /// </summary>
    internal static string DetailFromHR(int code)
    {
      switch (code)
      {
        case -2147188870:
          return ": Cannot convert polylines or polygons with curves to JSON format.";
        case -2147188869:
          return ": Syntax error in JSON geometry representation.";
        case -2147188867:
          return ": Cannot create points from short-form point array.";
        default:
          return "";
      }
    }

    internal enum Code
    {
      E_GEOMETRY_NO_CURVES_IN_JSON = -2147188870,
      E_GEOMETRY_JSON_SYNTAX = -2147188869,
      E_GEOMETRY_JSON_BAD_SHORTFORM_POINTS = -2147188867,
    }
  }
}
