using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while reconciling changes after a series of dependencies are updated.
    /// </summary>
    [Serializable]
    public sealed class UnmetDependendencyException : WorkflowExecutionException
    {
        /// <summary>
        /// Also a WorkflowExecutionException, so a catch for this type must come before one for its
        /// base.
        /// </summary>
        public UnmetDependendencyException()
            : base()
        {
        }

        public UnmetDependendencyException(string message)
            : base(message)
        {
        }

        public UnmetDependendencyException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private UnmetDependendencyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
