using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Represents the result of a workflow execution from the return code of workflow execution gp tool ExecuteWorkflow
    /// If the workflow has no return code, it will still return object of WorkflowExecutionResult with HasReturnCode property set to false
    /// </summary>
    public sealed class WorkflowExecutionResult
    {
        /// <summary>
        /// Copied from the service result but not exposed publicly.
        /// </summary>
        internal ServiceContracts.jobSplitExecutionMode SplitExecutionMode { get; set; }
        /// <summary>
        /// if the workflow has a return code
        /// </summary>
        public bool HasReturnCode { get; internal set; }
        /// <summary>
        /// Return code of the workflow, only available when HasReturnCode is true
        /// </summary>
        public long ReturnCode { get; internal set; }

        /// <summary>
        /// Runtime exception from the workflow
        /// </summary>
        public WorkflowExecutionException Exception { get; private set; }

        /// <summary>
        /// Exception stays null unless the service reports an error. The error code travels as the
        /// HRESULT of the inner COMException.
        /// </summary>
        internal WorkflowExecutionResult(ServiceContracts.WorkflowExecutionInfo info)
        {
            SplitExecutionMode = info.SplitExecutionMode;
            HasReturnCode = info.hasReturnCode;
            ReturnCode = info.returnCode;
            if (info.threwError)
            {
                Exception = new WorkflowExecutionException(info.errorDescription, new COMException(info.errorDescription, info.errorCode));
            }
        }
    }
}
