/*
 * Defines a sealed exception under WorkflowManagerServerException. Each of its four constructors
 * only passes its arguments to that base, which supplies the message, inner cause and serialized
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
#pragma warning disable CA1032 // Implement standard exception constructors
    [Serializable]
    internal sealed class InvalidStepException : WorkflowManagerServerException
#pragma warning restore CA1032 // Implement standard exception constructors
    {
        public InvalidStepException()
        {
        }

        public InvalidStepException(string message) : base(message)
        {
        }

        public InvalidStepException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// It is private because the sealed class can have no subclasses to chain here.
        /// Serialization still reaches it through reflection.
        /// </summary>
        private InvalidStepException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
