/*
 * Ribbon button that adds a file attachment to the job in the tracked job pane and keeps its
 * enabled state in line with that job. Pane events and jobs-manager events for the tracked job
 * feed UpdateButtonState, which asks the job whether an attachment can be created and shows the
 * reason as a disabled tooltip. A click shows the add-attachment dialog, adds the chosen file to
 * the job, then adds the result to the attachments dock pane if that pane is found.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Workflow.JobPane.Ribbon
{
    /// <summary>
    /// Represents the Ribbon command by which a user can add an attachment to a Job
    /// </summary>
    internal class NewAttachment : ArcGIS.Desktop.Framework.Contracts.Button
    {
        /// <summary>
        /// Last job pane seen active; switching to a non-job pane leaves it unchanged.
        /// </summary>
        private JobViewModel jobView;

        public NewAttachment()
        {
            // Hooking into events
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

            // If the JobPane is already in focus
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                UpdateButtonState();
            }

            // Register for events from JobsManager
            ListenToJobChanges();

            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                // With no argument, the manager is resolved from the tracked pane's path first,
                // falling back to the module path only when no job pane is tracked.
                ListenToJobChanges();
            };
        }

        private void ListenToJobChanges()
        {
            // Uses the tracked pane's path, or the module's path until a job pane is tracked.
            var manager = WorkflowModule.GetManager<JobsManager>(jobView?.Path ?? WorkflowModule.Path);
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
                    // No job is passed, so UpdateButtonState re-reads jobView.Job and still
                    // requires the pane to be initialized.
                    UpdateButtonState();
                }
            };
        }

        protected override async void OnClick()
        {
            if (this.jobView != null)
            {
                Job job = this.jobView.Job;
                if (job != null)
                {
                    using (var vm = new Internal.Workflow.Dialogs.AddAttachmentViewModel())
                    {
                        DialogManager.ShowDialog(vm);
                        // A dialog closed without a result (null) counts the same as a cancel.
                        var dialogResult = vm.DialogResult.HasValue && vm.DialogResult.Value;
                        var attachmentPath = vm.GetValidatedAttachmentPath();
                        // Both a confirmed dialog and a non-empty validated path are needed;
                        // otherwise nothing is added.
                        if (dialogResult && !string.IsNullOrEmpty(attachmentPath))
                        {
                            var a = await job.AddAttachmentAsync(attachmentPath, vm.AttachmentType);
                            // The cast yields null when the dock pane is not found or is of
                            // another type, and the next line then skips the update.
                            var attachmentsPane = FrameworkApplication.DockPaneManager.Find("esri_workflow_attachmentsDockPane") as AttachmentsDockPaneViewModel;
                            attachmentsPane?.AddJobAttachementToPane(a);
                        }
                    }
                }
            }
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            // If the JobPane is now in focus
            Pane pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                UpdateButtonState();
            }
        }

        private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
        {
            // If the JobPane has finished initializing
            UpdateButtonState(ignoreInitialized: true);
        }

        private void UpdateButtonState(bool ignoreInitialized = false, Job currentJob = null)
        {
            try
            {
                if (jobView != null)
                {
                    // ignoreInitialized lets the pane-initialized event bypass the Initialized
                    // flag; other callers do nothing until the pane reports Initialized.
                    if (ignoreInitialized || jobView.Initialized)
                    {
                        if (currentJob == null) //That means, use the one in the JobView
                            currentJob = this.jobView.Job;

                        // Item1 of the returned tuple decides Enabled; when it is false, Item2
                        // becomes the disabled tooltip, so (false, reason) disables the button and
                        // shows that reason.
                        this.Enabled = currentJob.CanCreateAttachment().Item1;
                        if(!this.Enabled)
                            this.DisabledTooltip = currentJob.CanCreateAttachment().Item2;
                    }
                }
            }
            catch
            {
                // Any exception above is logged here and leaves Enabled and the tooltip unchanged.
                Logger.Log(() => $"Unable to update New Attachment button state", LOGTYPE.LOGTYPE_ERROR);
            }
        }
    }
}
