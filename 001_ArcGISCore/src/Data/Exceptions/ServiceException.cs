using System;

namespace ArcGIS.Core.Data.Exceptions;

/// <summary>
/// The exception type that is thrown when a web service error occurs.
/// </summary>
/// <seealso cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException" />
[Serializable]
public class ServiceException : GeodatabaseException
{
    /// <summary>
    /// Used only by the constructor that takes just an inner exception, so a wrapped cause still
    /// carries a readable message of this type's own. The parameterless constructor passes nothing
    /// to GeodatabaseException, so its message comes from there, not from this text. Any change
    /// here alters Message for every wrapped service failure.
    /// </summary>
    private const string ErrorMessage = "A web service exception has occurred.";

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.Data.Exceptions.ServiceException" />
    /// class.
    /// </summary>
    public ServiceException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.Data.Exceptions.ServiceException" />
    /// class with the specified error message.
    /// </summary>
    /// <param name="errorMessage">A message that describes the error.</param>
    public ServiceException(string errorMessage) : base(errorMessage)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.Data.Exceptions.ServiceException" />
    /// class with the specified inner exception.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception.
    /// </param>
    public ServiceException(Exception innerException) : base(
      ErrorMessage, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.Data.Exceptions.ServiceException" />
    /// class with the specified error message and inner exception.
    /// </summary>
    /// <param name="errorMessage">A message that describes the error.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception.
    /// </param>
    public ServiceException(string errorMessage, Exception innerException)
      : base(errorMessage, innerException)
    {
    }
}
