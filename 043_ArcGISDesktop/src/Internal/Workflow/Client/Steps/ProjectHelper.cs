/*
 * Finds, opens and closes the maps, layouts and tasks of the open project by their project paths
 * or names for the workflow steps, and handles unsaved edits, project opening, progress dialogs
 * and notifications. Maps and layouts are looked up on the queued task thread before their panes
 * are shown or activated on the application. Closing goes through FindPanes, which matches each
 * pane's map or layout URI to a path without regard to case. CloseMap and CheckForMapEdits share
 * SaveEdits and DiscardEdits, which act on the edits of the whole project rather than on one map.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// Works on the open project for the steps, tabs, managers and buttons: its maps, layouts and tasks by their
    /// project paths, the project itself, its edits, and the notifications and progress shown to the user.
    /// </summary>
    internal class ProjectHelper : IProjectHelper
    {
        private const string NotificationImage = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericRun32.png";

        /// <summary>
        /// Null when no project is open.
        /// </summary>
        public string ResourcePath => Project.Current?.URI;

        public List<ProMappingItem> GetProjectPaths(ProItemType itemType, List<ProItem> items)
        {
            // Items are matched by name within their kind; an item that the project lacks keeps a null path.
            IEnumerable<Item> projectItems = itemType == ProItemType.Layout
                ? Project.Current.GetItems<LayoutProjectItem>()
                : Project.Current.GetItems<MapProjectItem>();
            // A null CloseItem becomes true, so items close unless told otherwise; for example an
            // item named "Parcels" picks up the path of a project map named "parcels".
            return items.Select(item => new ProMappingItem()
            {
                Name = item.Name,
                ProjectPath = projectItems.FirstOrDefault(p => string.Equals(p.Name, item.Name, StringComparison.CurrentCultureIgnoreCase))?.Path,
                RepointVersion = item.RepointVersion,
                ResetVersion = item.ResetVersion,
                CloseItem = item.CloseItem ?? true
            }).ToList();
        }

        public Task<List<string>> GetMapsInLayout(string layoutPath)
        {
            // Layout items and their elements are read on the queued task thread.
            return QueuedTask.Run(() =>
            {
                var layout = FindLayoutItem(layoutPath)?.GetLayout();
                // The flattened list reaches map frames nested in groups; frames with no map are
                // dropped, and a layout that is not found gives an empty list.
                return layout?.GetElementsAsFlattenedList().OfType<MapFrame>().Select(frame => frame.Map?.URI).Where(uri => uri != null).ToList()
                    ?? new List<string>();
            });
        }

        /// <summary>
        /// Returns false when the map is not in the project or any step throws, and true once the
        /// map is shown even if no zoom happens.
        /// </summary>
        public async Task<bool> OpenMap(string jobId, ProItemType mapType, string mapName, string mapPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion, bool resetVersions,
            bool zoomToLocation, ProjectInfo projectInfo, bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false)
        {
            try
            {
                var map = await GetMapByURI(mapPath);
                if (map == null)
                {
                    Logger.Log(() => $"Unable to find map {mapName} ({mapPath}) for job {jobId}", Logger.LogLevel.Warn, nameof(OpenMap));
                    return false;
                }
                // A map already shown is brought forward; otherwise a pane is opened for it.
                var mapView = await ShowMap(map, mapType);
                // The zoom needs the flag, a job location and a map view; a location that yields
                // no geometry leaves the view where it is.
                if (zoomToLocation && location != null && mapView != null)
                {
                    var geometry = await new LocationHelper().GetLocationGeometry(jobId, location, map);
                    if (geometry != null)
                        await QueuedTask.Run(() => mapView.ZoomTo(geometry));
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to open map {mapName} for job {jobId}: {ex.Message}", Logger.LogLevel.Error, nameof(OpenMap));
                return false;
            }
        }

        public async Task<bool> OpenLayout(string jobId, string layoutName, string layoutPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion,
            bool resetVersions, bool zoomToLocation)
        {
            try
            {
                // A missing layout is logged as a warning and gives false, and no pane is opened.
                var layout = await QueuedTask.Run(() => FindLayoutItem(layoutPath)?.GetLayout());
                if (layout == null)
                {
                    Logger.Log(() => $"Unable to find layout {layoutName} ({layoutPath}) for job {jobId}", Logger.LogLevel.Warn, nameof(OpenLayout));
                    return false;
                }
                // An open pane for the layout is brought forward instead of opening a second one.
                var pane = FindPanes(layoutPath).FirstOrDefault();
                if (pane != null)
                    pane.Activate();
                else
                    await FrameworkApplication.Panes.CreateLayoutPaneAsync(layout);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to open layout {layoutName} for job {jobId}: {ex.Message}", Logger.LogLevel.Error, nameof(OpenLayout));
                return false;
            }
        }

        /// <summary>
        /// Item1 holds the names whose open was started, Item2 the names that could not be matched;
        /// for example ["Edit", "Missing"] with only an "Edit" task gives (["Edit"], ["Missing"]).
        /// </summary>
        public Tuple<List<string>, List<string>> OpenTasks(List<string> taskNames)
        {
            var opened = new List<string>();
            var failed = new List<string>();
            var tasks = Project.Current.GetItems<TaskProjectItem>().ToList();
            foreach (var taskName in taskNames)
            {
                var task = tasks.FirstOrDefault(t => string.Equals(t.Name, taskName, StringComparison.CurrentCultureIgnoreCase));
                // A task item with an empty guid cannot be opened and counts as failed.
                if (task == null || task.TaskItemGuid == Guid.Empty)
                {
                    failed.Add(taskName);
                    continue;
                }
                // The open is started and not awaited, so a name counts as opened once its open
                // has begun.
                _ = TaskAssistantFactory.Instance.OpenTaskItemAsync(task.TaskItemGuid);
                opened.Add(taskName);
            }
            return new Tuple<List<string>, List<string>>(opened, failed);
        }

        public Task<bool> CloseLayout(string layoutPath, LayoutLockDescriptor descriptor)
        {
            // The result is true only when some pane showed the layout.
            return Task.FromResult(ClosePanes(layoutPath));
        }

        public async Task<bool> CloseMap(string mapPath, MapLockDescriptor descriptor, bool synchronizeOnFinish)
        {
            // Edits of the map are kept when the step asks for its changes to be synchronized on finish.
            if (synchronizeOnFinish && Project.Current?.HasEdits == true)
                await SaveEdits();
            // Edits are saved before the panes close; the result tells whether any pane showed the
            // map.
            return ClosePanes(mapPath);
        }

        /// <summary>
        /// Returns true only when edits remain because the user gave an answer other than Yes or
        /// No; false when there were no edits or they were saved or discarded.
        /// </summary>
        public async Task<bool> CheckForMapEdits(string jobId, string stepId, bool paused = false)
        {
            if (Project.Current?.HasEdits != true)
                return false;
            // Yes saves the edits, No discards them, Cancel leaves them and reports that the user did not go on.
            MessageBoxResult result = MessageBoxResult.None;
            // The dialog is raised on the UI thread, and the answer is carried out through the
            // captured result.
            ThreadUtilities.ExecuteOnUI(() =>
            {
                result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.UnsavedChangesWarning, Resources.UnsavedChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            });
            switch (result)
            {
                case MessageBoxResult.Yes:
                    await SaveEdits();
                    return false;
                case MessageBoxResult.No:
                    await DiscardEdits();
                    return false;
                default:
                    Logger.Log(() => $"Edits kept for job {jobId}, step {stepId}", Logger.LogLevel.Debug, nameof(CheckForMapEdits));
                    return true;
            }
        }

        public Task<Map> CreateTransientMap(string jobId)
        {
            // The new map takes the job id as its name.
            return QueuedTask.Run(() => MapFactory.Instance.CreateMap(jobId, MapType.Map));
        }

        public Task<Map> GetMapByURI(string mapUri)
        {
            // Matches the item's project path to the given URI without regard to case; null when
            // no map item matches.
            return QueuedTask.Run(() => Project.Current.GetItems<MapProjectItem>()
                .FirstOrDefault(item => string.Equals(item.Path, mapUri, StringComparison.CurrentCultureIgnoreCase))?.GetMap());
        }

        public string GetActiveMapUri()
        {
            // Null when there is no active map view or it shows no map.
            return MapView.Active?.Map?.URI;
        }

        public ActiveMapView GetActiveMapView()
        {
            var mapView = MapView.Active;
            // Wraps the active view for callers; null when no map view is active.
            return mapView == null ? null : new ActiveMapView(MapViewInternal.FromMapView(mapView));
        }

        public OpenAppPaneViewModel GetActiveOpenAppPane()
        {
            // Prefers the active pane, then falls back to the first open one; null when none is
            // open.
            return FrameworkApplication.Panes.ActivePane as OpenAppPaneViewModel
                ?? FrameworkApplication.Panes.OfType<OpenAppPaneViewModel>().FirstOrDefault();
        }

        public async Task<Tuple<Map, Envelope>> AddLocationsLayerToMap(Job job, Map src_map = null)
        {
            // With no source map a new map named after the job is created, so the caller gets back
            // whichever map received the layer.
            var map = src_map ?? await CreateTransientMap(job.JobId);
            var locationHelper = new LocationHelper();
            var location = WorkflowClientModule.JobsManagerInternal.GetJobLocation(job.JobId);
            // A job with no location passes a null geometry type to the helper.
            await locationHelper.AddLocationToMap(job.JobId, map, location?.JobGeometryType, true);
            var geometry = await locationHelper.GetLocationGeometry(job.JobId, location, map);
            // The extent is null when the location gives no geometry.
            return new Tuple<Map, Envelope>(map, geometry?.Extent);
        }

        public async Task SaveEdits()
        {
            // With no open project there is nothing to save and the call does nothing.
            if (Project.Current != null)
                await Project.Current.SaveEditsAsync();
        }

        public async Task DiscardEdits()
        {
            if (Project.Current != null)
                await Project.Current.DiscardEditsAsync();
        }

        public async Task<bool> ClearLocation()
        {
            var map = MapView.Active?.Map;
            // With no active map the helper is not called and the result is false.
            return map != null && await new LocationHelper().ClearLocation(map);
        }

        public async Task<bool> OpenProject(string path)
        {
            // True when a project is returned from the open.
            return await Project.OpenAsync(path) != null;
        }

        /// <summary>
        /// The trailing slash is trimmed, so a portal url with or without one gives a single slash
        /// before "home".
        /// </summary>
        public async Task<bool> OpenOnlineProject(string portalUrl, string itemId)
        {
            // The project item's page in the portal; the project opens the item that the url names.
            return await Project.OpenAsync($"{portalUrl?.TrimEnd('/')}/home/item.html?id={itemId}") != null;
        }

        public async Task CreateNewProject()
        {
            await Project.CreateAsync();
        }

        public IDisposable ShowProgressDialog(string message)
        {
            // The caller owns the returned dialog and disposes it when the work ends.
            var dialog = new ProgressDialog(message);
            dialog.Show();
            return dialog;
        }

        public void ShowNotification(string msg)
        {
            // Uses the warning title and the generic run image.
            ShowNotification(Resources.Warning, msg, NotificationImage);
        }

        public void ShowNotification(string title, string msg, string imageUrl)
        {
            // Notifications are suppressed in test mode so no UI is raised.
            if (FrameworkApplication.TestMode)
                return;
            FrameworkApplication.AddNotification(new Notification()
            {
                Title = title,
                Message = msg,
                ImageUrl = imageUrl
            });
        }

        /// <summary>
        /// Null when no layout item has the path.
        /// </summary>
        private static LayoutProjectItem FindLayoutItem(string layoutPath)
        {
            return Project.Current.GetItems<LayoutProjectItem>()
                .FirstOrDefault(item => string.Equals(item.Path, layoutPath, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Scene items open in global scene mode and all other types in 2D map mode; the result is
        /// null when no pane is obtained.
        /// </summary>
        private static async Task<MapView> ShowMap(Map map, ProItemType mapType)
        {
            var pane = FindPanes(map.URI).OfType<IMapPane>().FirstOrDefault();
            if (pane == null)
                pane = await FrameworkApplication.Panes.CreateMapPaneAsync(map, mapType == ProItemType.Scene ? MapViewingMode.SceneGlobal : MapViewingMode.Map);
            else
                (pane as ArcGIS.Desktop.Framework.Contracts.Pane)?.Activate();
            return pane?.MapView;
        }

        /// <summary>
        /// The panes that show the map or layout at the path.
        /// </summary>
        private static List<ArcGIS.Desktop.Framework.Contracts.Pane> FindPanes(string path)
        {
            // A pane's URI comes from its map view, or from its layout view when it is not a map
            // pane, and is compared without regard to case.
            return FrameworkApplication.Panes.Where(pane =>
                string.Equals((pane as IMapPane)?.MapView?.Map?.URI ?? (pane as ILayoutPane)?.LayoutView?.Layout?.URI, path, StringComparison.CurrentCultureIgnoreCase)).ToList();
        }

        /// <summary>
        /// Closes the panes that show the item; false when none showed it, so no close event follows.
        /// </summary>
        private static bool ClosePanes(string path)
        {
            // The panes are gathered into a list first, so closing them does not change the
            // collection being looped over.
            var panes = FindPanes(path);
            foreach (var pane in panes)
                pane.Close();
            return panes.Count > 0;
        }
    }
}
