/*
 * Defines the job pane's ribbon buttons: a refresh command, a take-job-offline command and a
 * family of navigation buttons for the workflow view. Each button finds its job view through the
 * application's active pane, either when clicked or by following active-pane events. The offline
 * button also listens to job update and execution-status events from the jobs manager, and from
 * them recomputes its enabled state and disabled tooltip. The navigation buttons share a base
 * class that tracks the latest job pane and forward zoom, fit and pan commands to the selected
 * tab's workflow view model.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using System;
using JobModels = ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
    internal class RefreshJob : Button
    {
        protected override void OnClick()
        {
            // Acts only when the active pane is a job view; a failure during the refresh is shown
            // in an error dialog instead of being propagated.
            JobViewModel jobView = FrameworkApplication.Panes.ActivePane as JobViewModel;
            if (jobView != null)
            {
                try
                {
                    jobView.RefreshJob(true, true);
                }
                catch (Exception ex)
                {
                    DialogHelper.ShowDialog(Resources.Error, ex.Message);
                }
            }
        }

        /// <summary>
        /// Enabled whenever the module reports a current job, whichever pane is active.
        /// </summary>
        protected override void OnUpdate()
        {
            if (WorkflowModule.CurrentJob == null)
                Enabled = false;
            else
                Enabled = true;
        }
    }

    internal class TakeJobOfflineButton : Button
    {
        /// <summary>
        /// Last job view seen as active; a later non-job pane leaves it unchanged, so the button
        /// state and clicks keep targeting that job.
        /// </summary>
        private JobViewModel jobView;

        /// <summary>
        /// Subscribes to pane events before inspecting the current active pane, so a job pane that
        /// is already open when the button is created is picked up at once.
        /// </summary>
        public TakeJobOfflineButton()
        {
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
            ArcGIS.Desktop.Core.Events.ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);

            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }

            // Runs after the active-pane check so jobView may be set; with no job pane active,
            // the module's path is used.
            ListenToJobChanges();

            // After a connection change, handlers are attached to the manager for the module's
            // current path, not the job view's path.
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                ListenToJobChanges( WorkflowModule.Path );
            };
        }

        /// <summary>
        /// Each call attaches new JobUpdated and JobExecutionStatusChanged handlers to the manager
        /// for the given path; events for jobs other than the tracked view's job are ignored.
        /// </summary>
        private void ListenToJobChanges( string path = null)
        {
            if( path == null )
            {
                path = jobView != null ? jobView.Path : WorkflowModule.Path;
            }

            JobsManager manager = ArcGIS.Desktop.Workflow.WorkflowModule.GetManager<JobsManager>( path );
            // The job carried by the event is passed on, so the availability check uses it instead
            // of jobView.Job.
            manager.JobUpdated += (s, e) =>
            {
                if (jobView != null && jobView.JobID == e.JobID)
                    UpdateButtonState(false, e.Job);
            };
            // Any status other than None counts as executing and overrides jobView.IsExecuting in
            // the state check.
            manager.JobExecutionStatusChanged += (s, e) =>
            {
                if (jobView != null && jobView.JobID == e.JobID)
                    UpdateButtonState(false, null, e.ExecutionStatus != ArcGIS.Desktop.Workflow.Models.JobModels.ExecutionStatus.None);
            };
        }

        protected override async void OnClick()
        {
            if (jobView != null)
                await jobView.TakeJobOfflineAsync();
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            Pane pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
                UpdateButtonState();
            }
        }

        private void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs args)
        {
            // The pane raising this event has just initialized, so the Initialized check is
            // bypassed.
            UpdateButtonState(true);
        }

        /// <summary>
        /// Checks run in priority order and the first that fails disables the button with its own
        /// tooltip: offline mode, then missing CanTakeJobsOffline privilege, then an unavailable
        /// job, then an executing job. With no job view, or one not initialized and not ignored,
        /// the button is enabled. An exception is logged and leaves Enabled as it was.
        /// </summary>
        private void UpdateButtonState(bool ignoreInitialized = false, JobModels.Job currentJob = null, bool? isExecuting = null)
        {
            try
            {
                if (WorkflowModule.IsOffline)
                {
                    Enabled = false;
                    DisabledTooltip = Resources.AlreadyInOfflineMode;
                    return;
                }

                if (jobView != null && (ignoreInitialized || jobView.Initialized))
                {
                    var user = WorkflowModule.GetUser(jobView.Path);
                    if (user == null || !user.HasPrivilege("CanTakeJobsOffline"))
                    {
                        Enabled = false;
                        DisabledTooltip = Resources.NoTakeJobOfflinePrivilege;
                        return;
                    }

                    if (currentJob == null)
                        currentJob = jobView.Job;

                    if (currentJob != null && currentJob.IsUnavailable)
                    {
                        Enabled = false;
                        DisabledTooltip = Resources.JobAlreadyOffline;
                        return;
                    }

                    // An explicit isExecuting from an event wins, and the view's own IsExecuting
                    // is consulted only when it is null; for example, isExecuting false skips this
                    // branch even if jobView.IsExecuting is true.
                    if ((isExecuting.HasValue && isExecuting.Value) || (!isExecuting.HasValue && jobView.IsExecuting))
                    {
                        //  Disable this while the job is executing
                        Enabled = false;
                        DisabledTooltip = Resources.JobAlreadyExecuting;
                        return;
                    }
                }

                Enabled = true;
            }
            catch
            {
                Logger.Log(() => $"Unable to update Take Job Offline button state", LogType.Error, nameof(UpdateButtonState));
            }
        }

    }


    /// <summary>
    /// Base for the workflow navigation buttons: takes the job pane active at construction, then
    /// follows pane changes, and other pane types leave jobView unchanged.
    /// </summary>
    internal class NavigationButton : Button
    {
        internal JobViewModel jobView;

        public NavigationButton()
        {
            ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
            }
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            Pane pane = args.IncomingPane;
            if (pane is JobViewModel)
            {
                jobView = (JobViewModel)pane;
            }
        }
    }


    internal class FitToWindowButton : NavigationButton
    {

        /// <summary>
        /// Each navigation click casts the selected tab's view model to WorkflowViewModel and calls
        /// the matching operation; this one fits the diagram to the window.
        /// </summary>
        protected override void OnClick()
        {
            (jobView.SelectedTab.ViewModel as JobPanels.WorkflowViewModel).FitToWindow();
        }
    }

    internal class ZoomInButton : NavigationButton
    {
        /// <summary>
        /// Forwards a zoom-in to the selected tab's workflow view model.
        /// </summary>
        protected override void OnClick()
        {
            (jobView.SelectedTab.ViewModel as JobPanels.WorkflowViewModel).ZoomIn();
        }
    }

    internal class ZoomOutButton : NavigationButton
    {
        /// <summary>
        /// Forwards a zoom-out to the selected tab's workflow view model.
        /// </summary>
        protected override void OnClick()
        {
            (jobView.SelectedTab.ViewModel as JobPanels.WorkflowViewModel).ZoomOut();
        }
    }

    internal class ZoomToCurStepButton : NavigationButton
    {
        /// <summary>
        /// Asks the workflow view model to zoom to the job's current step.
        /// </summary>
        protected override void OnClick()
        {
            (jobView.SelectedTab.ViewModel as JobPanels.WorkflowViewModel).ZoomToCurStep();
        }
    }

    internal class PanButton : NavigationButton
    {
        /// <summary>
        /// Switches the workflow view into pan navigation mode instead of performing a one-off
        /// action.
        /// </summary>
        protected override void OnClick()
        {
            (jobView.SelectedTab.ViewModel as JobPanels.WorkflowViewModel).SetMode(JobPanels.WorkflowViewModel.NavigationMode.Pan);
        }
    }

}
