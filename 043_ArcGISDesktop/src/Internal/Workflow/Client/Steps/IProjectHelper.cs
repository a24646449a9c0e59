using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using System.Runtime.ConstrainedExecution;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Events;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal interface IProjectHelper
    {
        /// <summary>
        /// Resolves project items of the given type into mapping items with their paths.
        /// </summary>
        List<ProMappingItem> GetProjectPaths(ProItemType itemType, List<ProItem> items);

        Task<List<string>> GetMapsInLayout(string layoutPath);

        /// <summary>
        /// Version flags decide whether layers are repointed to the job's active versions or reset;
        /// errorInspector defaults to false.
        /// </summary>
        Task<bool> OpenMap(string jobId, ProItemType mapType, string mapName, string mapPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion, bool resetVersions, 
            bool zoomToLocation, ProjectInfo projectInfo, bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false);
        /// <summary>
        /// Same version and zoom options as OpenMap, applied to the maps inside a layout.
        /// </summary>
        Task<bool> OpenLayout(string jobId, string layoutName, string layoutPath, List<WorkflowJobVersion> jobActiveVersions, bool repointVersion, 
            bool resetVersions, bool zoomToLocation);
        /// <summary>
        /// Returns two lists from the requested task names, one per outcome.
        /// </summary>
        Tuple<List<string>, List<string>> OpenTasks(List<string> taskNames);
        Task<bool> CloseLayout(string layoutPath, LayoutLockDescriptor descriptor);
        Task<bool> CloseMap(string mapPath, MapLockDescriptor descriptor, bool synchronizeOnFinish);
        /// <summary>
        /// Checks for unsaved map edits for the step; paused defaults to false.
        /// </summary>
        Task<bool> CheckForMapEdits(string jobId, string stepId, bool paused = false);
        /// <summary>
        /// Creates a map for the job that is not kept as a project item.
        /// </summary>
        Task<ArcGIS.Desktop.Mapping.Map> CreateTransientMap(string jobId);
        ArcGIS.Desktop.Workflow.Client.Views.OpenAppPaneViewModel GetActiveOpenAppPane();
        void ShowNotification(string msg);
        void ShowNotification(string title, string msg, string imageUrl);
        /// <summary>The active map view; the define location step reads whether its sketch can finish as a property.</summary>
        ActiveMapView GetActiveMapView();
        Task<ArcGIS.Desktop.Mapping.Map> GetMapByURI(string mapUri);
        Task SaveEdits();
        Task DiscardEdits();
        Task<bool> ClearLocation();
        string GetActiveMapUri();
        /// <summary>
        /// Adds the job's locations as a layer to the map (a new one when none is given); returns the map and the
        /// extent of the locations.
        /// </summary>
        Task<Tuple<ArcGIS.Desktop.Mapping.Map, ArcGIS.Core.Geometry.Envelope>> AddLocationsLayerToMap(Job job, ArcGIS.Desktop.Mapping.Map src_map = null);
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
    }
}
