/*
 * Drives the define-location step of a workflow job. RunStep locks a map (creating a transient one
 * if the server named none), opens it and activates the step UI; on failure it releases locks and
 * reports an error. FinishStep completes any pending sketch and collects the location through
 * IDefineLocation on the queued task thread. It then sends the location, saves edits and closes
 * the step's maps. StopStep and DeactivateStep discard edits and close the maps instead.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Ribbon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Ribbon;
using ArcGIS.Desktop.Workflow.Client;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal class DefineLocationStep : IStep
    {

        private IMapHelper mappingHelper;
        private IDefineLocation defineLocation;
        private IProjectHelper projectHelper;

        /// <summary>
        /// Creates a default instance on first use unless one was assigned; DefineLocation and
        /// ProjectHelper follow the same pattern.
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
            set { mappingHelper = value; }
        }

        internal IDefineLocation DefineLocation
        {
            get
            {
                if (defineLocation == null)
                {
                    defineLocation = new DefineLocation();
                }
                return defineLocation;
            }
            set { defineLocation = value; }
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
            set { projectHelper = value; }
        }

        public async Task<RunStatus> RunStep(StepArgs stepArgs)
        {
            Logger.Log(() => "Running DefineLocation step ...", Logger.LogLevel.Debug,"RunStep");
            // The cast uses as, so other argument types arrive as null; ValidateStepArgs reports
            // whether the cast will succeed.
            var response = await RunStepInternal(stepArgs as DefineLocationStepArgs);
            var jobId = stepArgs.JobId;
            var stepId = stepArgs.StepId;
            // Both Cancel and Error release every map lock held under this job and step.
            if (response != RunStatus.Ok)
            {//failed for some reason - cleanup
                var locker = WorkflowClientModule.MapLocker;
                var lockedMaps = locker.GetMapsLockedByJobIdStepId(jobId, stepId);
                foreach (var locked in lockedMaps)
                {//any locks that were set need to be cleared
                    locker.UnlockMap(locked);
                }
            }
            Logger.Log(() => $"Results from running DefineLocation step: " + response.ToString(), Logger.LogLevel.Debug, "RunStep");
            // Only Error notifies the server with Failed set. If that send throws
            // JobExecutionException, the result becomes Cancel; any other exception rethrown by
            // the send propagates.
            if (response == RunStatus.Error)
            {
                try
                {
                    SendStepInfoResponseMessage(jobId, stepId, new DefineLocationStepInfoResponseMessage()
                    {
                        JobId = jobId,
                        StepId = stepId,
                        Failed = true
                    });
                }
                catch (JobExecutionException)
                {
                    Logger.Log(() => "Error sending step response to server, cancelling step...", Logger.LogLevel.Warn, "RunStep");
                    return RunStatus.Cancel;
                }
            }
            if (response == RunStatus.Ok)
            {
                DefineLocation.ActivateState();
            }
            return response;
        }

        public async Task FinishStep(string jobId, string stepId, string comment = "")
        {
            Func<Task> finishSketch = null;
            var locker = WorkflowClientModule.MapLocker;
            var lockedMaps = locker.GetMapsLockedByJobIdStepId(jobId, stepId);
            // Exactly one locked map is required; zero or several throw before any edit is
            // touched.
            if (lockedMaps.Count() != 1)
            {
                var msgNoMap = $"Unable to determine which maps are associated with job {jobId} step {stepId}";
                Logger.Log(() => msgNoMap, Logger.LogLevel.Warn, "FinishStep");
                throw new JobExecutionException(msgNoMap);
            }
            var mapPath = lockedMaps.First();
            var lockDescriptor = locker.GetMapLockDescriptor(mapPath);
            //assume should be locationDescriptor
            if (!(lockDescriptor is LocationMapLockDescriptor locationDescriptor))
            {
                // SaveLocation needs the geometry type and location layer this descriptor holds,
                // so any other descriptor type stops the step.
                throw new JobExecutionException(Properties.Resources.InvalidMapLock);
            }
            using (var progSource = new ProgressorSource(Properties.Resources.SavingLocation))
            {
                var progressor = progSource.Progressor;
                // The sketch command is fetched outside the queued task and skipped in test mode,
                // where finishSketch stays null.
                if (!FrameworkApplication.TestMode)
                {
                    finishSketch = FrameworkApplication.ExecuteCommand("esri_editing_FinishSketch");
                }
                // The lambda returns true to mean cancel. In that case edits are discarded and the
                // method returns without deactivating the state or closing maps.
                if (await WorkflowQueuedTask.Run(async () =>
                {
                    var map = await ProjectHelper.GetMapByURI(mapPath);
                    var activeMap = ProjectHelper.GetActiveMapView();
                    // Completing an in-progress sketch first means SaveLocation reads the layers
                    // after that sketch is finished.
                    if (finishSketch != null && activeMap != null && activeMap.CanFinishEditSketchPart)
                    {
                        await finishSketch();
                    }
                    var response = DefineLocation.SaveLocation(map, locationDescriptor, DefineLocationDialogs.SelectionCallback);             

                    if (response == null)
                    {
                        return true;//return true to cancel step
                    }
                    // An empty location, such as when no shapes were found, raises a retryable
                    // error instead of being sent.
                    if (string.IsNullOrEmpty(response.Location))
                    {
                        throw new JobExecutionAllowRetryException(Properties.Resources.InvalidJobLocation);
                    }

                    // A location too complex for WebSocket messaging is rejected with a retryable
                    // exception before any send.
                    if (WorkflowClientModule.NotificationManagerInternal.IsMessageTooComplexForWebSocketMessaging(new StepResponse() { Message = response}))
                    {
                        throw new JobLocationAllowRetryException();
                    }

                    SendStepInfoResponseMessage(jobId, stepId, response);

                    // Edits are saved only after the send succeeds; a send failure rethrows and
                    // skips saving.
                    await ProjectHelper.SaveEdits();

                    return false;//false to not cancel step
                }, progressor))
                {
                    await ProjectHelper.DiscardEdits();
                    return;
                }
            }
            DefineLocation.DeactivateState();
            await MapHelper.CloseMapsAndLayouts(jobId, stepId, closeModified: false);
        }

        public async Task StopStep(string jobId, string stepId)
        {
            Func<Task> finishSketch = null;
            if (!FrameworkApplication.TestMode)
            {
                finishSketch = FrameworkApplication.ExecuteCommand("esri_editing_FinishSketch");
            }
            // The server stop call may fail without blocking the discard and UI cleanup that
            // follow.
            await WorkflowBackgroundTask.Run(async () =>
            {
                if (finishSketch != null)
                {
                    var map = ProjectHelper.GetActiveMapView();
                    if (map?.CanFinishEditSketchPart ?? false)
                    {
                        await finishSketch();
                    }
                }
                try
                {
                    WorkflowClientModule.JobsManagerInternal.StopSteps(jobId, new List<string>() { stepId });
                }
                catch (Exception ex)
                {
                    Logger.Log(() => $"Unable to stop step: error={ex.ToString()}", Logger.LogLevel.Warn, "StopStep");
                }
                await ProjectHelper.DiscardEdits();
            }, BackgroundProgressor.None);
            DefineLocation.DeactivateState();
            await MapHelper.CloseMapsAndLayouts(jobId, stepId, closeModified: false);
        }

        public async Task DeactivateStep(string jobId, string stepId)
        {
            // Unlike StopStep, nothing goes to the server; local edits are discarded and the
            // step's maps closed.
            await WorkflowBackgroundTask.Run(async () =>
            {
                await ProjectHelper.DiscardEdits();
            }, BackgroundProgressor.None);
            DefineLocation.DeactivateState();
            await MapHelper.CloseMapsAndLayouts(jobId, stepId, closeModified: false);
        }
        public bool ValidateStepArgs(StepArgs stepArgs)
        {
            return stepArgs is DefineLocationStepArgs;
        }

        private async Task<RunStatus> RunStepInternal(DefineLocationStepArgs args)
        {
            var item = args.LocationMap;
            if (item == null)
                {
                    return RunStatus.Error;
                }
            // An empty name means no map was defined, so a transient map is created for the job
            // and wrapped in a ProItem pointing at its URI.
            if (string.IsNullOrEmpty(item.Name))
            {
                //server did not define a map - create a transient one
                var map = await ProjectHelper.CreateTransientMap(args.JobId);
                
                item = new ProItem()
                {
                    ItemType = ProItemType.Map,
                    Name = map.Name,
                    DefaultMapPath = map.URI,
                    RepointVersion = false,
                    ResetVersion = false
                };
            }
            var proItemsToLock = new List<ProItem>() { item };

            // The factory stores the required geometry type in a LocationMapLockDescriptor, which
            // FinishStep reads back later. A null result means the locks were not obtained, and
            // the step is cancelled.
            var newMapsAndLayouts = await MapHelper.TryAquireLocks(args.JobId, args.StepId, proItemsToLock,
                 createLockDescriptor: (jobId, stepId) => new LocationMapLockDescriptor(jobId, stepId, args.GeometryType, DefineLocationDialogs.CloseItemCallback));

            if (newMapsAndLayouts == null)
            {
                return RunStatus.Cancel;
            }

            // The lock result is keyed by item type. Its entry for this map is opened and made
            // active, and opening nothing counts as Error.
            var proItemMaps = newMapsAndLayouts[item.ItemType];
            var mapsAndLayouts = await MapHelper.OpenItems(args.JobId, item.ItemType, proItemMaps, makeActive: true, invokeJobSelectedMap: false);
            return mapsAndLayouts.Count > 0 ? RunStatus.Ok : RunStatus.Error;
        }

        internal void SendStepInfoResponseMessage(string jobId, string stepId, StepInfoResponseMessage response)
        {
            try
            {
                // Send failures are logged and rethrown unchanged, so callers decide whether they
                // cancel or fail the step.
                WorkflowClientModule.NotificationManagerInternal.SendStepResponse(new StepResponse()
                {
                    Message = response
                });
            }
            catch (Exception ex)
            {
                Utilities.Logger.Log(() => $"Error sending location to server: {ex.Message}",
                    Utilities.Logger.LogLevel.Warn, "SendStepInfoResponseMessage");
                throw;
            }
        }
    }
}
