/*
 * Exception for an invalid user name, offering the usual constructors: none, message, and message
 * with an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur whenever an invalid user name is specified.
    /// </summary>
    [Serializable]
    public sealed class InvalidUserException : Exception
    {
        public InvalidUserException()
            : base()
        {
        }

        public InvalidUserException(string message)
            : base(message)
        {
        }

        public InvalidUserException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Private because the class is sealed; serialization uses it to rebuild a deserialized
        /// instance.
        /// </summary>
        private InvalidUserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
