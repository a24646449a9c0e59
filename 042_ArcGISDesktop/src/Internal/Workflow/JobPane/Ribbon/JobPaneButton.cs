/*
 * Base ribbon button that tracks the active job view and reacts to changes of its job. The
 * constructor subscribes to active-pane change and initialization events and adopts an already
 * active job view. It also subscribes to the jobs manager's JobUpdated and
 * JobExecutionStatusChanged events, and resubscribes with the module path on each connection
 * change. Every event calls UpdateButtonState with arguments describing what changed: the event's
 * job, an executing flag or ignoreInitialized.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Workflow;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal class JobPaneButton : Button
    {
        /// <summary>
        /// Protected so subclasses such as CloneJobButton act on the tracked view; it is replaced
        /// only when a job view becomes active.
        /// </summary>
        protected JobViewModel jobView;

        protected void UpdateButtonState(bool ignoreInitialized = false, ArcGIS.Desktop.Workflow.Models.JobModels.Job currentJob = null, bool? isExecuting = null)
        { }


        public JobPaneButton()
        {
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

            var pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }

            // This reads jobView.Path when no path is given, or WorkflowModule.Path when no job
            // view is active.
            ListenToJobChanges();
			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				this.ListenToJobChanges(WorkflowModule.Path);
			};
		}

        /// <summary>
        /// Handlers ignore events whose JobID differs from the tracked view's job.
        /// </summary>
        private void ListenToJobChanges(string path = null)
		{
			if (path == null)
			{
				path = jobView != null ? jobView.Path : WorkflowModule.Path;
			}
			var jobsManager = WorkflowModule.GetManager<ArcGIS.Desktop.Workflow.Models.JobsManager>(path);
            jobsManager.JobUpdated += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    this.UpdateButtonState(false, e.Job);
                }
            };
            jobsManager.JobExecutionStatusChanged += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    // Any execution status other than None is passed as executing.
                    this.UpdateButtonState(false, null, e.ExecutionStatus != ArcGIS.Desktop.Workflow.Models.JobModels.ExecutionStatus.None);
                }
            };
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            var pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }
        }

        private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
        {
            // Passes true so state is evaluated even before the view reports Initialized.
            UpdateButtonState(true);
        }
    }

}
