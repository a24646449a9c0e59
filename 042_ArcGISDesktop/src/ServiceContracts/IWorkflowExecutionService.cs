/*
 * Managed form of the native step-execution interface with string job and step IDs, where the
 * execute calls return WorkflowExecutionInfo through a Task instead of filling a ref struct.
 */
using System.Threading.Tasks;

namespace ServiceContracts
{
  internal interface IWorkflowExecutionService
  {
    string[] GetActiveSteps(string jobID);

    Task<bool> CanCompleteCurrentStep(string jobID, string stepID);

    bool CanProceedToNextStep(string jobID, string stepID);

    Task<WorkflowExecutionInfo> ExecuteStepAsync(string jobID, string stepID, bool complete);

    Task<WorkflowExecutionInfo> FinishSplitExecutionStepAsync(string jobID, string stepID, string[] args);

    void SetCurrentStep(string jobID, string stepID);
  }
}
