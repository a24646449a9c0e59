/*
 * Declares a base exception for server communication errors and three sealed subclasses for
 * communication failures, missing jobs and invalid workflow names. All four carry Obsolete
 * attributes pointing to ArcGIS.Desktop.Workflow.Client, so code that uses them gets an obsolete
 * warning. Catching WorkflowManagerServerException also catches AGOLException,
 * JobNotFoundException and InvalidWorkflowException.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while generic communication with server
    /// </summary>
    [Obsolete("Class is deprecated, please use class in ArcGIS.Desktop.Workflow.Client instead.")]
    [Serializable]
    public class WorkflowManagerServerException : Exception
    {
        /// <summary>
        /// Leaves Message at the runtime's default text for the exception type.
        /// </summary>
        public WorkflowManagerServerException()
            : base()
        {

        }

        public WorkflowManagerServerException(string message)
            : base(message)
        {
        }

        public WorkflowManagerServerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Protected, unlike the subclasses' private ones, so each sealed subclass can chain its
        /// serialization constructor to it.
        /// </summary>
        protected WorkflowManagerServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents errors that occur while attempting to communicate to server
    /// </summary>
    [Obsolete("Class is deprecated, please use class in ArcGIS.Desktop.Workflow.Client instead.")]
    [Serializable]
    public sealed class AGOLException : WorkflowManagerServerException
    {
        public AGOLException()
            : base()
        {
        }

        public AGOLException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the inner exception, so the underlying cause stays available through
        /// InnerException.
        /// </summary>
        public AGOLException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Private is enough for a sealed type; the serializer reaches it through reflection.
        /// </summary>
        private AGOLException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents the error that occurs while querying a Job on the server but the job is not found
    /// </summary>
    [Obsolete("Class is deprecated, please use class in ArcGIS.Desktop.Workflow.Client instead.")]
    [Serializable]
    public sealed class JobNotFoundException : WorkflowManagerServerException
    {
        public JobNotFoundException()
            : base()
        {
        }

        public JobNotFoundException(string message)
            : base(message)
        {
        }

        public JobNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private JobNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents error that occurs when an invalid workflow name is specified
    /// </summary>
    [Obsolete("Class is deprecated, please use class in ArcGIS.Desktop.Workflow.Client instead.")]
    [Serializable]
    public sealed class InvalidWorkflowException : WorkflowManagerServerException
    {
        public InvalidWorkflowException()
            : base()
        {
        }

        public InvalidWorkflowException(string message)
            : base(message)
        {
        }

        public InvalidWorkflowException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private InvalidWorkflowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
