using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    /// <summary>
    /// Contract every step type implements: validate, run, then finish or stop.
    /// </summary>
    internal interface IStep
    {
        /// <summary>
        /// Called before RunStep to reject arguments the step cannot use.
        /// </summary>
        bool ValidateStepArgs(StepArgs stepArgs);
        Task<RunStatus> RunStep(StepArgs stepArgs);

        /// <summary>
        /// Comment defaults to empty, so finishing without a comment sends an empty string.
        /// </summary>
        Task FinishStep(string jobId, string stepId, string comment = "");

        Task StopStep(string jobId, string stepId);
    }
}
