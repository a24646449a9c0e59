/*
 * Base exception for jobs that cannot be executed; UnmetDependendencyException and
 * WorkflowExecutionJobNotFoundException derive from it, so catching this type also catches both.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur whenver a Job cannot be executed.
    /// </summary>
    [Serializable]
    public class WorkflowExecutionException : Exception
    {
        public WorkflowExecutionException()
            : base()
        {
        }

        public WorkflowExecutionException(string message)
            : base(message)
        {
        }

        public WorkflowExecutionException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Protected so the derived types' serialization constructors can chain here.
        /// </summary>
        protected WorkflowExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
