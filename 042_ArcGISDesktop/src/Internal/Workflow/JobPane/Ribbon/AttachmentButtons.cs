/*
 * Defines two attachment buttons. NewAttachment opens a dialog and adds the chosen file or link to
 * the current job, and ManageAttachments loads the job's attachments into the attachments dock
 * pane and activates it. Both track the active job view through pane events. Both also subscribe
 * to the jobs manager's JobUpdated and JobExecutionStatusChanged events, refreshing only for
 * events about the tracked view's job. The job's CanCreateAttachment tuple drives availability:
 * its boolean enables the button and its string becomes the disabled tooltip. ManageAttachments
 * also requires that the job already has attachments.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow;
using System;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
    internal class NewAttachment : Button
    {
        /// <summary>
        /// Replaced only when a job view becomes active, so it can refer to a view that is no
        /// longer the active pane.
        /// </summary>
        private JobViewModel jobView;

        public NewAttachment()
        {
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

            var pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                UpdateButtonState();
            }

            // Subscriptions go to the jobs manager for the job view's path, or for the module's
            // path when no job view is active.
            ListenToJobChanges();
            // Reruns ListenToJobChanges on each connection change so events come from the manager
            // for the current connection.
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                this.ListenToJobChanges();
            };
        }

        private void ListenToJobChanges()
        {
            var jobsManager = WorkflowModule.GetManager<ArcGIS.Desktop.Workflow.Models.JobsManager>(jobView != null ? jobView.Path : WorkflowModule.Path);
            jobsManager.JobUpdated += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    // Passes the job carried by the event, so state is computed from that object
                    // instead of the view's Job.
                    UpdateButtonState(false, e.Job);
                }
            };
            jobsManager.JobExecutionStatusChanged += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    // Execution status events carry no job here, so the view's Job is read again.
                    UpdateButtonState();
                }
            };
        }

        /// <summary>
        /// Does nothing unless a job view is tracked and its Job is non-null. DialogResult and the
        /// validated path are read after ShowDialog returns, and the attachment is added only for a
        /// true result and a non-empty path. The view model is disposed when the method ends, after
        /// the add has completed.
        /// </summary>
        protected override async void OnClick()
        {
            if (this.jobView != null && this.jobView.Job is { } currentJob)
            {
                using var vm = new AddAttachmentViewModel();
                DialogManager.ShowDialog(vm);

                bool? result = vm.DialogResult;
                var value = vm.GetValidatedAttachmentPath();
                if (result is true && !string.IsNullOrEmpty(value))
                {
                    // The returned attachment is what gets pushed into the dock pane below.
                    var attachment = await currentJob.AddAttachmentAsync(value, vm.AttachmentType);

                    // Refresh the list of attachments in the Attachments pane if it's currently open
                    if (FrameworkApplication.DockPaneManager.Find("esri_workflow_attachmentsDockPane") is AttachmentsDockPaneViewModel attachmentDockPane)
                    {
                        attachmentDockPane.AddJobAttachementToPane(attachment);      
                    }
                }
            }
        }


        private void OnActivePaneChanged(PaneEventArgs args)
        {
            var pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                UpdateButtonState();
            }
        }

        private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
        {
            UpdateButtonState(true);
        }

        /// <summary>
        /// Leaves Enabled and DisabledTooltip untouched when no job view is tracked, or when the
        /// view is not initialized and ignoreInitialized is false. Any exception is only logged, so
        /// the button keeps its previous state.
        /// </summary>
        private void UpdateButtonState(bool ignoreInitialized = false, ArcGIS.Desktop.Workflow.Models.JobModels.Job currentJob = null)
        {
            try
            {
                if (this.jobView is { } currentJobView)
                {
                    if (ignoreInitialized || currentJobView.Initialized)
                    {
                        var job = currentJob ?? currentJobView.Job;
                        // Item1 of the CanCreateAttachment tuple decides enablement. Item2 becomes
                        // the tooltip only when the button is disabled.
                        Enabled = job.CanCreateAttachment().Item1;
                        if (!Enabled)
                        {
                            DisabledTooltip = job.CanCreateAttachment().Item2;
                        }
                    }
                }
            }
            catch
            {
                Logger.Log(() => $"Unable to update New Attachment button state", LogLevel.WARNING, nameof(UpdateButtonState));
            }
        }
    }


    internal class ManageAttachments : Button
    {
        /// <summary>
        /// Same tracking rule as NewAttachment: changes only when a job view becomes active.
        /// </summary>
        private JobViewModel jobView;

        public ManageAttachments()
        {
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

            var pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                // Not awaited; the async void method sets Enabled only after its attachment check
                // finishes.
                UpdateButtonStateAsync();
            }

            ListenToJobChanges();
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                this.ListenToJobChanges();
            };
        }

        private void ListenToJobChanges()
        {
            var jobsManager = WorkflowModule.GetManager<ArcGIS.Desktop.Workflow.Models.JobsManager>(jobView != null ? jobView.Path : WorkflowModule.Path);
            jobsManager.JobUpdated += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    UpdateButtonStateAsync(false, e.Job);
                }
            };
            jobsManager.JobExecutionStatusChanged += (s, e) =>
            {
                if (this.jobView != null && this.jobView.JobID == e.JobID)
                {
                    UpdateButtonStateAsync();
                }
            };
        }

        protected override void OnClick()
        {
            // Acts only when the dock pane is found as an AttachmentsDockPaneViewModel. The load
            // is not awaited, so Activate runs while attachments may still be loading.
            if (FrameworkApplication.DockPaneManager.Find("esri_workflow_attachmentsDockPane") is AttachmentsDockPaneViewModel attachmentDockPane)
            {
                attachmentDockPane.LoadAttachmentsAsync(jobView.Job, true);
                attachmentDockPane.Activate();
            }
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            var pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                this.jobView = (JobViewModel)pane;
                UpdateButtonStateAsync();
            }
        }

        private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
        {
            UpdateButtonStateAsync(true);
        }

        
        /// <summary>
        /// Returns early, keeping the current state, when there is no job view or it has no Job.
        /// With the view initialized or ignoreInitialized set, the button is disabled if
        /// attachments cannot be created or HasAttachmentsAsync reports none. Every other path,
        /// including an uninitialized view, ends enabled.
        /// </summary>
        private async void UpdateButtonStateAsync(bool ignoreInitialized = false, ArcGIS.Desktop.Workflow.Models.JobModels.Job currentJob = null)
        {
            if(jobView is null || jobView.Job is null)
            {
                return;
            }
            if (this.jobView is { } currentJobView)
            {
                if (ignoreInitialized || currentJobView.Initialized)
                {
                    var job = currentJob ?? currentJobView.Job;
                    // Enabled is set from Item1 before HasAttachmentsAsync is awaited. A job
                    // without attachments therefore shows the button enabled briefly before it is
                    // disabled.
                    Enabled = job.CanCreateAttachment().Item1;
                    if (!Enabled)
                    {
                        DisabledTooltip = job.CanCreateAttachment().Item2;
                        return;
                    }
                    else
                    {
                        // At this point we know the user can create attachments. Check if the job has any to determine if we should enable/disable.
                        if (!await job.HasAttachmentsAsync())
                        {
                            Enabled = false;
                            DisabledTooltip = Properties.Resources.NoAttachments;
                            return;
                        }
                    }
                }
            }
            Enabled = true; 
        }
    }

}
