/*
 * Opens, locks and closes the maps, scenes, layouts and tasks that a workflow job step works with.
 * TryAquireLocks resolves project paths through ProjectHelper and records a lock for each map,
 * scene or layout under the job and step in WorkflowClientModule.MapLocker. If another step
 * already holds an item, it asks ReleaseOtherLock to stop that step first. OpenItems routes each
 * item type to its own opener, and CloseMapsAndLayouts later unlocks and closes everything locked
 * for the step. The static PerformAction helpers subscribe to map and layout view events and
 * return tokens that callers use to unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;

using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    using Properties = ArcGIS.Desktop.Internal.Workflow.Client.Properties;
    using Steps = ArcGIS.Desktop.Internal.Workflow.Client.Steps;

    internal partial class MapHelper: IMapHelper
    {
        /// <summary>
        /// Backing field for ProjectHelper. It stays null until the first get, or until a caller
        /// assigns a helper through the setter.
        /// </summary>
        private IProjectHelper projectHelper = null;


        /// <summary>
        /// Runs an async action when a map view becomes active and is initialized. If the incoming
        /// view is already initialized, the action starts at once. Otherwise it starts on the
        /// view's ViewerInitialized event. The subscription stays in place for every later active
        /// view change until the returned token is unsubscribed. The true argument makes the event
        /// hold the subscriber strongly, so the lambda is not dropped while the token is alive.
        /// </summary>
        public static SubscriptionToken PerformActionOnMapInitialized(Func<Task> action)
        {
            return ActiveMapViewChangedEvent.Subscribe((mapChangedArgs) =>
            {
                try
                {
                    // The incoming view can be null or not a MapViewInternal, for example when the
                    // active view switches to a layout. In that case the cast yields null and
                    // nothing runs.
                    var mapView = MapViewInternal.FromMapView(mapChangedArgs.IncomingView) as MapViewInternal;
                    if (mapView != null)
                    {
                        if (mapView.IsInitialized)
                        {
                            Logger.Log(() => "Map initialized - performing followup action", Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                            // The returned task is not awaited. It is passed to
                            // IgnoreExceptionsAsync with a message, so the event callback returns
                            // without waiting for the action.
                            action().IgnoreExceptionsAsync("Failed to perform followup action");
                        }
                        else
                        {
                            // The handler is declared before it is assigned so that the lambda can
                            // refer to itself and detach inside finally.
                            EventHandler handler = null;
                            handler = (sender, args) =>
                            {
                                try
                                {
                                    Logger.Log(() => "Map initialized - performing followup action", Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                                    action().IgnoreExceptionsAsync("Failed to perform followup action");
                                }
                                finally
                                {
                                    // Detaching in finally makes the action run at most once per
                                    // wait on this view, even if the action throws.
                                    mapView.ViewerInitialized -= handler;
                                }
                            };
                            mapView.ViewerInitialized += handler;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in resolving the view or wiring the handler is only logged, so
                    // an error never leaves the event callback.
                    Logger.Log(() => "Failed to perform action on MapInitialized " + ex.Message, Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                }
            }, true);
        }


        /// <summary>
        /// Synchronous counterpart of the overload above, with the same flow. Here the action is
        /// invoked directly on the event thread instead of being started as a task.
        /// </summary>
        public static SubscriptionToken PerformActionOnMapInitialized(Action action)
        {
            return ActiveMapViewChangedEvent.Subscribe((mapChangedArgs) =>
            {
                try
                {
                    var mapView = MapViewInternal.FromMapView(mapChangedArgs.IncomingView) as MapViewInternal;
                    if (mapView != null)
                    {
                        if (mapView.IsInitialized)
                        {
                            Logger.Log(() => "Map initialized - performing followup action", Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                            action();
                        }
                        else
                        {
                            EventHandler handler = null;
                            handler = (sender, args) =>
                            {
                                try
                                {
                                    Logger.Log(() => "Map initialized - performing followup action", Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                                    action();
                                }
                                finally
                                {
                                    mapView.ViewerInitialized -= handler;
                                }
                            };
                            mapView.ViewerInitialized += handler;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to perform action on MapInitialized " + ex.Message, Logger.Level.VERBOSE, nameof(PerformActionOnMapInitialized));
                }
            }, true);
        }

        /// <summary>
        /// Fires when ActiveMapView is closed
        /// </summary>
        public static SubscriptionToken PerformActionOnMapClosed(Action<MapView> action)
        {
            // Passes the MapView of every closed map pane to the action. The action must check
            // which map it got, as CloseMapsAndLayouts does by comparing URIs.
            return MapClosedEvent.Subscribe((args) =>
            {
                try
                {
                    // Exceptions from the action are caught and logged, so one failing subscriber
                    // does not disturb the event.
                    action(args.MapPane.MapView);
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to perform action on MapClosed " + ex.Message, Logger.Level.VERBOSE, nameof(PerformActionOnMapClosed));
                }
            }, true);
        }

        /// <summary>
        /// Fires when ActiveLayoutView is closed
        /// </summary>
        public static SubscriptionToken PerformActionOnLayoutClosed(Action<LayoutView> action)
        {
            return LayoutViewEvent.Subscribe((args) =>
            {
                try
                {
                    // LayoutViewEvent fires for several hints. Only the Closed hint reaches the
                    // action.
                    if (args != null && args.Hint == LayoutViewEventHint.Closed)
                    {
                        action(args.LayoutView);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to perform action on LayoutClosed " + ex.Message, Logger.Level.VERBOSE, nameof(PerformActionOnLayoutClosed));
                }
            }, true);
        }

        /// <summary>
        /// Created lazily as a Steps.ProjectHelper on first read. Assigning null makes the next
        /// read create a fresh one.
        /// </summary>
        internal IProjectHelper ProjectHelper
        {
            get
            {
                if(this.projectHelper == null)
                {
                    this.projectHelper = new Steps.ProjectHelper();
                }
                return this.projectHelper;
            }
            set
            {
                this.projectHelper = value;
            }
        }

        #region Helper Functions

        /// <summary>
        /// Groups the items by type and returns the resolved ProMappingItem lists keyed by type.
        /// While doing so, it takes a MapLocker lock on each map, scene or layout path for this job
        /// and step. For example, two maps and a task give keys Map (with paths) and Task. It
        /// returns null as soon as the user declines, or fails, to release an item that another job
        /// or step holds. Items with any other type are dropped from the result.
        /// </summary>
        public async Task<Dictionary<ProItemType, List<ProMappingItem>>> TryAquireLocks(string jobId, string stepId, IEnumerable<ProItem> proItems, Func<string, string, MapLockDescriptor> mapLockFactory)
        {
            // GroupBy yields each item type at most once, so the Add calls below never meet a
            // duplicate key.
            var groupedItems = proItems.GroupBy(x => x.ItemType);
            var projectItems = new Dictionary<ProItemType, List<ProMappingItem>>();

            foreach (var items in groupedItems)
            {
                var InType = items.Key;
                if (ProItemType.Map == InType || ProItemType.Scene == InType || ProItemType.Layout == InType)
                {
                    var projItemPaths = this.ProjectHelper.GetProjectPaths(InType, items.ToList());
                    projectItems.Add(InType, projItemPaths);

                    foreach (var p in projItemPaths)
                    {
                        var mapName = p.Name;
                        var p2Path = p.ProjectPath;
                        // Items whose path could not be resolved stay in the result without a
                        // lock. OpenMaps and OpenLayouts later report them as failed.
                        if (p2Path != null)
                        {
                            MapLockDescriptor p2Lock = WorkflowClientModule.MapLocker.GetMapLockDescriptor(p2Path);
                            // A null descriptor means no one holds this path yet, so it is locked
                            // straight away without asking the user.
                            if (p2Lock == null)
                            {
                                //layouts need special map lock descriptor populated up front
                                MapLockDescriptor lockDesc;
                                // A layout lock also records the names of the maps in the layout,
                                // read from the project before the lock is stored.
                                if (ProItemType.Layout == InType)
                                {
                                    var mapNames = await this.ProjectHelper.GetMapsInLayout(p2Path);
                                    lockDesc = new LayoutLockDescriptor(jobId, stepId, mapNames);
                                }
                                else
                                {
                                    lockDesc = mapLockFactory(jobId, stepId);
                                }

                                // CloseOnUnlock carries the item's close setting into the lock, so
                                // that closing at unlock time follows the item's setting.
                                lockDesc.CloseOnUnlock = p.CloseItem;
                                WorkflowClientModule.MapLocker.LockMap(p2Path, lockDesc);
                            }
                            else
                            {
                                // When the existing lock already belongs to this same job and
                                // step, nothing changes and the item is simply returned again.
                                if (!string.Equals(p2Lock.JobId, jobId) || !string.Equals(p2Lock.StepId, stepId))
                                {
                                    var otherJobName = GetJobName(p2Lock.JobId);
                                    // The job name shown in the prompt comes from GetJobName and
                                    // falls back to the raw job id.
                                    if (!await this.ReleaseOtherLock(p2Lock, otherJobName, mapName))
                                    {
                                        Logger.Log(() => $"Cancel step : jobId={jobId}, stepId={stepId}", Logger.Level.VERBOSE, nameof(TryAquireLocks));
                                        // Returning null instead of a partial dictionary tells the
                                        // caller to cancel the step.
                                        return null;
                                    }

                                    //layouts need special map lock descriptor populated up front
                                    MapLockDescriptor lockDesc = null;
                                    if (ProItemType.Layout == InType)
                                    {
                                        var mapNames = await this.ProjectHelper.GetMapsInLayout(p2Path);
                                        lockDesc = new LayoutLockDescriptor(jobId, stepId, mapNames);
                                        Logger.Log(() => $"Old job {p2Lock.JobId} has been paused or stopped, locking layout {p2Path} for job {jobId} and step {stepId}", Logger.Level.VERBOSE, nameof(TryAquireLocks));
                                    }
                                    else
                                    {
                                        lockDesc = mapLockFactory(jobId, stepId);
                                        Logger.Log(() => $"Old job {p2Lock.JobId} has been paused or stopped, locking map {p2Path} for job {jobId} and step {stepId}", Logger.Level.VERBOSE, nameof(TryAquireLocks));
                                    }


                                    // The new descriptor replaces the other step's lock on the
                                    // same path after that step has been stopped.
                                    lockDesc.CloseOnUnlock = p.CloseItem;
                                    WorkflowClientModule.MapLocker.LockMap(p2Path, lockDesc);
                                }
                            }
                        }
                    }
                }
                else if (ProItemType.Task == InType)
                {
                    // Tasks are not locked. Each one is copied into a ProMappingItem without a
                    // project path, and a missing CloseItem defaults to true.
                    var tasks = items.Select(i => new ProMappingItem
                    {
                        Name = i.Name,
                        RepointVersion = i.RepointVersion,
                        ResetVersion = i.ResetVersion,
                        CloseItem = i.CloseItem.GetValueOrDefault(true)
                    }).ToList();
                    projectItems.Add(InType, tasks);
                }
            }
            return projectItems;
        }

        /// <summary>
        /// Looks up the display name of a job among the job cards in the workflow pane. The job id
        /// itself is returned when the pane is null, no card matches, or the lookup throws.
        /// </summary>
        public string GetJobName(string jobId)
        {
            var jobName = jobId;
            try
            {
                var workflowPaneVM = WorkflowClientModule.WorkflowPane;
                if (workflowPaneVM != null)
                {
                    // Both the card list and each card may be null, so the lookup is null-guarded
                    // at every step.
                    var job = workflowPaneVM.JobCards?.Where(i => string.Equals(i?.Id, jobId))?.FirstOrDefault();
                    if (job != null)
                    {
                        jobName = job.Name;
                    }
                }
            }
            catch
            {
                // Avoid breaking flow for any reason
            }
            return jobName;
        }
        
        /// <summary>
        /// Builds the in-use message from the item name and the owning job's name, then delegates
        /// with that lock's job and step ids.
        /// </summary>
        internal Task<bool> ReleaseOtherLock(MapLockDescriptor mapLock, string jobName, string projectItemName, bool prompt = true)
        {
            // MapItemInUseMessage takes the item name as argument 0 and the job name as argument
            // 1.
            var msg = string.Format(Properties.Resources.MapItemInUseMessage, projectItemName, jobName);
            return this.ReleaseOtherLock(mapLock.JobId, mapLock.StepId, Properties.Resources.MapItemInUse, msg, prompt);
        }

        /// <summary>
        /// Stops the given step, optionally after a confirmation dialog, and yields whether the
        /// step was stopped. It yields false when the user cancels the dialog, when the stop is
        /// cancelled, or when stopping throws.
        /// </summary>
        public Task<bool> ReleaseOtherLock(string jobId, string stepId, string title, string msg, bool prompt)
        {
            // Wraps the stop so that every outcome becomes a bool. A cancellation yields false
            // quietly, while any other error is logged and shown to the user as a notification.
            Func<Task<bool>> action = async () =>
            {
                try
                {
                    Logger.Log(() => "Pause step: jobId=" + jobId + ", stepId=" + stepId, Logger.Level.VERBOSE, nameof(ReleaseOtherLock));
                    await Steps.StepHelper.StopStep(jobId, stepId);
                    return true;
                }
                catch (JobExecutionCancelledException)
                {
                    // A cancelled stop is treated as declining to release the lock, with no
                    // notification.
                    return false;
                }
                catch (Exception ex)
                {
                    Logger.Log(() => string.Format("Unable to pause step: jobId={0}, stepId={1}, error={2}", jobId, stepId, ex.Message), Logger.Level.VERBOSE, nameof(ReleaseOtherLock));

                    this.ProjectHelper.ShowNotification(Properties.Resources.FailedToFinishOrPauseStep);
                    return false;
                }
            };

            // With a prompt, the stop only starts if the user presses Proceed. The returned task
            // completes with the stop's result through the TaskCompletionSource.
            if (prompt)
            {
                var tcs = new TaskCompletionSource<bool>();

                // An async void local function lets the dialog's synchronous callback start the
                // stop. Exceptions cannot escape it because action handles them and always returns
                // a bool.
                async void openItems()
                {
                    var result = await action();
                    tcs.TrySetResult(result);
                }

                // A false return from the dialog ends the call with false at once, and the
                // callback is not run.
                if (!DialogHelper.ShowConfirmationDialog(title, msg, Properties.Resources.Proceed, () => openItems()))
                {
                    return Task.FromResult(false);
                }

                Logger.Log(() => "Waiting for result of action to finish", Logger.Level.VERBOSE, nameof(ReleaseOtherLock));
                // This task completes only when openItems sets the result after the user proceeds.
                return tcs.Task;
            }
            else
            {
                // Without a prompt, the stop runs at once and its task is returned directly.
                return action();
            }
        }

        /// <summary>
        /// Finds a map project item by name, ignoring case under the current culture. A Map type
        /// matches only 2D viewing mode, and a Scene type matches local or global scenes. Other
        /// types, or no match, give null.
        /// </summary>
        private MapProjectItem GetMapProjectItem(MapContainer mapContainer, ProItemType mapType, string mapName)
        {
            MapProjectItem mpi = null;
            if (ProItemType.Map == mapType)
            {
                mpi = mapContainer.Where(pi => pi.Name.Equals(mapName, StringComparison.CurrentCultureIgnoreCase) &&
                                               (pi.ViewingMode == MapViewingMode.Map)).FirstOrDefault();
            }
            else if (ProItemType.Scene == mapType)
            {
                mpi = mapContainer.Where(pi => pi.Name.Equals(mapName, StringComparison.CurrentCultureIgnoreCase) &&
                                               (pi.ViewingMode == MapViewingMode.SceneLocal ||
                                                pi.ViewingMode == MapViewingMode.SceneGlobal)).FirstOrDefault();
            }

            return mpi;
        }

        public Task<List<string>> OpenItems(string jobId, ProItemType type, List<ProMappingItem> items, bool zoomToLocation, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false)
        {
            // Convenience overload with no job versions, no project info and no sync on start.
            // Everything else is passed through unchanged.
            return this.OpenItems(jobId, type, items, new List<WorkflowJobVersion>(), zoomToLocation, null, false, errorInspector, restrictEdits, location, disallowCurves);
        }

        /// <summary>
        /// Opens the items of a single type and returns the names that opened. The result is null
        /// for an unsupported type, which is only logged. Maps and scenes share OpenMaps, while
        /// layouts ignore the version, project and edit options.
        /// </summary>
        public async Task<List<string>> OpenItems(string jobId, ProItemType type, List<ProMappingItem> items, List<WorkflowJobVersion> jobActiveVersions, bool zoomToLocation, ProjectInfo projectInfo, bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false)
        {

            List<string> successProItems = null;
            if (ProItemType.Map == type || ProItemType.Scene == type)
            {
                successProItems = await this.OpenMaps(jobId, type, items, jobActiveVersions, zoomToLocation, projectInfo, synchronizeOnStart, errorInspector, restrictEdits, location, disallowCurves);
            }
            else if (ProItemType.Layout == type)
            {
                successProItems = await this.OpenLayouts( jobId, items, jobActiveVersions, zoomToLocation);
            }
            else if (ProItemType.Task == type)
            {
                // Tasks are opened by name. OpenTasks returns the opened names as Item1 and the
                // failed names as Item2.
                var successTaskNames = items.Select(i => i.Name).ToList();
                var taskResults = this.ProjectHelper.OpenTasks(successTaskNames);

                var success = taskResults.Item1;
                var errorTasks = taskResults.Item2;

                successProItems = success;
                // All failed tasks go into one notification as a comma-separated list, for example
                // "A,B".
                if (errorTasks.Count > 0)
                {
                    Logger.Log(() => $"Unable to open task(s): {string.Join(",", errorTasks)}", Logger.Level.WARNING, nameof(OpenItems));
                    var errorMessage = string.Format(Properties.Resources.FailedToOpenTasks, $"{string.Join(",", errorTasks)}");
                    this.ProjectHelper.ShowNotification(errorMessage);
                }
            }
            else
            {
                Logger.Log(() => $"Unable to open project item, invalid item type: {type}", Logger.Level.VERBOSE, nameof(OpenItems));
            }

            return successProItems;
        }

        /// <summary>
        /// Opens each map or scene through ProjectHelper.OpenMap and returns the names that opened.
        /// Failures are collected and reported together after the loop, so one bad item does not
        /// stop the others.
        /// </summary>
        private async Task<List<string>> OpenMaps(string jobId, ProItemType mapType, List<ProMappingItem> mapItems, List<WorkflowJobVersion> jobActiveVersions, bool zoomToLocation, ProjectInfo projectInfo, bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false)
        {
            var openedMaps = new List<string>();
            var errorMaps = new List<Tuple<string, ProItemType>>();

            foreach (var mapItem in mapItems)
            { 
                var mapName = mapItem.Name;
                var mapPath = mapItem.ProjectPath;

                // A null path means the item was not found in the project, so it counts as a
                // failure without an attempt to open it.
                if (mapPath == null)
                {
                    Logger.Log(() => $"Unable to locate map project item: name={mapName}, type={mapType.ToString()}", Logger.Level.VERBOSE, nameof(OpenMaps));
                    errorMaps.Add(new Tuple<string, ProItemType>(mapName, mapType));
                    continue;
                }

                if (await this.ProjectHelper.OpenMap(jobId, mapType, mapName, mapPath, jobActiveVersions, mapItem.RepointVersion, mapItem.ResetVersion, zoomToLocation, projectInfo, synchronizeOnStart, errorInspector, restrictEdits, location, disallowCurves))
                {
                    openedMaps.Add(mapName);
                }
                else
                {
                    errorMaps.Add(new Tuple<string, ProItemType>(mapName, mapType));
                }
            }

            // Every entry in errorMaps carries the mapType of this call, so at most one of the map
            // and scene notifications is shown per call.
            if(errorMaps.Count > 0)
            {
                 var maps = errorMaps.Where(i => i.Item2 == ProItemType.Map).Select(x => x.Item1).ToArray() ;
                var scenes = errorMaps.Where(i => i.Item2 == ProItemType.Scene).Select(x => x.Item1).ToArray() ;

                if (maps.Length > 0)
                {
                    Logger.Log(() => $"Unable to open map(s): {string.Join(",", maps)}", Logger.Level.WARNING, nameof(OpenMaps));
                    var errorMessage = string.Format(Properties.Resources.FailedToOpenMaps, $"{string.Join(",", maps)}");
                    this.ProjectHelper.ShowNotification(errorMessage);
                }
                if (scenes.Length > 0)
                {
                    Logger.Log(() => $"Unable to open scene(s): {string.Join(",", scenes)}", Logger.Level.WARNING, nameof(OpenMaps));
                    var errorMessage = string.Format(Properties.Resources.FailedToOpenScenes, $"{string.Join(",", scenes)}");
                    this.ProjectHelper.ShowNotification(errorMessage);
                }
            }

            return openedMaps;
        }

        private async Task<List<string>> OpenLayouts(string jobId, List<ProMappingItem> layoutItems, List<WorkflowJobVersion> jobActiveVersions, bool zoomToLocation)
        {
            var openedHelpers = new List<string>();
            var errorLayouts = new List<string>();

            foreach (var layoutItem in layoutItems)
            {
                var layoutName = layoutItem.Name;
                var layoutPath = layoutItem.ProjectPath;

                // Same handling as in OpenMaps: an unresolved layout is recorded as failed and
                // skipped.
                if (layoutPath == null)
                {
                    Logger.Log(() => $"Unable to locate layout project item: {layoutName}", Logger.Level.VERBOSE, nameof(OpenLayouts));
                    errorLayouts.Add(layoutName);
                    continue;
                }

                if (await this.ProjectHelper.OpenLayout(jobId, layoutName, layoutPath, jobActiveVersions, layoutItem.RepointVersion, layoutItem.ResetVersion, zoomToLocation))
                {
                    openedHelpers.Add(layoutName);
                }
                else
                {
                    errorLayouts.Add(layoutName);
                }
            }

            // One notification lists every failed layout, separated by commas.
            if (errorLayouts.Count > 0)
            {
                Logger.Log(() => $"Unable to open layouts: {string.Join(",", errorLayouts)}", Logger.Level.WARNING, nameof(OpenLayouts));
                var errorMessage = string.Format(Properties.Resources.FailedToOpenLayouts, $"{string.Join(",", errorLayouts)}");
                this.ProjectHelper.ShowNotification(errorMessage);
            }

            return openedHelpers;
        }

     

        /// <summary>
        /// Unlocks and closes every map and layout that MapLocker holds for this job and step, one
        /// at a time. Each close waits for the matching close event before the next item starts.
        /// synchronizeOnFinish is passed only to map closing.
        /// </summary>
        public async Task CloseMapsAndLayouts(string jobId, string stepId, bool synchronizeOnFinish)
        {
            Logger.Log(() => "Closing maps and layouts", Logger.Level.VERBOSE, nameof(CloseMapsAndLayouts));

            var mapLocker = WorkflowClientModule.MapLocker;
            // The list of paths is copied before the loop, so that the unlock calls below do not
            // change what is being enumerated.
            var maps = mapLocker.GetMapsLockedByJobIdStepId(jobId,stepId).ToList();
            // Each descriptor is read before unlocking, because the close calls need it
            // afterwards. Paths whose descriptor is already gone are skipped. OrderBy gives maps
            // key 1 and layouts key 2, and it keeps the original order within each group.
            var mapsAndLayouts = maps.Select(mapPath =>
            {
                var mapLockDescriptor = mapLocker.GetMapLockDescriptor(mapPath);
                return Tuple.Create(mapPath, mapLockDescriptor);
            })
              .Where(x => x.Item2 != null)
              .OrderBy(x => x.Item2 is LayoutLockDescriptor ? 2 : 1); //Closing maps must happen first, then close the layouts

            foreach (var mapOrLayOut in mapsAndLayouts)
            {
                var mapPath = mapOrLayOut.Item1;
                var lockDesc = mapOrLayOut.Item2;

                // A failed unlock is only logged. The item is still closed.
                if (!mapLocker.UnlockMap(mapPath))
                {
                    Logger.Log(() => "Unable to unlock map " + mapPath, Logger.Level.WARNING, nameof(CloseMapsAndLayouts));
                }

                // A new completion source is used for each item, so each await waits only for that
                // item's own close.
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                if (lockDesc is LayoutLockDescriptor)
                {
                    SubscriptionToken token = null;
                    // Subscribing before calling CloseLayout ensures a close event raised during
                    // the call is not missed.
                    token = MapHelper.PerformActionOnLayoutClosed((activeLayoutView) =>
                    {
                        // Only the close of the layout whose URI equals this path, compared
                        // case-insensitively, completes the wait. Closes of other layouts are
                        // ignored.
                        if(activeLayoutView?.Layout?.URI?.Equals(mapPath, StringComparison.CurrentCultureIgnoreCase) ?? false)
                        {
                            tcs.TrySetResult(true);
                            // The null check covers an event that arrives before Subscribe has
                            // returned and the token has been assigned.
                            if(token != null)
                            {
                                LayoutViewEvent.Unsubscribe(token);
                            }
                        }
                    });

                    // When CloseLayout returns false, no close event is awaited. The wait is
                    // completed at once and the subscription is removed.
                    if (!await this.ProjectHelper.CloseLayout(mapPath, lockDesc as LayoutLockDescriptor))
                    {
                        tcs.TrySetResult(true);
                        LayoutViewEvent.Unsubscribe(token);
                    }
                }
                else
                {
                    SubscriptionToken token = null;
                    // Same wait pattern for maps. Only a closed map whose URI matches the path
                    // completes the wait.
                    token = MapHelper.PerformActionOnMapClosed((activeMapView) =>
                    {
                        if (activeMapView?.Map?.URI?.Equals(mapPath, StringComparison.CurrentCultureIgnoreCase) ?? false)
                        {
                            tcs.TrySetResult(true);
                            if(token != null)
                            {
                                MapClosedEvent.Unsubscribe(token);
                            }
                        }
                    });

                    // The lock descriptor and the sync flag are handed to CloseMap.
                    if (!await this.ProjectHelper.CloseMap(mapPath, lockDesc, synchronizeOnFinish))
                    {
                        tcs.TrySetResult(true);
                        MapClosedEvent.Unsubscribe(token);
                    }
                }

                // Waiting here makes items close one after another, in the order of maps first and
                // then layouts.
                await tcs.Task;
            }
        }

        private void CloseTasks(List<Tuple<string, string>> tasks)
        {
            
        }

        #endregion
    }
}
