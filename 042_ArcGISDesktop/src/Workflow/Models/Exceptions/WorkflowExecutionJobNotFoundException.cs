using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur whenever a Job whose execution is requested does not exist.
    /// </summary>
    [Serializable]
    public sealed class WorkflowExecutionJobNotFoundException : WorkflowExecutionException
    {
        /// <summary>
        /// Derives from WorkflowExecutionException; catch it before its base when the missing-job
        /// case needs separate handling.
        /// </summary>
        public WorkflowExecutionJobNotFoundException()
            : base()
        {
        }

        public WorkflowExecutionJobNotFoundException(string message)
            : base(message)
        {
        }

        public WorkflowExecutionJobNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private WorkflowExecutionJobNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
