/*
 * Base ribbon button that tracks the most recent job pane and forwards pane and job events to
 * UpdateButtonState. The constructor picks up a job pane that is already active, subscribes to
 * pane-changed and pane-initialized events, and listens to the jobs manager for the current path,
 * listening again after each connection change. Job events count only when their JobID matches the
 * tracked pane's job.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Workflow.JobPane.Ribbon
{
    internal class JobPaneButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        /// <summary>
        /// The last job pane seen active; it is kept when focus moves to a non-job pane, and stays
        /// null until a job pane becomes active.
        /// </summary>
        protected JobViewModel jobView;

        protected void UpdateButtonState(bool ignoreInitialized = false, Job currentJob = null, bool? isExecuting = null)
        {

        }

        public JobPaneButton()
        {
            // Hooking into events
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

            // If the JobPane is already in focus
            var pane = Framework.FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }

            // Register for events from JobsManager
            ListenToJobChanges();

            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                // Passes the module path explicitly, so after a connection change the manager is
                // chosen by the module path, not by the tracked pane's path.
                ListenToJobChanges(WorkflowModule.Path);
            };
        }

        /// <summary>
        /// With no path, this reads jobView.Path, or the module's current path if no job pane is tracked.
        /// </summary>
        private void ListenToJobChanges(string path = null)
        {
            if (path == null)
                path = jobView?.Path ?? WorkflowModule.Path;
            var manager = WorkflowModule.GetManager<JobsManager>(path);
            manager.JobUpdated += (s, e) =>
            {
                if (jobView != null && jobView.JobID == e.JobID)
                {
                    UpdateButtonState(currentJob: e.Job);
                }
            };
            manager.JobExecutionStatusChanged += (s, e) =>
            {
                if (jobView != null && jobView.JobID == e.JobID)
                {
                    // Any status other than NotExecuting counts as executing, so isExecuting is
                    // true for every other state.
                    UpdateButtonState(isExecuting: e.ExecutionStatus != ExecutionStatus.NotExecuting);
                }
            };
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            // If the JobPane is now in focus
            var pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }
        }

        private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
        {
            // If the JobPane has finished initializing
            UpdateButtonState(ignoreInitialized: true);
        }
    }
}
