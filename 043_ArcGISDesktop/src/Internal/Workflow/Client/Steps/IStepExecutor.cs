/*
 * Declares how a step is driven from a message that asks for step info. The step is run, then
 * finished, stopped or deactivated by job and step id, each reporting success as a bool, or
 * cleared.
 */
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal interface IStepExecutor
    {
        Task<RunStatus> RunStep(StepInfoRequiredMessage msg);
        Task<bool> FinishStep(string jobId, string stepId, string comment = "");
        /// <summary>
        /// Unlike IStep.StopStep, this takes an optional comment, empty by default.
        /// </summary>
        Task<bool> StopStep(string jobId, string stepId, string comment = "");
        Task<bool> DeactivateStep(string jobId, string stepId);
        void ClearStep(string id, string stepId);
    }
}
