using ArcGIS.Core.Data.Exceptions;
using System;

namespace ArcGIS.Core.Data
{
    /// <summary>
    /// Exception raised when a web service returns an unexpected response, such as an unexpected timeout, a bad certificate, or other unanticipated condition.
    /// </summary>
#if !NET &&!ANDROID && !IOS
    [Serializable]
#endif
    public class ServiceException : GeodatabaseException
    {
        private const string ErrorMessage = "A web service exception has occurred.";

        /// <summary>
        /// Constructor for new instances of the <see cref="ServiceException"/> class.
        /// </summary>
        public ServiceException() : base() { }

        /// <summary>
        /// Constructor for new instances of the <see cref="ServiceException"/> class with the specified message.
        /// </summary>
        /// <param name="errorMessage">The error message that explains the reason for the exception.</param>
        public ServiceException(string errorMessage) : base(errorMessage) { }

        /// <summary>
        /// Constructor for new instances of the <see cref="ServiceException"/> class that includes the specified inner exception.
        /// </summary>
        /// <param name="innerException">The exception that was the cause or reason for the <see cref="ServiceException"/>.</param>
        public ServiceException(System.Exception innerException) : base(ErrorMessage, innerException) { }

        /// <summary>
        /// Constructor for new instances of the <see cref="ServiceException"/> class that includes the specified error message and inner exception.
        /// </summary>
        /// <param name="errorMessage">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that was the cause or reason for the <see cref="ServiceException"/>.</param>
        public ServiceException(string errorMessage, System.Exception innerException) : base(errorMessage, innerException) { }
    }
}
