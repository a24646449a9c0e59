/*
 * Exception for a version that cannot be processed. Its constructors either set HResult from a
 * code and wrap an inner exception, or record the document version involved. ExceptionType reports
 * the enum's single value unless a subclass overrides it.
 */
using System;

namespace ArcGIS.Desktop.Core
{
  [Serializable]
  public class InvalidVersionException : Exception
  {
    private const string _exMessage = "InvalidVersionException";
    private string _docVersion = "";

    /// <summary>
    /// The message is "InvalidVersionException" plus a suffix that DetailFromHR returns unchanged
    /// for every code, so only HResult tells codes apart.
    /// </summary>
    internal InvalidVersionException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), inExc)
    {
      HResult = code;
    }

    internal InvalidVersionException(string message, int code, Exception inExc) : base(message, inExc)
    {
      HResult = code;
    }

    /// <summary>
    /// Only this constructor assigns DocVersion; every other path leaves it as the initial empty
    /// string.
    /// </summary>
    internal InvalidVersionException(string message, string docVersion) : base(message)
    {
      DocVersion = docVersion;
    }

    internal InvalidVersionException(string message) : base(message) { }

    public virtual InvalidVersionException.Type ExceptionType
    {
      get { return InvalidVersionException.Type.InvalidVersionException; }
    }

    private static string DetailFromHR(int code)
    {
      return ": this is a version cannot be processed.";
    }

    internal string DocVersion
    {
      get { return _docVersion; }
      set { _docVersion = value; }
    }

    public enum Type : int
    {
      InvalidVersionException = 0,
    }
  }
}
