using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.Exceptions
{
  /// <summary>
  /// The exception type that is thrown when a TIN error occurs.
  /// </summary>
  /// <seealso cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException" />
  [Serializable]
  public class TinException : GeodatabaseException
  {
    /// <summary>
    /// Used only by the constructor that takes just an inner exception, so a wrapped cause still
    /// carries a readable message of this type's own. The parameterless constructor passes nothing
    /// to GeodatabaseException, so its message comes from there, not from this text. Any change
    /// here alters Message for every wrapped TIN failure.
    /// </summary>
    private const string ErrorMessage = "A TIN exception has occurred.";

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ArcGIS.Core.Data.Exceptions.TinException" /> class.
    /// </summary>
    public TinException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ArcGIS.Core.Data.Exceptions.TinException" /> class
    /// with the specified error message.
    /// </summary>
    /// <param name="errorMessage">A message that describes the error.</param>
    public TinException(string errorMessage) : base(errorMessage)
    {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ArcGIS.Core.Data.Exceptions.TinException" /> class
    /// with the specified inner exception.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception.
    /// </param>
    public TinException(Exception innerException) : base(
      ErrorMessage, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ArcGIS.Core.Data.Exceptions.TinException" /> class
    /// with the specified error message and inner exception.
    /// </summary>
    /// <param name="errorMessage">A message that describes the error.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception.
    /// </param>
    public TinException(string errorMessage, Exception innerException)
      : base(errorMessage, innerException)
    {
    }
  }
}
