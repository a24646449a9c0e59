/*
 * Wraps the execution service of one connection, found through Path on first use and advised with
 * this object so that the service calls back into it. Each run method stores the caller's step
 * decision callback in a shared field for as long as the run is awaited, and clears it in a
 * finally block. The service's questions arrive through OnAskQuestion and OnPromptNextStep and are
 * answered by that callback, or by the default callback when no run has set one. Job and workflow
 * updates are passed on to the JobsManager of the same Path, and callback requests name a class,
 * method and assembly that are loaded and invoked by reflection. Each synchronous method blocks on
 * its async counterpart.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ServiceContracts;
using Resources = ArcGIS.Desktop.Internal.Workflow.Properties.Resources;

namespace ArcGIS.Desktop.Workflow.Models
{
  /// <summary>
  /// Runs the steps of a connection's jobs through its execution service, and answers the
  /// service's questions during a run with the step decision callback of that run.
  /// </summary>
  internal sealed class WorkflowExecutionManager : IInternalWorkflowManager, IWorkflowExecutionSync
  {
    /// <summary>
    /// Created on the first read of ExecutionService; Dispose unadvises it and sets it back to
    /// null, so the next read finds and advises a service again.
    /// </summary>
    IWorkflowExecutionService executionService;
    /// <summary>
    /// Non-null only while a RunAsync call is awaiting its run; at any other time Answer uses the
    /// default callback.
    /// </summary>
    Func<StepDecision, StepDecisionResponse> stepDecisionCallback;

    string IInternalWorkflowManager.Path { get; set; }
    /// <summary>
    /// The service found on first use is cached, so changing Path afterwards does not switch
    /// services, although JobsManager is looked up again with the new Path on each use.
    /// </summary>
    string Path => (this as IInternalWorkflowManager).Path;

    IWorkflowExecutionService ExecutionService
    {
      get
      {
        if (executionService == null)
        {
          executionService = ServiceRegistry.Find<IWorkflowExecutionService>(Path);
          (executionService as IDesktopServiceRegisterSync)?.Advise(this);
        }
        return executionService;
      }
    }

    /// <summary>
    /// Unadvise is reached only if the service was created; when it never was, the null-conditional
    /// cast skips the call.
    /// </summary>
    public void Dispose()
    {
      (executionService as IDesktopServiceRegisterSync)?.Unadvise();
      executionService = null;
    }

    /// <summary>
    /// The callback is stored before run() starts, so questions asked during the run reach it; the
    /// finally block clears it even when the run throws.
    /// </summary>
    async Task<WorkflowExecutionResult> RunAsync(Func<Task<WorkflowExecutionInfo>> run, Func<StepDecision, StepDecisionResponse> callback)
    {
      stepDecisionCallback = callback;
      try
      {
        return new WorkflowExecutionResult(await run());
      }
      finally
      {
        stepDecisionCallback = null;
      }
    }

    internal Task<WorkflowExecutionResult> ExecuteStepAsync(string jobID, string stepID, Func<StepDecision, StepDecisionResponse> callback)
      => RunAsync(() => ExecutionService.ExecuteStepAsync(jobID, stepID, false), callback);

    internal WorkflowExecutionResult ExecuteStep(string jobID, string stepID, Func<StepDecision, StepDecisionResponse> callback)
      => ExecuteStepAsync(jobID, stepID, callback).GetAwaiter().GetResult();

    /// <summary>
    /// Differs from ExecuteStepAsync only in passing true instead of false as the third argument of
    /// the same service call.
    /// </summary>
    internal Task<WorkflowExecutionResult> CompleteStepAsync(string jobID, string stepID, Func<StepDecision, StepDecisionResponse> callback)
      => RunAsync(() => ExecutionService.ExecuteStepAsync(jobID, stepID, true), callback);

    internal WorkflowExecutionResult CompleteStep(string jobID, string stepID, Func<StepDecision, StepDecisionResponse> callback)
      => CompleteStepAsync(jobID, stepID, callback).GetAwaiter().GetResult();

    internal Task<WorkflowExecutionResult> FinishSplitExecutionStepAsync(string jobID, string stepID, string[] args, Func<StepDecision, StepDecisionResponse> callback)
      => RunAsync(() => ExecutionService.FinishSplitExecutionStepAsync(jobID, stepID, args), callback);

    internal WorkflowExecutionResult FinishSplitExecutionStep(string jobID, string stepID, string[] args, Func<StepDecision, StepDecisionResponse> callback)
      => FinishSplitExecutionStepAsync(jobID, stepID, args, callback).GetAwaiter().GetResult();

    /// <summary>
    /// Wraps the synchronous call in QueuedTask.Run, whereas GetStepCanBeCompletedAsync uses the
    /// task that the service itself returns.
    /// </summary>
    internal Task SetCurrentStepAsync(string jobID, string stepID) => QueuedTask.Run(() => SetCurrentStep(jobID, stepID));

    internal void SetCurrentStep(string jobID, string stepID) => ExecutionService.SetCurrentStep(jobID, stepID);

    internal Task<bool> GetStepCanBeCompletedAsync(string jobID, string stepID) => ExecutionService.CanCompleteCurrentStep(jobID, stepID);

    internal bool GetStepCanBeCompleted(string jobID, string stepID) => GetStepCanBeCompletedAsync(jobID, stepID).GetAwaiter().GetResult();

    internal Task<bool> GetStepCanProceedToNextAsync(string jobID, string stepID) => QueuedTask.Run(() => GetStepCanProceedToNext(jobID, stepID));

    internal bool GetStepCanProceedToNext(string jobID, string stepID) => ExecutionService.CanProceedToNextStep(jobID, stepID);

    JobsManager JobsManager => WorkflowModule.GetManager<JobsManager>(Path);

    void IWorkflowExecutionSync.OnJobUpdated(string jobID) => JobsManager.OnJobUpdated(this, jobID);

    void IWorkflowExecutionSync.OnWorkflowUpdated(Job job) => JobsManager.OnWorkflowUpdated(this, job);

    /// <summary>
    /// The response's code, note and value are written back through the ref parameters for the
    /// service to read.
    /// </summary>
    void IWorkflowExecutionSync.OnAskQuestion(string strQuestion, string strResponses, ref int pResponse, ref string strNote, ref string pResponseVal)
    {
      var response = Answer(new StepDecision(strQuestion, strResponses));
      pResponse = response.ReturnCode;
      strNote = response.Note;
      pResponseVal = response.Response;
    }

    void IWorkflowExecutionSync.OnPromptNextStep(string strResponses, ref int pResponse)
    {
      // The Step resource is used as both the first and the second StepDecision argument, and the
      // decision is shown as buttons; only the return code goes back.
      pResponse = Answer(new StepDecision(Resources.Step, Resources.Step, strResponses, StepDecisionDisplayType.Button)).ReturnCode;
    }

    StepDecisionResponse Answer(StepDecision decision)
      => (stepDecisionCallback ?? WorkflowExecutionCallbackFactory.GetDefaultCallback())(decision);

    /// <summary>
    /// A method that returns something other than a string array makes this cast throw
    /// InvalidCastException; a null return comes back as null.
    /// </summary>
    string[] IWorkflowExecutionSync.OnCallback(string className, string methodName, string assemblyPath, string[] args)
      => (string[])Invoke(className, methodName, assemblyPath, args);

    string[,] IWorkflowExecutionSync.OnCallback2Dim(string className, string methodName, string assemblyPath, string[] args)
      => (string[,])Invoke(className, methodName, assemblyPath, args);

    /// <summary>Runs the method that a step names, in the assembly that it names.</summary>
    static object Invoke(string className, string methodName, string assemblyPath, string[] args)
    {
      // Passing true to GetType makes a class that is not found throw; GetMethod looks the method
      // up by name alone, so a name that is not found gives null and fails when IsStatic is read.
      var type = Assembly.LoadFrom(assemblyPath).GetType(className, true);
      var method = type.GetMethod(methodName);
      // An instance method gets a new object from the parameterless constructor on every call;
      // args is passed as the single argument, so the method must take one string[] parameter.
      return method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), new object[] { args });
    }
  }
}
