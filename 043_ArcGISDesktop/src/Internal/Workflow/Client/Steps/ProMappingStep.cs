/*
 * Runs a workflow step that opens a project, map items and commands in ArcGIS Pro for a job, then
 * closes them when the step is finished or stopped. RunStep delegates to RunStepInternal, which
 * checks edit-restriction geometry, takes the shared project lock, clears map locks held by other
 * jobs, opens the project, locks and opens the requested items per item type, and runs the listed
 * commands. A run succeeds when at least one item opened or one command ran; on any other result
 * the project and map locks for the job and step are released, and on Error the service is told
 * the step failed. FinishStep and StopStep check for unsaved map edits, then close items through
 * CloseItems and notify the service; SynchronizeChangesOnFinish carries the replica-sync choice
 * from the run to that close. The project lock, map locker and ProjectOpenenedFromFlag live on
 * WorkflowClientModule and are shared with other steps.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static ArcGIS.Desktop.Framework.FrameworkApplication;
using static ArcGIS.Desktop.Internal.Workflow.Client.Utilities.FunctionalExtensions;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    #region StepArgs description

    /// <summary>
    /// Inputs for one run of the step; RunStepInternal treats ProjectInfo, OpenProItems,
    /// ProCommands, ActiveVersions, RestrictEdits and SynchronizeReplica as optional and checks
    /// each for null before use.
    /// </summary>
    internal class ProMappingStepArgs : StepArgs
    {
        /// <summary>
        /// When null, no project is opened or locked and the run works in the current project,
        /// which then must not have an active version with a replica location.
        /// </summary>
        public ProjectInfo ProjectInfo { get; set; }

        /// <summary>
        /// Grouped by item type in MapHelper.TryAquireLocks; null or empty skips item locking and
        /// opening.
        /// </summary>
        public ProItem[] OpenProItems { get; set; }

        public PortalItem[] ImportPortalItems { get; set; }

        /// <summary>
        /// Command ids, tried first as argument commands, then as plain commands, then through the
        /// plug-in wrapper; null entries are skipped.
        /// </summary>
        public string[] ProCommands { get; set; }

        /// <summary>
        /// When no ProjectInfo is given, a replica location on any of these makes the run fail with
        /// Error.
        /// </summary>
        public WorkflowJobVersion[] ActiveVersions { get; set; }

        public bool ZoomToLocation { get; set; }

        public bool ErrorInspector { get; set; }

        /// <summary>
        /// Passed to ProjectLocker.TryAcquireLock when the project lock is taken.
        /// </summary>
        public bool CloseProProject { get; set; }

        /// <summary>
        /// When set, the job location is fetched and handed to OpenItems; with a zero
        /// BufferDistance that location must be a polygon or the run errors.
        /// </summary>
        public RestrictEdits RestrictEdits { get; set; }

        /// <summary>
        /// Start turns on sync while opening items; Finish is remembered for the close done by
        /// FinishStep or StopStep.
        /// </summary>
        public SynchronizeReplicaOptions SynchronizeReplica { get; set; }
    }

    #endregion

    /// <summary>
    /// StepExecutor creates one instance per run and keeps it until finish or stop, so
    /// SynchronizeChangesOnFinish set during RunStep is still present when CloseItems runs.
    /// </summary>
    internal class ProMappingStep : IStep
    {
        private IMapHelper mappingHelper;
        private IProjectHelper projectHelper;

        /// <summary>
        /// Creates a MapHelper on first read; the setter lets a different IMapHelper be supplied
        /// before use.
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

        /// <summary>
        /// Creates a ProjectHelper on first read; the setter lets a different IProjectHelper be
        /// supplied before use.
        /// </summary>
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

        /// <summary>
        /// Stays false unless the run opened items with SynchronizeReplica.Finish true; read by
        /// FinishStep and StopStep when closing.
        /// </summary>
        private bool SynchronizeChangesOnFinish { get; set; }

        #region IStep Members

        /// <summary>
        /// Only the runtime type is checked; null or any other StepArgs subtype fails.
        /// </summary>
        public bool ValidateStepArgs(StepArgs args)
        {
            return args is ProMappingStepArgs;
        }

        public async Task<RunStatus> RunStep(StepArgs stepArgs)
        {
            Logger.Log(() => "Running ProMapping step ...");

            // StepExecutor calls ValidateStepArgs before this, so on that path the cast yields a
            // ProMappingStepArgs.
            ProMappingStepArgs mapArgs = stepArgs as ProMappingStepArgs;
            RunStatus mpStepStatus = await RunStepInternal(mapArgs);
            string jobId = mapArgs.JobId;
            string stepId = mapArgs.StepId;
            // Any result other than Success releases the project lock and map locks held by this
            // job and step, so a failed or cancelled run leaves nothing locked.
            if (mpStepStatus != RunStatus.Success)
            {
                WorkflowClientModule.ProjectLocker.ReleaseLock(jobId, stepId);
                UnlockProjectItems(jobId, stepId);
            }

            Logger.Log(() => $"Results from running ProMapping step: {mpStepStatus}");

            // Error should be the only condition that we need to call the Service with the Step Response Message to
            // Stop the Step.  If the user did not open anything and says cancel, we can just tell the service
            // that the Step should go into error and the steps should remain unexecuted.
            if (mpStepStatus == RunStatus.Error)
            {
                // If the error response cannot be sent, the result is turned into Cancel so the
                // caller does not see Error for a step the service was never told about.
                try
                {
                    SendStepInfoResponseMessage(jobId, stepId, string.Empty, false);
                }
                catch (JobExecutionException)
                {
                    Logger.Log(() => "Error sending step response to server, cancelling step...");
                    return RunStatus.Cancel;
                }
            }
            return mpStepStatus;
        }

        /// <summary>
        /// CheckForMapEdits returning true means the user chose not to go on; the step stays open
        /// and JobExecutionCancelledException lets StepExecutor put it back for a later try.
        /// Otherwise items are closed first, then a response with ProMappingResponse true and the
        /// user's comment is sent on a background task.
        /// </summary>
        public async Task FinishStep(string jobId, string stepId, string comment = "")
        {
            if (!await ProjectHelper.CheckForMapEdits(jobId, stepId))
            {
                await CloseItems(jobId, stepId, this.SynchronizeChangesOnFinish);
                await WorkflowBackgroundTask.Run(() => { SendStepInfoResponseMessage(jobId, stepId, comment, true); });
            }
            else
            {
                Logger.Log(() => $"User has cancelled the finish action for the Open Pro Project Items step, job {jobId}, step {stepId}");
                throw new JobExecutionCancelledException();
            }
        }

        /// <summary>
        /// Same order as FinishStep, but the edit check gets its extra flag set and the jobs
        /// manager is asked to stop this single step instead of a step response being sent.
        /// </summary>
        public async Task StopStep(string jobId, string stepId)
        {
            if (!await ProjectHelper.CheckForMapEdits(jobId, stepId, true))
            {
                await CloseItems(jobId, stepId, this.SynchronizeChangesOnFinish);
                await WorkflowBackgroundTask.Run(() => { ((IJobsManager)WorkflowClientModule.JobsManagerInternal).StopSteps(jobId, new List<string>() { stepId }); });
            }
            else
            {
                Logger.Log(() => $"User has cancelled the stop action for the Open Pro Project Items step, job {jobId}, step {stepId}");
                throw new JobExecutionCancelledException();
            }
        }

        public Task DeactivateStep(string jobId, string stepId)
        {
            // no deactivate in this step
            return Task.CompletedTask;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// The project lock is released before maps and layouts are closed; only a true result from
        /// ReleaseLock also closes the project, by creating a new one under a progress dialog,
        /// while null or false keeps the current project open.
        /// </summary>
        private async Task CloseItems(string jobId, string stepId, bool synchronizeOnFinish)
        {
            bool? close = WorkflowClientModule.ProjectLocker.ReleaseLock(jobId, stepId);
            await MapHelper.CloseMapsAndLayouts(jobId, stepId, synchronizeOnFinish);
            if (close == true)
            {
                try
                {
                    using (projectHelper.ShowProgressDialog(Resources.ClosingProject))
                    {
                        // The open-type flag is Internal only for the new-project call; the
                        // finally clears it even when that call throws.
                        WorkflowClientModule.ProjectOpenenedFromFlag = OnlineProjectOpenType.Internal;
                        await this.ProjectHelper.CreateNewProject();
                    }
                }
                finally
                {
                    WorkflowClientModule.ProjectOpenenedFromFlag = null;
                }
            }
        }

        /// <summary>
        /// ProMappingResponse carries returnVal: RunStep sends false with an empty comment on
        /// Error, FinishStep sends true with the user's comment. A send failure is logged and
        /// rethrown to the caller.
        /// </summary>
        internal void SendStepInfoResponseMessage(string jobId, string stepId, string comment, bool returnVal)
        {
            StepResponse sresponse = new StepResponse()
            {
                Message = new OpenProProjectItemsStepInfoResponseMessage()
                {
                    JobId = jobId,
                    StepId = stepId,
                    ProMappingResponse = returnVal,
                    Comment = comment
                }
            };

            try
            {
                WorkflowClientModule.NotificationManagerInternal.SendStepResponse(sresponse);
            }
            catch (Exception e)
            {
                Logger.Log(() => $"Error sending step response to server: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// Stages run in a fixed order: restrict-edit check, project lock and open, replica check,
        /// item locks and opening, then commands. Any Cancel or Error return skips all later
        /// stages, and RunStep then releases the locks this method took. itemsOpened counts the
        /// project (opened here or already opened externally) plus each opened item, so opening
        /// only the project is enough for Success.
        /// </summary>
        private async Task<RunStatus> RunStepInternal(ProMappingStepArgs args)
        {
            ProItem[] proItems = args.OpenProItems;
            int itemsOpened = 0;

            bool locked = false;
            // The flag is read once and cleared at once, so an external open is recognised by this
            // run only.
            bool wasExternallyOpened = WorkflowClientModule.ProjectOpenenedFromFlag == OnlineProjectOpenType.External;
            WorkflowClientModule.ProjectOpenenedFromFlag = null;

            JobLocation location = null;

            if (args.RestrictEdits != null)
            {
                location = WorkflowClientModule.JobsManagerInternal.GetJobLocation(args.JobId);

                // Only a zero buffer demands a polygon job location; a nonzero buffer, or no
                // location, lets any geometry type through.
                if (args.RestrictEdits.BufferDistance == 0 && location != null)
                {
                    if (location.JobGeometryType != ArcGIS.Core.Geometry.GeometryType.Polygon)
                    {
                        ProjectHelper.ShowNotification(Resources.Error, Resources.RestrictEditsWrongGeometryMessage, "GenericErrorStop32");
                        return RunStatus.Error;
                    }
                }
            }

            if (args.ProjectInfo != null)
            {
                string jobName = MapHelper.GetJobName(args.JobId);

                // Handed to TryAcquireLock so a project lock held by another job or step can be
                // released through MapHelper, with a message naming this job.
                Func<string, string, Task<bool>> fnReleaseOtherLock = (j, s) => MapHelper.ReleaseOtherLock(j, s, Resources.ProjectInUse, string.Format(Resources.ProjectInUseMessage, jobName), true);

                // An externally opened project is counted as opened without reopening it and
                // without clearing other map locks; only the project lock is taken.
                if (wasExternallyOpened)
                {
                    // Lock the project, if we failed to get the lock, return cancel.
                    if (!await WorkflowClientModule.ProjectLocker.TryAcquireLock(args.JobId, args.StepId, args.CloseProProject, fnReleaseOtherLock))
                    {
                        return RunStatus.Cancel;
                    }
                    itemsOpened += 1;
                }
                else
                {
                    // Lock the project, if we failed to get the lock, return cancel.
                    if (!await WorkflowClientModule.ProjectLocker.TryAcquireLock(args.JobId, args.StepId, args.CloseProProject, fnReleaseOtherLock))
                    {
                        return RunStatus.Cancel;
                    }

                    // loop until no map items are locked
                    bool hasTried = false;
                    MapLockDescriptor mapLockInfo;
                    // Each pass takes the first map lock held by any other job or step and asks
                    // for it to be released; the loop ends when none remain, and a refusal cancels
                    // the run. The last argument is true only on the first pass.
                    while ((mapLockInfo = WorkflowClientModule.MapLocker.GetMapLockDescriptors().Where(l => l.JobId != args.JobId || l.StepId != args.StepId).FirstOrDefault()) != null)
                    {
                        if (!await MapHelper.ReleaseOtherLock(mapLockInfo.JobId, mapLockInfo.StepId, Resources.MapItemInUse, string.Format(Resources.MapItemsInUseMessage, jobName), !hasTried))
                        {
                            return RunStatus.Cancel;
                        }
                        hasTried = true;
                    }

                    // Open the project
                    try
                    {
                        // Set to Internal during the open and cleared in the finally, so the check
                        // at the top of a later run, which looks only for External, does not take
                        // this open as external.
                        WorkflowClientModule.ProjectOpenenedFromFlag = OnlineProjectOpenType.Internal;
                        if (args.ProjectInfo.Type == ProjectType.Portal)
                        {
                            locked = await this.ProjectHelper.OpenOnlineProject(GetPortalUrl(args), args.ProjectInfo.ItemId);
                        }
                        else if (args.ProjectInfo.Type == ProjectType.Filepath)
                        {
                            locked = await this.ProjectHelper.OpenProject(args.ProjectInfo.Path);
                        }
                        else
                        {
                            // Any other project type lands in the catch below, which releases the
                            // project lock, shows an error and returns Error.
                            throw new ArgumentException("Invalid Project Type");
                        }
                    }
                    catch (Exception e)
                    {
                        // Release the locks.
                        WorkflowClientModule.ProjectLocker.ReleaseLock(args.JobId, args.StepId);

                        Logger.Log(() => $"Failed to open project: {e}");

                        // Display an error notification to the user.
                        string projectPathName = args.ProjectInfo.ItemAlias ?? args.ProjectInfo.Path;
                        ProjectHelper.ShowNotification(Resources.Error, string.Format(Resources.UnableToOpenProject, projectPathName), "GenericErrorStop32");

                        // Tell the service that the step has an error and could not continue.
                        return RunStatus.Error;
                    }
                    finally
                    {
                        WorkflowClientModule.ProjectOpenenedFromFlag = null;
                    }

                    // A false result from the open is shown as a cancelled step; RunStep then
                    // releases the project lock.
                    if (locked)
                    {
                        itemsOpened += 1;
                    }
                    else
                    {
                        ProjectHelper.ShowNotification(Resources.Warning, Resources.StepCancelled, "GenericWarning32");
                        return RunStatus.Cancel;
                    }
                }
            }

            // Check if any items have replica paths
            if (args.ProjectInfo == null)
            {
                // This check runs only when no project is specified; when one was opened above,
                // replica locations are not checked here.
                if (args.ActiveVersions != null && args.ActiveVersions.Any(v => !string.IsNullOrEmpty(v.ReplicaLocation)))
                {
                    ProjectHelper.ShowNotification(Resources.Error, Resources.CurrentProjectReplicaMessage, "GenericErrorStop32");
                    return RunStatus.Error;
                }
            }

            // The null-conditional makes a null array behave like an empty one, skipping item
            // handling.
            if (proItems?.Count() > 0)
            {
                // A null result means the item locks were not obtained and the run cancels;
                // otherwise each type group is opened with the same versions, location and
                // options.
                Dictionary<ProItemType, List<ProMappingItem>> dict = await MapHelper.TryAquireLocks(
                                        args.JobId,
                                        args.StepId,
                                        proItems,
                                        (jobId, stepId) => new MapLockDescriptor(jobId, stepId));

                if (dict == null)
                {
                    return RunStatus.Cancel;
                }

                foreach (var pair in dict)
                {
                    // Depends only on args, so every group gets the same value.
                    bool isSync = (args.SynchronizeReplica?.Start == true);
                    List<string> openedItems = await MapHelper.OpenItems(
                        args.JobId,
                        pair.Key,
                        pair.Value,
                        args.ActiveVersions?.ToList(),
                        args.ZoomToLocation,
                        args.ProjectInfo,
                        isSync,
                        args.ErrorInspector,
                        args.RestrictEdits,
                        location);

                    // A null list from OpenItems adds nothing to the count.
                    if (openedItems != null)
                    {
                        itemsOpened += openedItems.Count;
                    }
                }
                // SynchronizeChangesOnFinish is only ever set true here, and only when items were
                // requested.
                if (args.SynchronizeReplica?.Finish == true)
                {
                    this.SynchronizeChangesOnFinish = args.SynchronizeReplica.Finish;
                }
            }

            // execute any pro commands needed
            int commandsRun = 0;
            if (args.ProCommands != null)
            {
                // One args object carrying the job id is shared by every command.
                OpenProProjectItemsStepCommandArgs CommandArgs = new OpenProProjectItemsStepCommandArgs(args.JobId);

                // A return inside the lambda ends handling of the current id only; the next id is
                // then tried.
                args.ProCommands.ForEach(damlId =>
                {
                    if (damlId != null)
                    {
                        // Try to work with the command as IArgsCommand
                        Func<object[], Task> exefn = ExecuteCommandArgs(damlId);
                        if (exefn != null)
                        {
                            // The returned task is discarded rather than awaited, so the command
                            // counts as run once started.
                            _ = exefn(new object[] { CommandArgs });

                            commandsRun += 1;
                            return;
                        }
                        Func<Task> exefnt = ExecuteCommand(damlId);
                        if (exefnt != null)
                        {
                            _ = exefnt();

                            commandsRun += 1;
                            return;
                        }
                        else
                        {
                            // if it failed, Try it as a generic command - GetPlugInWrapper works for both
                            try
                            {
                                // A command found but reporting CanExecute false is logged like a
                                // missing one and not counted; CanExecute is asked with null while
                                // Execute receives CommandArgs.
                                ICommand command = GetPlugInWrapper(damlId, true) as ICommand;
                                if (command != null && command.CanExecute(null))
                                {
                                    command.Execute(CommandArgs);

                                    commandsRun += 1;
                                }
                                else
                                {
                                    Logger.Log(() => "Could not find command: " + damlId);
                                }
                            }
                            catch (Exception)
                            {
                                Logger.Log(() => "Could not find command: " + damlId);
                            }
                        }
                    }
                });
            }

            // Example: a project opened with no items and no commands gives a count of 1 and
            // Success; no project, no opened items and only null command ids give 0 and Error,
            // which RunStep reports to the service.
            return itemsOpened > 0 ||
                   commandsRun > 0 ? RunStatus.Success : RunStatus.Error;
        }

        /// <summary>
        /// Chooses the portal for a Portal-type project: a fixed ArcGIS Online address, the URL
        /// from WorkflowClientModule.GetPortalUrl, or the URL stored on ProjectInfo; any other
        /// value throws, which RunStepInternal's catch turns into Error.
        /// </summary>
        internal string GetPortalUrl(ProMappingStepArgs args)
        {
            switch (args.ProjectInfo.PortalType)
            {
                case PortalType.ArcGISOnline:
                    return "https://www.arcgis.com/";
                case PortalType.Current:
                    return WorkflowClientModule.GetPortalUrl();
                case PortalType.Other:
                    return args.ProjectInfo.PortalUrl;
                default:
                    throw new ArgumentException("Invalid Portal Type");
            }
        }

        /// <summary>
        /// Unlocks every map the locker lists for this job and step; an empty list leaves nothing
        /// to do.
        /// </summary>
        private void UnlockProjectItems(string jobId, string stepId)
        {
            var mapLocker = WorkflowClientModule.MapLocker;
            var mapItems = mapLocker.GetMapsLockedByJobIdStepId(jobId, stepId);
            foreach (var mapItem in mapItems)
            {
                mapLocker.UnlockMap(mapItem);
            }
        }

        #endregion
    };

    #region data structures

    /// <summary>
    /// One item within a type group built by TryAquireLocks and passed to OpenItems.
    /// </summary>
    internal class ProMappingItem
    {
        public string Name { get; set; }

        public string ProjectPath { get; set; }

        public bool RepointVersion { get; set; }

        public bool ResetVersion { get; set; }

        public bool CloseItem { get; set; }
    }

    #endregion data structures
}
