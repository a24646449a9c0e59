using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents an error a query is saved under a name another query already has
    /// </summary>
    [Serializable]
    public sealed class DuplicateQueryException : Exception
    {
        /// <summary>
        /// Derives directly from Exception and is sealed, so it has no subtypes to order catch
        /// blocks around.
        /// </summary>
        public DuplicateQueryException()
            : base()
        {
        }

        public DuplicateQueryException(string message)
            : base(message)
        {
        }

        public DuplicateQueryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private DuplicateQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
