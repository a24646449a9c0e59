using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur whenever an extension property is not found in the secondary username property.
    /// This error is used by sequential mode of check out
    /// </summary>
    [Serializable]
    public sealed class ExtPropNotFoundException : Exception
    {
        /// <summary>
        /// Derives directly from Exception, outside the execution hierarchy, so a
        /// WorkflowExecutionException handler does not catch it.
        /// </summary>
        public ExtPropNotFoundException()
            : base()
        {
        }

        public ExtPropNotFoundException(string message)
            : base(message)
        {
        }

        public ExtPropNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private ExtPropNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
