/*
 * Implements the step that shows a web app URL in a pane for a job's step. RunStep opens the pane
 * synchronously and wraps the outcome in a completed task. FinishStep closes the pane and then
 * reports a positive response to the jobs manager on a background task, while StopStep closes the
 * pane and asks the jobs manager to stop the step. All three use the same pane id together with
 * the job and step ids, so the pane opened for a step is the one closed for it.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    class OpenAppStepArgs : StepArgs
    {
        public string Url { get; set; }
    }


    class OpenAppStep : IStep
    {
        private IPaneHelper paneHelper;

        /// <summary>
        /// Created on first read when none was assigned; the setter lets another IPaneHelper
        /// replace it before use.
        /// </summary>
        internal IPaneHelper PaneHelper
        {
            get
            {
                if (paneHelper == null)
                {
                    paneHelper = new PaneHelper();
                }
                return paneHelper;
            }
            set
            {
                paneHelper = value;
            }
        }

        #region IStep Interface Implementation

        public bool ValidateStepArgs(StepArgs args)
        {
            // Only the argument type is checked; Url is not inspected, and a null args fails the
            // type test.
            return args is OpenAppStepArgs;
        }

        public Task<RunStatus> RunStep(StepArgs stepArgs)
        {
            Logger.Log(() => "Running Open App step ...", Logger.Trace, "RunStep");

            var mapArgs = stepArgs as OpenAppStepArgs;

            //run step
            var response = RunStepInternal(mapArgs);

            var stepId = mapArgs.StepId;
            var jobId = mapArgs.JobId;

            Logger.Log(() => $"Results from running OpenApp step: {response.ToString()}", Logger.Trace, "RunStep");
            // A failure to open the pane is returned as Cancel rather than Error, so callers never
            // receive Error from this step.
            if (response == RunStatus.Error)
            {
                Logger.Log(() => "Error sending step response to server, pausing step...", Logger.Trace, "RunStep");

                return Task.FromResult(RunStatus.Cancel);
            }

            return Task.FromResult(response);
        }

        public Task FinishStep(string jobId, string stepId, string comment = "")
        {
            PaneHelper.ClosePane("esri_workflow_client_openAppPane", jobId, stepId);

            // send step info response message to the Job Manager in a bg thread
            return WorkflowBackgroundTask.Run(() => SendStepInfoResponseMessage(jobId, stepId, true));
        }

        public Task StopStep(string jobId, string stepId)
        {
            //Hide open app pane
            PaneHelper.ClosePane("esri_workflow_client_openAppPane", jobId, stepId);
            return WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManager.StopStep(jobId, stepId));
        }

        #endregion IStep Interface Implementation

        /// <summary>
        /// Builds the open-app response carrying the given flag; a send failure is logged with the
        /// message and rethrown to the caller.
        /// </summary>
        internal void SendStepInfoResponseMessage(string jobId, string stepId, bool returnVal)
        {
            var msg = new StepInfoResponseMessage()
            {
                Message = new OpenAppResponseMessage()
                {
                    JobId = jobId,
                    StepId = stepId,
                    OpenAppResponse = returnVal
                },
            };

            //Send response message back to the job manager
            try
            {
                WorkflowClientModule.JobsManager.SendStepResponse(msg);
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Error sending step response to server: {ex.Message} : {msg}", Logger.Error, "SendStepInfoResponseMessage");
                throw;
            }
        }

        /// <summary>
        /// Any exception from opening the pane is caught and logged, which turns it into Error.
        /// </summary>
        private RunStatus RunStepInternal(OpenAppStepArgs args)
        {
            try
            {
                Logger.Log(() => $"Creating open app view", Logger.Trace, "RunStepInternal");

                // open app pane
                PaneHelper.OpenPane("esri_workflow_client_openAppPane", args.JobId, args.StepId, args.Url);

                return RunStatus.Success; 
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Error opening the web app: {ex.Message}", Logger.Error, "RunStepInternal");
                return RunStatus.Error;
            }
        }        
    }
}
