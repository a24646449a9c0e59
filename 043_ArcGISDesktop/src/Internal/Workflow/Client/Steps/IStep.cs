using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// How a step run in the client ended. Success is zero so a default value reads as success; Ok is another name for it.
    /// </summary>
    internal enum RunStatus { Success = 0, Ok = Success, Error, Cancel }

    /// <summary>
    /// The kinds of step the client runs itself; Unknown covers step types with no handler.
    /// </summary>
    internal enum StepType { ProMapping = 0, DefineLocation, OpenApp, ProGP, Unknown }

    /// <summary>
    /// What every step the client runs does: check its arguments, run, then finish, stop or be deactivated.
    /// </summary>
    internal interface IStep
    {
        /// <summary>
        /// Called before RunStep to reject arguments the step cannot use.
        /// </summary>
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
