using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while establishing a connection to workflow manager server
    /// </summary>
    [Serializable]
    public class ConnectionException : Exception
    {
        /// <summary>
        /// DuplicateConnectionException derives from this type, so a handler for this type also
        /// catches duplicates.
        /// </summary>
        public ConnectionException()
            : base()
        {
        }

        public ConnectionException(string message)
            : base(message)
        {
        }

        public ConnectionException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Protected so derived types can chain deserialization to it.
        /// </summary>
        protected ConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
