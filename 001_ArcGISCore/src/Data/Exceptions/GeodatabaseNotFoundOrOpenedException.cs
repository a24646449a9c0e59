/*
 * Exception for a geodatabase or data store that cannot be found or opened; each constructor
 * passes the same fixed message to the base class.
 */
using System;

namespace ArcGIS.Core.Data.Exceptions
{
    [Serializable]
    public class GeodatabaseNotFoundOrOpenedException : GeodatabaseException
    {
        private const string ErrorMessage = "Cannot find or open the specified geodatabase or data store.";

	    public GeodatabaseNotFoundOrOpenedException()
            : base(ErrorMessage)
        {
        }

        public GeodatabaseNotFoundOrOpenedException(string auxErrorMessage)
           : base(ErrorMessage + " - " + auxErrorMessage)
        {
        }

        /// <summary>
        /// Keeps the fixed message unchanged and attaches the causing exception as the inner
        /// exception.
        /// </summary>
        public GeodatabaseNotFoundOrOpenedException(Exception innerException)
        : base(ErrorMessage, innerException)
        {
        }                
    }
}
