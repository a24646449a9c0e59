using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
    /// <summary>
    /// An error that the workflow server reported; the server's error types (InvalidStepException, ...) derive from it,
    /// and LocalizedMessage carries the text shown for it.
    /// </summary>
    [Serializable]
    public class WorkflowManagerServerException : Exception
    {
        public WorkflowManagerServerException()
        {
        }

        public WorkflowManagerServerException(string message) : base(message)
        {
        }

        public WorkflowManagerServerException(string message, Exception inner) : base(message, inner)
        {
        }

        protected WorkflowManagerServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string LocalizedMessage { get; set; }
    }
}
