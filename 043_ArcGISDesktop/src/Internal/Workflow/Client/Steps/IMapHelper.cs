using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    /// <summary>
    /// What the mapping and define-location steps ask of the maps and layouts a job's step works in: take their
    /// locks, open them, and close them again when the step ends.
    /// </summary>
    internal interface IMapHelper
    {
        /// <summary>
        /// Locks the items for the job's step, each under the descriptor that createLockDescriptor makes; null when
        /// not all locks could be taken.
        /// </summary>
        Task<Dictionary<ProItemType, List<ProMappingItem>>> TryAquireLocks(string jobId, string stepId, IEnumerable<ProItem> proItems, Func<string, string, MapLockDescriptor> createLockDescriptor);

        string GetJobName(string jobId);

        /// <summary>
        /// Asks the user (when prompt is set) to free the lock another job's step holds; false when it stays.
        /// </summary>
        Task<bool> ReleaseOtherLock(string jobId, string stepId, string title, string msg, bool prompt);

        /// <summary>
        /// Opens the items in the job's versions; returns the names of those opened.
        /// </summary>
        Task<List<string>> OpenItems(string jobId, ProItemType type, List<ProMappingItem> items, List<WorkflowJobVersion> jobActiveVersions, bool zoomToLocation, ProjectInfo projectInfo,
            bool synchronizeOnStart, bool errorInspector = false, RestrictEdits restrictEdits = null, JobLocation location = null, bool disallowCurves = false);

        /// <summary>
        /// Opens the items as they are, making the first one active when asked; invokeJobSelectedMap says whether
        /// the pane is told that the job's map was selected.
        /// </summary>
        Task<List<string>> OpenItems(string jobId, ProItemType type, List<ProMappingItem> items, bool makeActive, bool invokeJobSelectedMap);

        /// <summary>
        /// Closes the maps and layouts the job's step holds; closeModified false leaves those with unsaved edits open.
        /// </summary>
        Task CloseMapsAndLayouts(string jobId, string stepId, bool synchronizeOnFinish = false, bool closeModified = true);
    }
}
