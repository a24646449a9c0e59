using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while establishing a connection to workflow manager server. This exception is thrown when a previous connection is still active
    /// </summary>
    [Serializable]
    public sealed class DuplicateConnectionException : ConnectionException
    {
        /// <summary>
        /// Catch this before ConnectionException; in the reverse order this handler is never
        /// reached.
        /// </summary>
        public DuplicateConnectionException()
            : base()
        {
        }

        public DuplicateConnectionException(string message)
            : base(message)
        {
        }

        public DuplicateConnectionException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private is enough because the class is sealed.
        /// </summary>
        private DuplicateConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
