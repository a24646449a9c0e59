using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Views;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// What the steps, the job details tabs, the managers and the ribbon buttons ask of the open project: its maps,
    /// layouts and tasks, opening and closing projects, edits, and the notifications and progress shown to the user.
    /// </summary>
    internal interface IProjectHelper
    {
        /// <summary>
        /// Resolves project items of the given type into mapping items with their paths.
        /// </summary>
        List<ProMappingItem> GetProjectPaths(ProItemType itemType, List<ProItem> items);

        Task<List<string>> GetMapsInLayout(string layoutPath);

        /// <summary>
        /// The version flags decide whether layers are repointed to the job's active versions or reset.
        /// </summary>
        Task<bool> OpenMap(string jobId, ProItemType mapType, string mapName, string mapPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion, bool resetVersions,
            bool zoomToLocation, ProjectInfo projectInfo, bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false);

        Task<bool> OpenLayout(string jobId, string layoutName, string layoutPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion,
            bool resetVersions, bool zoomToLocation);

        /// <summary>
        /// Returns the task names that opened and those that did not.
        /// </summary>
        Tuple<List<string>, List<string>> OpenTasks(List<string> taskNames);

        Task<bool> CloseLayout(string layoutPath, LayoutLockDescriptor descriptor);

        Task<bool> CloseMap(string mapPath, MapLockDescriptor descriptor, bool synchronizeOnFinish);

        /// <summary>
        /// Checks for unsaved map edits of the step; false when the user chose not to go on.
        /// </summary>
        Task<bool> CheckForMapEdits(string jobId, string stepId, bool paused = false);

        /// <summary>
        /// Creates a map for the job that is not kept as a project item.
        /// </summary>
        Task<Map> CreateTransientMap(string jobId);

        Task<Map> GetMapByURI(string mapUri);

        string GetActiveMapUri();

        MapViewInternal GetActiveMapView();

        OpenAppPaneViewModel GetActiveOpenAppPane();

        /// <summary>
        /// Adds the job's locations as a layer to the map (a new one when none is given); returns the map and the
        /// extent of the locations.
        /// </summary>
        Task<Tuple<Map, Envelope>> AddLocationsLayerToMap(Job job, Map src_map = null);

        Task SaveEdits();

        Task DiscardEdits();

        /// <summary>Opens the project file; false when it could not be opened.</summary>
        Task<bool> OpenProject(string path);

        /// <summary>Opens the project stored as a portal item; false when it could not be opened.</summary>
        Task<bool> OpenOnlineProject(string portalUrl, string itemId);

        Task CreateNewProject();

        /// <summary>
        /// Shows a progress dialog with the message until the returned object is disposed.
        /// </summary>
        IDisposable ShowProgressDialog(string message);

        /// <summary>
        /// The path of the client's resource file, which an attachment may name in place of a url.
        /// </summary>
        string ResourcePath { get; }

        void ShowNotification(string msg);

        /// <summary>
        /// The image is named as the framework's images are (for example "GenericErrorStop32").
        /// </summary>
        void ShowNotification(string title, string msg, string imageUrl);
    }
}
