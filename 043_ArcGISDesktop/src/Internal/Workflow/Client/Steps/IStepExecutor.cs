using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// Runs the steps that the server asks the client for, and finishes, stops or lets go the one held for a job's step.
    /// </summary>
    internal interface IStepExecutor
    {
        Task<RunStatus> RunStep(StepInfoRequiredMessage msg);
        Task<bool> FinishStep(string jobId, string stepId, string comment = "");
        Task<bool> StopStep(string jobId, string stepId, string comment = "");
        Task<bool> DeactivateStep(string jobId, string stepId);
        /// <summary>
        /// Drops whatever is held for the job's step.
        /// </summary>
        void ClearStep(string jobId, string stepId);
    }
}
