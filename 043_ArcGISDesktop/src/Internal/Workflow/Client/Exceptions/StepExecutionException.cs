/*
 * Defines an exception type with no fields of its own. It forwards the message and inner cause to
 * Exception, so callers can catch it apart from other failures.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
    [Serializable]
    internal class StepExecutionException : Exception
    {
        public StepExecutionException()
        {
        }

        public StepExecutionException(string message) : base(message)
        {
        }

        public StepExecutionException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo. It is protected so derived types can call
        /// it.
        /// </summary>
        protected StepExecutionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
