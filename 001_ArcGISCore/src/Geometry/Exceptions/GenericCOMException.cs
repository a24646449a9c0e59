using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
  /// <summary>
  /// Exception thrown when the error data does not match any defined exceptions.
  /// 
  /// </summary>
  public class GenericCOMException : Exception
  {
    private const string _exMessage = "COMException";
    private readonly Exception _exception;

    /// <summary>
    /// The corresponding exception.
    /// 
    /// </summary>
    /// <value>The underlying exception.</value>
    public Exception Exception => this._exception;

    /// <summary>
    /// Constructs a new GenericCOMException with the underlying exception.
    /// 
    /// </summary>
    /// <param name="exception"/>
    internal GenericCOMException(Exception exception)
    {
      this._exception = exception;
    }

    /// <summary>
    /// Returns the wrapped inner exception, not the wrapper, so callers throw a plain Exception or
    /// an OperationCanceledException with this message.
    /// </summary>
    internal static Exception CreateException(int code, Exception inExc)
    {
      string message = GenericCOMException._exMessage + GenericCOMException.DetailFromHR(code);
      GenericCOMException comException;
      // The abort code becomes an OperationCanceledException so that a cancelled operation can be
      // caught as a cancellation.
      if (code == -2147467260)
        comException = new GenericCOMException((Exception) new OperationCanceledException(message, inExc));
      else
        comException = new GenericCOMException(new Exception(message, inExc));
      // The HRESULT is set on the wrapper only, so the returned inner exception does not carry the
      // code.
      comException.HResult = code;
      return comException.Exception;
    }

    /// <summary>
    /// Known codes map to ": " plus a sentence; any other code yields an empty string.
    /// </summary>
    internal static string DetailFromHR(int code)
    {
      switch (code)
      {
        case -2147467260:
          return ": The operation has been canceled.";
        case -2147467259:
          return ": An unspecified error has occurred.";
        default:
          return "";
      }
    }

    internal enum Code
    {
      E_GEOMETRY_ABORT = -2147467260, // 0x80004004
      E_FAIL = -2147467259, // 0x80004005
    }
  }
}
