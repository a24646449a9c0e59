using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using JTXDesktopSteps.Properties;
using DatabaseModule = ArcGIS.Desktop.Internal.Catalog.DatabaseModule;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace JTXDesktopSteps;

internal class OpenMap
{
    /// <summary>
    /// Set by CheckExist and reused by OpenMaps, so OpenMaps only fetches the project maps again
    /// when CheckExist has not run.
    /// </summary>
    private MapContainer pMapContainer;
    private IProjectHelper projectHelper;

    /// <summary>
    /// Created lazily on first use. The setter lets another IProjectHelper be put in before any
    /// call.
    /// </summary>
    internal IProjectHelper ProjectHelper
    {
        get
        {
            projectHelper ??= new ProjectHelper();
            return projectHelper;
        }
        set => projectHelper = value;
    }

    /// <summary>
    /// </summary>
    /// <returns>project ID, project folder</returns>
    public string[] CreateDataworkspaceConnection()
    {
        // Element 0 is the project ID and element 1 is the folder that holds the project file.
        return new[]
        {
            Project.Current.GetID().ToString(),
            Path.GetDirectoryName(Project.Current.URI)
        };
    }

    /// <summary>
    ///     Ensure that this step doesn't get executed when we cannot start up a new job.
    /// </summary>
    /// <param name="args"></param>
    public void CanExecute(string[] args)
    {
        //Once the execution slots are full, OpenMap should not be able to execute.
        if (WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).JobsExecuting > 1)
        {
            // More than one job executing counts as full, so this step refuses to start another.
            DialogHelper.ShowDialog(Resources.Error, Resources.WaitToExecute, MessageType.OK);
            throw new Exception(Resources.WaitToExecute);
        }

        // With no arguments, only the execution-slot check applies.
        if (args == null || args.Length == 0)
        {
            return;
        }

        //Previously in the workflow, there was a null check.  However, it has been changed to a boolean.
        //We still need to support old jobs, so null signifies job is old versin, false should be indication the task designer should be disabled.
        var isTaskDesignerEnabled = false;
        // If parsing fails (a missing, null or unreadable value), the result stays false, so older
        // jobs skip the task designer check.
        bool.TryParse(args[0], out isTaskDesignerEnabled);
        if (isTaskDesignerEnabled == false)
        {
            return;
        }

        // The step fails when the task designer is requested while it is already open in the
        // project.
        if (ProjectHelper.IsTaskDesignerEnabled())
        {
            DialogHelper.ShowDialog(Resources.Error, Resources.ErrorTaskDesignerOpen, MessageType.OK);
            throw new Exception(Resources.ErrorTaskDesignerOpen);
        }
    }

    /// <summary>
    ///     Primary method of opening the map, called by the Tool configuration.
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public string[] Execute(string[] args)
    {
        //Parse the job ID
        if (!int.TryParse(args[0], out var jobID))
        {
            // Argument layout: 0 job ID, 1 bookmark flag, 2 connection file, 3 task, 4 task item,
            // 5 and later map names. Indexes 1 to 4 are read without a length check, so at least
            // five arguments are required.
            throw new ArgumentException(Resources.InvalidJobID);
        }

        var currentJob = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobID.ToString())
            .Result;
        //Parse Flags
        bool.TryParse(args[1], out var useBookmark);
        var connectionFile = args[2];
        var task = args[3];
        var item = args[4];

        //Parse the list of maps to open
        //If there are no maps listed, go on to see if must open the task
        var mapNames = new List<string>();
        // Map names start at index 5. CheckExist drops unknown names and duplicates.
        if (args.Length > 5)
        {
            //Grab all maps
            var unverifiedMapNames = new List<string>(args.Where((_, idx) => idx >= 5));

            //Verify that map exists within project.
            mapNames = CheckExist(unverifiedMapNames);
        }

        string[] mapPaths;
        if (Enumerable.Count(mapNames) == 0)
        {
            //We'll allow execution to continue if just blank maps were sent.  We will not assume blank means open all maps.
            mapPaths = new string[0];
        }
        else
        {
            // OpenMaps treats the last name in its list as the primary map, so reversing makes the
            // first listed map primary. For example, A,B,C becomes C,B,A. A gets the view,
            // bookmark and connection, and B and C are opened afterwards.
            mapNames.Reverse();

            //Open Maps!
            mapPaths = OpenMaps(jobID, mapNames, useBookmark, connectionFile, currentJob).ToArray();
        }

        //Try to open Task
        var taskOpened = false;
        // A task item is only used together with a task file.
        if (!string.IsNullOrEmpty(task))
        {
            taskOpened = ProjectHelper.OpenTask(task, item);
        }
        else if (!string.IsNullOrEmpty(item))
        {
            //Failure to supply a task file but supply an item name.
            //We'll just let it get to showing failure notification.
            ProjectHelper.ShowNotification(
                string.Format(Resources.FailedToOpenTaskInvalidTaskItem, item));
        }

        //In the case of no maps or task, bail out.
        if (Enumerable.Count(mapPaths) == 0 && !taskOpened)
        {
            //Failed to pop open anything!
            ProjectHelper.ShowNotification(Resources.FailedToOpenProjectItems);

            // The job's split step is finished with a result that says nothing opened. This runs
            // on the UI thread.
            ThreadUtilities.BeginExecuteOnUI((Action)delegate
            {
                // The continuation runs only on fault, so t2.Exception is never null inside it.
                // Marking every inner exception handled keeps the failure from being rethrown.
                currentJob.FinishSplitExecutionStepAsync("/noProjectItemsOpened").ContinueWith(delegate(Task t2)
                {
                    t2.Exception!.Handle(delegate(Exception ex)
                    {
                        Logger.Log(() => "Error processing OpenMap /noProjectItemsOpened: " + t2.Exception.Message,
                            LogMessageType.ERROR_MSG);
                        return true;
                    });
                }, TaskContinuationOptions.OnlyOnFaulted);
            });
        }

        // Returns the URIs of the opened maps. The array is empty when only a task, or nothing,
        // was opened.
        return mapPaths;
    }

    /// <summary>
    ///     Follows callback from <see cref="OpenMap.Execute(string[])">OpenMap.Execute()</see>
    ///     in which the user selected in project maps to open.
    ///     Unlike the <see cref="OpenMap.Execute(string[])">OpenMap.Execute()</see>,
    ///     this step does not return anything.  Exception is thrown on unexpected error.
    /// </summary>
    /// <param name="args"></param>
    public void PromptForMaps(string[] args)
    {
        //Parse the job ID
        if (!int.TryParse(args[0], out var jobID))
        {
            // Argument 0 is the job ID and argument 1 is the step ID whose split execution the
            // user's choice finishes.
            throw new ArgumentException(Resources.InvalidJobID);
        }

        //Parse the step ID
        if (!int.TryParse(args[1], out var stepID))
        {
            throw new ArgumentException(Resources.InvalidStepID);
        }

        var job = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobID.ToString()).Result;

        // The dialog runs later on the UI thread. This catch therefore only sees failures in
        // scheduling it, not errors raised inside the dialog.
        try
        {
            ThreadUtilities.BeginExecuteOnUI((Action)delegate
            {
                using var viewModel = new OpenMapDialogViewModel();
                viewModel.InitializeAsync();
                DialogManager.ShowDialog(viewModel);
                if (viewModel.Response == MessageResponse.Affirmative)
                {
                    // Each checked map becomes a "/userSelMap:<name>" argument for the step that
                    // finishes the split execution.
                    var strings = (from mapName in viewModel.SelectedMapNames
                        where mapName.IsSelected
                        select "/userSelMap:" + mapName.OneName).ToArray();
                    job.FinishSplitExecutionStepAsync(stepID.ToString(), strings).ContinueWith(delegate(Task t2)
                    {
                        t2.Exception!.Handle(delegate(Exception ex)
                        {
                            Logger.Log(() => "Failed to OpenMaps after map selection: " + ex.Message,
                                LogMessageType.ERROR_MSG);
                            DialogHelper.ShowDialog(Resources.Error, Resources.FailedToOpenMap, MessageType.OK);
                            return true;
                        });
                    }, TaskContinuationOptions.OnlyOnFaulted);
                }
                else
                {
                    // Any answer other than affirmative, including closing the dialog, finishes
                    // the step with "/cancel".
                    job.FinishSplitExecutionStepAsync("/cancel").ContinueWith(delegate(Task t2)
                    {
                        t2.Exception!.Handle(delegate(Exception ex)
                        {
                            Logger.Log(() => "Failed to cancel OpenMap: " + t2.Exception.Message,
                                LogMessageType.ERROR_MSG);
                            DialogHelper.ShowDialog(Resources.Error, Resources.FailedToOpenMap, MessageType.OK);
                            return true;
                        });
                    }, TaskContinuationOptions.OnlyOnFaulted);
                }
            });
        }
        catch (Exception value)
        {
            Logger.Log(() => "Failed to load Open Map selection dialog: " + value, LogMessageType.ERROR_MSG);
            throw;
        }
    }

    /// <summary>
    ///     Method to optionally pause job on editing.  If not due to editing,
    ///     will see if any maps were locked previously and therefore need to be
    ///     unlocked.
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public string[] PauseOrComplete(string[] args)
    {
        // Argument 0 is the job ID. Argument 1 is true when this job's map views should also be
        // closed.
        if (!int.TryParse(args[0], out var jobID))
        {
            throw new ArgumentException(Resources.InvalidJobID);
        }

        var closeMapViews = false;
        bool.TryParse(args[1], out closeMapViews);

        var job = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobID.ToString()).Result;

        var mapLocker = WorkflowModule.Current.MapLocker;
        //No matter what, full stop on this job can mean only one thing - no lockings can exist for this job.

        var mapPathsLockedByJob = mapLocker.GetMapsLockedByJobID(jobID.ToString()).ToList();

        // Element 0 of the result is the project ID. It is followed by each locked map that still
        // exists in the project.
        var list = new List<string> { Project.Current.GetID().ToString() };
        foreach (var mapPath in mapPathsLockedByJob)
        {
            string sdePath = null;
            var layerID = -1;

            // The connection path and LOI layer ID are read from the lock descriptor before the
            // lock is released, because they were stored on it when the map was opened.
            var md = mapLocker.GetMapLockDescriptor(mapPath);
            if (md != null)
            {
                sdePath = md.DataWorkspaceConnectionPath;
                layerID = md.LOILayerID;
            }

            // Every map locked by this job is unlocked, including maps that are no longer in the
            // project.
            mapLocker.UnlockMap(mapPath);

            //Grab map in project

            var map = WorkflowModule.MappingInternal.FindMap(mapPath);
            if (map == null)
            {
                // Maps missing from the project are unlocked but not added to the result and not
                // cleaned up.
                continue;
            }

            list.Add(mapPath);

            //remove bookmark
            if (job is { IsAOIDefined: true })
            {
                //Grab AOI.
                Bookmark bookmark = null;
                var bookmarks = QueuedTask.Run(() => map.GetBookmarks()).Result;
                // This must build the same name that OpenMaps used when it created the bookmark,
                // or the bookmark will not be found.
                var bookmarkName = string.Format(Resources.AOIBookmarkName, job.Name);
                bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);

                if (bookmark != null)
                {
                    QueuedTask.Run(() => { map.RemoveBookmark(bookmark); }).Wait();
                }
            }


            // Only a map that had a data workspace connection added through
            // AddDataWorkspaceConnection has a path here.
            if (!string.IsNullOrWhiteSpace(sdePath))
            {
                try
                {
                    // The connection is removed from the project before its file is deleted. Each
                    // step logs its own failure, so one failure does not stop the others.
                    ProjectOperationHelpers.RemoveProjectItemAsync("GDB", sdePath).Wait();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => string.Format(
                            "Failed to remove data workspace connection from project (job ID = {0}, {1}) : {2}", jobID,
                            sdePath, ex),
                        LogMessageType.WARNING_MSG);
                }

                try
                {
                    //Delete sde file
                    if (File.Exists(sdePath))
                    {
                        File.Delete(sdePath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => string.Format(
                            "Failed to delete data workspace connection file (job ID = {0}, {1}) : {2}", jobID, sdePath,
                            ex),
                        LogMessageType.WARNING_MSG);
                }
            }

            //Remove LOI Feature Layer
            if (layerID > 0)
            {
                try
                {
                    // A layer ID of -1 means no LOI layer was added to this map, so the guard
                    // above skips it.
                    MapLOIHelper.RemoveLOIAsync(WorkflowModule.Path, jobID.ToString(), layerID).Wait();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => string.Format("Failed to remove temporary feature class for job map (job ID = {0}) : {1}",
                            jobID, ex),
                        LogMessageType.WARNING_MSG);
                }

                try
                {
                    // The layer is matched by the internal ID recorded when the LOI was added, not
                    // by its name.
                    var layer = map.Layers.FirstOrDefault(l => ((IInternalMapMember)l).ID == layerID);
                    if (layer != null)
                    {
                        map.RemoveLayer(layer);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => string.Format("Failed to remove AOI layer from job map (job ID = {0}) : {1}", jobID,
                            ex),
                        LogMessageType.WARNING_MSG);
                }
            }

            //Close map views
            if (closeMapViews)
            {
                Logger.Log(() => $"Closing map views for job map {map.Name} (job ID = {jobID})");
                try
                {
                    var viewPanes = WorkflowModule.MappingInternal.GetMapPanes(map).OfType<ViewerPaneViewModel>()
                        .ToList();
                    if (viewPanes != null && viewPanes.Count > 0)
                    {
                        // The panes are UI objects, so they are closed on the dispatcher thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate
                        {
                            viewPanes.ForEach(delegate(ViewerPaneViewModel p) { p.Close(); });
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => $"Unable to close map view for job map (job ID = {jobID}) : {ex}",
                        LogMessageType.WARNING_MSG);
                }
            }
        }

        // Receives every path the job had locked, including maps that were skipped above.
        WorkflowModule.Current.GetEditValidator(WorkflowModule.Path).MapEditsCompleted(mapPathsLockedByJob);
        return list.ToArray();
    }

    /// <summary>
    ///     Method to verify maps listed in job definition exist in project.
    /// </summary>
    /// <param name="argMaps"></param>
    /// <returns></returns>
    private List<string> CheckExist(List<string> argMaps)
    {
        //get maps from Project in Catalog
        pMapContainer = Project.Current.GetMaps();

        //Check existence of Maps listed in Job Definition
        var list = new List<string>();
        foreach (var mapProjectItem in pMapContainer)
        {
            list.Add(mapProjectItem.Name);
        }

        // Intersect removes duplicates, so names listed twice make the counts differ even when
        // every map exists. In that case Except is empty and no notification is shown. The result
        // keeps the order of argMaps.
        var source = argMaps.Intersect(list);
        if (source.Count() != argMaps.Count())
        {
            var source2 = argMaps.Except(list);
            if (source2.Count() > 0)
            {
                var wrongNames = "";
                foreach (var name in source2)
                {
                    wrongNames = wrongNames + name + " ";
                }

                Logger.Log(() => "These maps couldn't be found in the project: " + wrongNames,
                    LogMessageType.ERROR_MSG);
                ProjectHelper.ShowNotification(string.Format(Resources.FailedToFindMaps, wrongNames));
            }
        }


        return source.ToList();
    }

    /// <summary>
    ///     Core method that handles opening the maps.
    /// </summary>
    /// <param name="jobID"></param>
    /// <param name="mapNames"></param>
    /// <param name="bBookmark"></param>
    /// <param name="strConnectionFile"></param>
    /// <param name="currentJob"></param>
    /// <returns></returns>
    private List<string> OpenMaps(int jobID, List<string> mapNames, bool bBookmark, string strConnectionFile,
        Job currentJob)
    {
        var mapPaths = new List<string>();
        // Returns an empty list and locks nothing when there are no names.
        if (mapNames == null || mapNames.Count == 0)
        {
            return mapPaths;
        }

        //Grab the project container, GetMaps so that we connected to see maps that are either open or closed (disk) - no need to load them.
        if (pMapContainer == null)
        {
            pMapContainer = Project.Current.GetMaps();
        }

        IMapPane mapPane = null;
        Map map = null;
        string bookmarkName = null;
        Bookmark bookmark = null;

        var maps = new List<Map>();

        var bBookmarkCreated = false;
        var mapViewOpened = false;

        // The last name (the first map listed in the job) is the primary map. It gets the view,
        // the bookmark and the connection.
        var lastMapName = mapNames.LastOrDefault();
        for (var i = 0; i < mapNames.Count; i++)
        {
            var mapName = mapNames[i];
            // The names come from CheckExist, so a matching project item is expected to exist.
            var mapProjectItem =
                pMapContainer.Where(pi => pi.Name == mapName).FirstOrDefault();

            map = WorkflowModule.MappingInternal.GetMapAsync(mapProjectItem.Path).Result;

            if (map == null)
            {
                //Nothing special to do - this is an odd case, but GetMapAsync doesn't throw exception if null.
                throw new Exception(Resources.FailedToOpenMap);
            }

            //Handle possibility of more than one map...
            maps.Insert(0, map);

            //Preserve the map URI
            mapPaths.Add(map.URI);

            // Only the primary map gets a view opened here, and only if it has no pane yet.
            if (mapName.Equals(lastMapName) &&
                Enumerable.Count(WorkflowModule.MappingInternal.GetMapPanes(map)) == 0)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => WorkflowModule.MappingInternal.OpenMapView(map.URI,
                    map.DefaultViewingMode));
                mapViewOpened = true;
            }

            //See if we have an LOI to add
            var layerID = -1;

            //NOTE - The LOI layer added to the Map is custom to this use case.
            //It's a temporary layer that has the LOI/AOI feature(s) among other fields.
            var job = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path)
                .GetJobAsync(jobID.ToString())
                .Result;
            if (job is { IsAOIDefined: true })
            {
                layerID = MapLOIHelper.AddLOIToMapAsync(WorkflowModule.Path, jobID.ToString(),
                    map).Result;
            }

            // Every opened map is locked to this job. PauseOrComplete later reads the job ID and
            // LOI layer ID back from this descriptor.
            WorkflowModule.Current.MapLocker.LockMap(map.URI, new MapLockDescriptor((x, y, z) => false)
            //and we keep track of the LOI featurelayer in case we need to remove it later.
            {
                JobID = jobID.ToString(), LOILayerID = layerID
            });
        }

        //Handle bookmark or AOI.
        if (bBookmark && currentJob != null && currentJob.IsAOIDefined)
        {
            //Handle case where bookmark already exists (Refresh)
            var bookmarks = QueuedTask.Run(() => map.GetBookmarks()).Result;
            bookmarkName = string.Format(Resources.AOIBookmarkName, currentJob.Name);
            bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);
            if (bookmark != null)
                //Delete the existing bookmark to ensure a clean bookmark without a duplicate name
            {
                QueuedTask.Run(() => { map.RemoveBookmark(bookmark); }).Wait();
            }

            // The LOI bookmark is created through the job with a value of 1.0.
            bBookmarkCreated = currentJob.CreateLOIBookmarkAsync(map, bookmarkName, 1.0).Result;
        }

        //Method to be used from conclusion of overlays
        Action OpenRemainingMaps = delegate
        {
            if (maps.Count > 0)
            {
                maps.RemoveAt(0);
            }

            foreach (var mapItem in maps)
            {
                if (bookmark != null)
                {
                    var lastPane = WorkflowModule.MappingInternal.GetMapPanes(mapItem).LastOrDefault();
                    if (lastPane != null && lastPane.MapView != null)
                    {
                        try
                        {
                            lastPane.MapView.ZoomTo(bookmark);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(() => $"Unable to zoom to bookmark for map {mapItem.Name} : {ex}");
                        }
                    }
                    else
                    {
                        // Maps without a view get a new pane at the bookmark. Failures are ignored
                        // so that one map cannot stop the others.
                        FrameworkApplication.Panes.CreateMapPaneAsync(mapItem, bookmark)
                            .IgnoreExceptionsAsync("Unable to create map pane for map : " + mapItem.Name);
                    }
                }
                else
                {
                    if (WorkflowModule.MappingInternal.GetMapPanes(mapItem).LastOrDefault() == null)
                    {
                        FrameworkApplication.Panes
                            .CreateMapPaneAsync(mapItem, mapItem.DefaultViewingMode)
                            .IgnoreExceptionsAsync("Unable to create map pane for map : " + mapItem.Name);
                    }
                }
            }
        };

        // The connection has to be added after LockMap, because AddDataWorkspaceConnection stores
        // its path on the lock descriptor that PauseOrComplete reads.
        if (strConnectionFile != "" && map != null)
        {
            AddDataWorkspaceConnection(strConnectionFile, map.URI);
        }

        mapPane = WorkflowModule.MappingInternal.GetMapPanes(map).LastOrDefault();

        if (mapPane == null)
        {
            // The callback is registered before the view is opened, so the view's initialization
            // cannot be missed.
            MapHelper.PerformActionOnMapInitialized(delegate
            {
                //Only act once the initialized view is the view of our map
                //*NOTE - ActiveMapView relates to the last opened ProjectPane/View

                var activeMapView = WorkflowModule.MappingInternal.ActiveMapView;
                // The callback can fire for other map views. It only acts when the active view
                // shows the primary map.
                if (activeMapView != null && activeMapView.Map.URI == map.URI)
                {
                    if (bBookmark && bBookmarkCreated)
                    {
                        var bookmarks = QueuedTask.Run(() => map.GetBookmarks()).Result;
                        bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);
                        activeMapView.ZoomToBookmark(bookmark, true).IgnoreExceptionsAsync(
                            "Failed to zoom to LOI");
                    }

                    // The remaining maps open only after the primary view is ready.
                    QueuedTask.Run(() => { OpenRemainingMaps(); });
                }
            });

            if (!mapViewOpened)
            {
                // In test mode the view is opened directly instead of through the dispatcher.
                if (FrameworkApplication.TestMode)
                {
                    WorkflowModule.MappingInternal.OpenMapView(map.URI, map.DefaultViewingMode);
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => WorkflowModule.MappingInternal.OpenMapView(map.URI,
                        map.DefaultViewingMode));
                }
            }
        }
        else
        {
            //If we added a bookmark or the AOI, must zoom map in.
            //Since it's already open, this could possibly happen too soon to perform the zoom
            //because the map is in the process of initializing.
            //Use MapHelper instead of Dispatcher so this becomes generic to normal users and CWTests.
            if (bBookmark && bookmarkName != null)
            {
                var mapViewInternal = MapViewInternal.FromMapView(mapPane.MapView);
                // Zooming before the view is initialized would be lost, so the zoom is deferred
                // until the view is ready.
                if (mapViewInternal?.IsInitialized ?? false)
                {
                    var bookmarks = QueuedTask.Run(() => map.GetBookmarks()).Result;
                    bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);
                    if (bookmark != null && mapPane.MapView != null)
                    {
                        QueuedTask.Run(() => mapPane.MapView.ZoomTo(bookmark)).IgnoreExceptionsAsync(
                            "Failed to zoom to LOI");
                    }
                }
                else
                {
                    MapHelper.PerformActionOnMapInitialized(delegate
                    {
                        var bookmarks = QueuedTask.Run(() => map.GetBookmarks()).Result;
                        bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);
                        mapViewInternal ??= MapViewInternal.FromMapView(mapPane.MapView);
                        mapViewInternal?.ZoomToBookmark(bookmark, true).IgnoreExceptionsAsync(
                            "Failed to zoom to LOI");
                    });
                }
            }

            if (!FrameworkApplication.TestMode)
            {
                // Brings the existing primary pane to the front.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate { (mapPane as Pane).Activate(); });
            }

            OpenRemainingMaps();
        }


        // Only the primary map is reported as starting edits, even when more maps were locked.
        WorkflowModule.Current.GetEditValidator(WorkflowModule.Path).MapEditStarted(map);
        return mapPaths;
    }

    /// <summary>
    ///     Method to interact with ArcGIS Desktop to hook up a project to
    ///     a data workspace.
    /// </summary>
    /// <param name="sdePath"></param>
    /// <param name="mapPath"></param>
    private void AddDataWorkspaceConnection(string sdePath, string mapPath)
    {
        // A missing file is rejected before it is registered. This throws out of OpenMaps after
        // the maps have already been locked.
        if (string.IsNullOrEmpty(sdePath) || !File.Exists(sdePath))
        {
            throw new ArgumentException(Resources.InvalidDataWorkspaceConnectionPath);
        }

        DatabaseModule.AddExistingGeodatabase(sdePath);
        Path.GetFileNameWithoutExtension(sdePath);

        var mapLockDescriptor = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(mapPath);
        if (mapLockDescriptor != null)
        {
            // Recording the path on the descriptor is what lets PauseOrComplete remove the
            // connection and delete the file. With no lock on the map, nothing is recorded.
            mapLockDescriptor.DataWorkspaceConnectionPath = sdePath;
        }
    }
}
