/*
 * Implements the step that opens project maps and layouts for a job's step, holding map locks
 * while they are open. RunStep takes the locks, opens the requested items, and releases this job
 * and step's locks when nothing was opened; on error it also sends a negative response. FinishStep
 * and StopStep first ask the project helper about map edits. Only when there are none do they
 * close the step's maps and layouts, then either send a positive response or ask the jobs manager
 * to stop the step.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    class ProMappingStepArgs : StepArgs
    {
        public ProItem[] OpenProItems { get; set; }
        public PortalItem[] ImportPortalItems { get; set; }

        public Models.Version[] ActiveVersions { get; set; }
        public bool ZoomToLocation { get; set; }
        public bool ErrorInspector { get; set; }
    }
    class ProMappingStep : IStep
    {
        private IMapHelper mappingHelper;
        private IProjectHelper projectHelper;

        /// <summary>
        /// Both helpers are created on first read unless a replacement was assigned through the
        /// setter.
        /// </summary>
        internal IMapHelper MapHelper
        {
            get
            {
                if (mappingHelper == null)
                {
                    mappingHelper = new MapHelper();
                }
                return mappingHelper;
            }
            set
            {
                mappingHelper = value;
            }
        }

        internal IProjectHelper ProjectHelper
        {
            get
            {
                if (projectHelper == null)
                {
                    projectHelper = new ProjectHelper();
                }
                return projectHelper;
            }
            set
            {
                projectHelper = value;
            }
        }

        #region IStep Interface Implementation

        public bool ValidateStepArgs(StepArgs args)
        {
            return args is ProMappingStepArgs;
        }

        public async Task<RunStatus> RunStep(StepArgs stepArgs)
        {
            Logger.Log(() => "Running ProMapping step ...", Logger.Trace, "RunStep");

            var mapArgs = stepArgs as ProMappingStepArgs;

            //run step
            var response = await RunStepInternal(mapArgs);
            var stepId = mapArgs.StepId;
            var jobId = mapArgs.JobId;

            // Any result other than Success, including Nothing and Cancel, releases every map lock
            // this job and step still holds, so a failed or empty open leaves nothing locked.
            if (response != RunStatus.Success)
            {
                // The specified map/layout could not be opened, release all locks for the jobid/stepid
                UnlockProjectItems(jobId, stepId);
            }

            Logger.Log(() => "Results from running ProMapping step: " + response.ToString(), Logger.Trace, "RunStep");
            if (response == RunStatus.Error)
            {
                // Only JobExecutionException is turned into Cancel; other exceptions rethrown by
                // SendStepInfoResponseMessage leave this method.
                try
                {
                    SendStepInfoResponseMessage(jobId, stepId, string.Empty, false);
                }
                catch (JobExecutionException)
                {
                    Logger.Log(() => "Error sending step response to server, cancelling step...", Logger.Trace, "RunStep");
                    //Cancel the step so it is removed
                    return RunStatus.Cancel;
                }
            }
            return response;
        }

        /// <summary>
        /// When CheckForMapEdits reports edits, nothing is closed and no response is sent, so the
        /// step stays open. The third argument is false here and true in StopStep.
        /// </summary>
        public async Task FinishStep(string jobId, string stepId, string comment = "")
        {
            //If it has edits - do nothing. 
            if (!await ProjectHelper.CheckForMapEdits(jobId, stepId, false))
            {
                //Close maps and layouts in a CIM lock
                await MapHelper.CloseMapsAndLayouts(jobId, stepId);

                // send step info response message to the Job Manager in a bg thread
                await WorkflowBackgroundTask.Run(() => SendStepInfoResponseMessage(jobId, stepId, comment, true));
            }
        }

        /// <summary>
        /// When there are no edits, maps and layouts are closed before the jobs manager is told to
        /// stop, so closing completes first.
        /// </summary>
        public async Task StopStep(string jobId, string stepId)
        {
            //If it has edits - do nothing. 
            if (!await ProjectHelper.CheckForMapEdits(jobId, stepId, true))
            {
                //Close maps items and layouts in a CIM lock
                await MapHelper.CloseMapsAndLayouts(jobId, stepId);

                await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManager.StopStep(jobId, stepId));
            }
        }
        #endregion IStep Interface Implementation

        /// <summary>
        /// Sends a response carrying the flag and comment; send failures are logged and rethrown to
        /// the caller.
        /// </summary>
        internal void SendStepInfoResponseMessage(string jobId, string stepId, string comment, bool returnVal)
        {
            var msg = new StepInfoResponseMessage()
            {
                Message = new ProMappingResponseMessage()
                {
                    JobId = jobId,
                    StepId = stepId,
                    ProMappingResponse = returnVal,
                    Comment = comment
                },
            };

            //Send response message back to the job manager
            try
            {
                WorkflowClientModule.JobsManager.SendStepResponse(msg);
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Error sending step response to server: {ex.Message}", Logger.Error, "SendStepInfoResponseMessage");
                throw;
            }
        }

        /// <summary>
        /// Returns Nothing when OpenProItems is null or empty, Cancel when locks cannot be taken,
        /// and otherwise Success if at least one item name came back. Example: two groups returning
        /// 2 and 0 names add up to 2, giving Success; groups that all return null leave 0, giving
        /// Nothing.
        /// </summary>
        private async Task<RunStatus> RunStepInternal(ProMappingStepArgs args)
        {
            int itemsOpened = 0;

            //Check if there's anything to open
            var openProItems = args.OpenProItems;

            // The null-conditional comparison is false for a null array, so no locks are
            // requested.
            if (openProItems?.Count() > 0)
            {
                //Try to take a CIM lock per /Maps/GUID
                var groupedMaps = await MapHelper.TryAquireLocks(args.JobId, args.StepId, openProItems,
                    (jId, sId) => new MapLockDescriptor(jId, sId));

                //Check for null result, cancel since step can't make progress at this point in time
                if (groupedMaps == null)
                {
                    return RunStatus.Cancel;
                }

                foreach (var g in groupedMaps)
                {
                    // Each lock group's key and items are opened separately; a null ActiveVersions
                    // array is passed on as null.
                    var openItemNames = await MapHelper.OpenItems(args.JobId, g.Key, g.Value, args.ActiveVersions?.ToList(), args.ZoomToLocation, args.ErrorInspector);

                    //Check for null result - this only can happen if cancelcontext (lock) was cancelled by PM
                    if (openItemNames != null)
                    {
                        itemsOpened += openItemNames.Count;
                    }
                }
            }

            return (itemsOpened > 0) ? RunStatus.Success : RunStatus.Nothing;
        }

        /// <summary>
        /// Asks the shared map locker for the map ids held by this job and step and unlocks each
        /// one.
        /// </summary>
        private void UnlockProjectItems(string jobId, string stepId)
        {
            var lcm = WorkflowClientModule.MapLocker;
            var lockedMaps = lcm.GetMapsLockedByJobIdStepId(jobId, stepId);
            foreach (var mapId in lockedMaps)
            {
                lcm.UnlockMap(mapId);
            }
        }
    }

    /// <summary>
    /// Plain data holder for a named project item with its path and two version flags.
    /// </summary>
    class ProMappingItem
    {
        public string Name { get; set; }
        public string ProjectPath { get; set; }

        public bool RepointVersion { get; set; }

        public bool ResetVersion { get; set; }
    }
}
