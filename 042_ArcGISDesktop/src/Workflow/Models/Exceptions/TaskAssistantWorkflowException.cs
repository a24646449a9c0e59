/*
 * Exception for failures while handling Task Assistant workflow requests, left unsealed so other
 * exception types can derive from it.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while handling Task Assistant workflow requests
    /// </summary>
    [Serializable]
    public class TaskAssistantWorkflowException : Exception
    {
        public TaskAssistantWorkflowException()
            : base()
        {
        }

        public TaskAssistantWorkflowException(string message)
            : base(message)
        {
        }

        public TaskAssistantWorkflowException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Protected, so a derived serializable exception can chain its own serialization
        /// constructor to this one.
        /// </summary>
        protected TaskAssistantWorkflowException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
