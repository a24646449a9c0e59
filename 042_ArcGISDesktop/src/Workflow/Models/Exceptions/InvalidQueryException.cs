using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents an error an invalid query is specified while enquiring Jobs or Tasks
    /// </summary>
    [Serializable]
    public sealed class InvalidQueryException : Exception
    {
        /// <summary>
        /// Derives directly from Exception and is sealed, so it has no subtypes to order catch
        /// blocks around.
        /// </summary>
        public InvalidQueryException()
            : base()
        {
        }

        public InvalidQueryException(string message)
            : base(message)
        {
        }

        public InvalidQueryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private InvalidQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
