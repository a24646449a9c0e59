using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System;
using System.Threading.Tasks;

namespace ServiceContracts.NativeWrappers
{
    /// <summary>
    /// This class is a convenience class for the native workflow APIs. 
    /// All of the reference types(string, array, and so on) are marshaled as out parameters within a "ref" 
    /// structure. This is a major pain for .Net developers. This class takes the method calls and 
    /// encapsulates them into a single "in" string or a single "out" string. Additionally this class marshals 
    /// all events so consumers of these events receive native strings which are then converted to .Net 
    /// strings marshaled by the .Net platform. 
    /// </summary>
    internal class WorkflowExecutionServiceWrapper : IWorkflowExecutionService, INativeWorkflowExecutionSync, IDesktopServiceRegisterSync
    {
        #region Private Fields

        private INativeWorkflowExecutionService executionService;
        /// <summary>
        /// Held weakly so the wrapper does not keep the listener alive; once the listener is
        /// collected, engine events are dropped.
        /// </summary>
        private WeakReference<IWorkflowExecutionSync> parentSync;
        #endregion

        /// <summary>
        /// Only an IWorkflowExecutionSync becomes the listener; any other object leaves the
        /// previous listener in place, but the wrapper still registers itself with the engine.
        /// </summary>
        public void Advise(object pSync)
        {
            if (pSync is IWorkflowExecutionSync)
                this.ParentSync = (IWorkflowExecutionSync)pSync;

            (this.ExecutionService as IDesktopServiceRegisterSync)?.Advise((object)this);
        }

        public void Unadvise()
        {
            (this.ExecutionService as IDesktopServiceRegisterSync)?.Unadvise();
        }

        #region Private Properties

        /// <summary>
        /// The underlying C++ workflow execution service
        /// </summary>
        private INativeWorkflowExecutionService ExecutionService
        {
            get { return executionService; }
        }

        /// <summary>
        /// Returns null once the listener has been collected or was never set, so every event
        /// forwarder uses a null-conditional call.
        /// </summary>
        private IWorkflowExecutionSync ParentSync
        {
            get 
            { 
                IWorkflowExecutionSync s = null;
                parentSync?.TryGetTarget(out s);

                return s;
            }
            set { parentSync = new WeakReference<IWorkflowExecutionSync>(value); }
        }
        #endregion

        #region Constructor

        public WorkflowExecutionServiceWrapper(INativeWorkflowExecutionService workflowExecutionServiceNative)
        {
            executionService = workflowExecutionServiceNative;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs synchronously on the calling thread; the result is only wrapped in a completed
        /// task.
        /// </summary>
        public Task<bool> CanCompleteCurrentStep(string jobID, string stepID)
        {
            return Task.FromResult(ExecutionService.CanCompleteCurrentStep(jobID.ToInt(), stepID.ToInt()));
        }

        /// <summary>
        /// Checks if the "Execute Step" command can be executed to proceed to the next step.  
        /// </summary>
        /// <param name="jobID">ID of the selectd job.</param>
        /// <param name="stepID">ID of the current step.</param>
        /// <returns></returns>
        public bool CanProceedToNextStep(string jobID, string stepID)
        {
            return ExecutionService.CanProceedToNextStep(jobID.ToInt(), stepID.ToInt());
        }

        /// <summary>
        /// Executes a workflow step and returns execution info.  
        /// </summary>
        /// <param name="jobID">ID of the selected job.</param>
        /// <param name="stepID">ID of the current step.</param>
        /// <param name="complete">Indicates whether the step is the last one in the workflow (FALSE to continue the workflow, TRUE to complete it).</param>
        /// <returns></returns>
        public Task<WorkflowExecutionInfo> ExecuteStepAsync(string jobID, string stepID, bool complete)
        {
            // The engine call runs on the Pro main CIM thread, and the info structure is filled by
            // the engine through the ref parameter.
            return QueuedTask.Run<WorkflowExecutionInfo>(
                () =>
                {
                    WorkflowExecutionInfo wei = new WorkflowExecutionInfo();
                    ExecutionService.ExecuteStep(jobID.ToInt(), stepID.ToInt(), complete, ref wei);
                    return wei;
                }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        /// <summary>
        /// Same threading as ExecuteStepAsync; args are passed to the engine unchanged, and a null
        /// array stays null.
        /// </summary>
        public Task<WorkflowExecutionInfo> FinishSplitExecutionStepAsync(string jobID, string stepID, string[] args)
        {
            return QueuedTask.Run<WorkflowExecutionInfo>(
                () =>
                {
                    WorkflowExecutionInfo wei = new WorkflowExecutionInfo();
                    ExecutionService.FinishSplitExecutionStep(jobID.ToInt(), stepID.ToInt(), args, ref wei);
                    return wei;
                }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public void SetCurrentStep(string jobID, string stepID)
        {
            ExecutionService.SetCurrentStep(jobID.ToInt(), stepID.ToInt());
        }

        public string[] GetActiveSteps(string jobID)
        {
            // Ids of zero or below come back as null entries, so callers must allow for null in
            // the returned array.
            return ExecutionService.GetActiveSteps(jobID.ToInt()).ToStrings();
        }
        #endregion

        #region INativeWorkflowExecutionSync Implementation

        void INativeWorkflowExecutionSync.OnJobUpdated(int jobID)
        {
            // The engine reports numeric ids; listeners receive them as strings to match the
            // string ids used by the public methods.
            ParentSync?.OnJobUpdated(jobID.ToString());
        }

        /// <summary>
        /// The ref values go to the listener by reference, so its answers flow back to the engine;
        /// without a listener they stay as the engine set them.
        /// </summary>
        void INativeWorkflowExecutionSync.OnAskQuestion(string strQuestion, string strResponses, ref int pResponse, ref string strNote, ref string pResponseVal)
        {
            ParentSync?.OnAskQuestion(strQuestion, strResponses, ref pResponse, ref strNote, ref pResponseVal);
        }

        void INativeWorkflowExecutionSync.OnPromptNextStep(string strResponses, ref int pResponse)
        {
            ParentSync?.OnPromptNextStep(strResponses, ref pResponse);
        }

        /// <summary>
        /// Returns null when no listener is attached.
        /// </summary>
        string[] INativeWorkflowExecutionSync.OnCallback(string className, string methodName, string assemblyPath, string[] args)
        {
            return ParentSync?.OnCallback(className, methodName, assemblyPath, args);
        }

        string[,] INativeWorkflowExecutionSync.OnCallback2Dim(string className, string methodName, string assemblyPath, string[] args)
        {
            return ParentSync?.OnCallback2Dim(className, methodName, assemblyPath, args);
        }

        /// <summary>
        /// The job is converted even when no listener is attached to receive it.
        /// </summary>
        void INativeWorkflowExecutionSync.OnWorkflowUpdated(JobInfoStruct jobInfo, object[,] currentStepInfo)
        {
            var job = JobInfoConverter.ToJob(jobInfo, currentStepInfo);

            ParentSync?.OnWorkflowUpdated(job);
        }

        #endregion
    }
}
