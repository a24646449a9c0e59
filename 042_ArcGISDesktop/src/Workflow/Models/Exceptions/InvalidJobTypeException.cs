using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur when trying to create a job for an invalid job type on Workflow Manager server.
    /// </summary>
    [Serializable]
    public sealed class InvalidJobTypeException : Exception
    {
        /// <summary>
        /// Derives directly from Exception, so only a handler for this type or for Exception
        /// catches it.
        /// </summary>
        public InvalidJobTypeException()
            : base()
        {
        }

        public InvalidJobTypeException(string message)
            : base(message)
        {
        }

        public InvalidJobTypeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor the runtime calls during deserialization; private because the class is
        /// sealed.
        /// </summary>
        private InvalidJobTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
