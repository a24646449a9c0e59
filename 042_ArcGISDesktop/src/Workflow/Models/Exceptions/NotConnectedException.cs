using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur when the add-in is not connected to Workflow Manager Server.
    /// </summary>
    [Serializable]
    public sealed class NotConnectedException : Exception
    {
        /// <summary>
        /// Separate from ConnectionException; a handler for that type does not catch this one.
        /// </summary>
        public NotConnectedException()
            : base()
        {
        }

        public NotConnectedException(string message)
            : base(message)
        {
        }

        public NotConnectedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private NotConnectedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
