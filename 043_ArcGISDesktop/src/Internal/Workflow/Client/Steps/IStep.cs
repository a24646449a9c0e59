/*
 * Declares what every workflow step type provides: validate its arguments, run it, then finish,
 * stop or release it by job and step id. It also names the run outcomes and the step kinds.
 */
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// Ok shares the value 0 with Success, so the two compare equal.
    /// </summary>
    internal enum RunStatus { Success = 0, Ok = Success, Error, Cancel }

    internal enum StepType { ProMapping = 0, DefineLocation, OpenApp, ProGP, Unknown }

    internal interface IStep
    {
        bool ValidateStepArgs(StepArgs stepArgs);
        Task<RunStatus> RunStep(StepArgs stepArgs);

        Task FinishStep(string jobId, string stepId, string comment = "");

        Task StopStep(string jobId, string stepId);

        /// <summary>
        /// Lets the step go without finishing or stopping it on the server.
        /// </summary>
        Task DeactivateStep(string jobId, string stepId);
    }
}
