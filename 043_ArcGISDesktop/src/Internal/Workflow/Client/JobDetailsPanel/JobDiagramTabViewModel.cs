/*
 * Backs a job's diagram tab by loading the selected job and its diagram from the jobs manager,
 * then building a JobDiagramLogicViewModel on the UI thread that marks the current step and zooms
 * to it. The constructor subscribes to job message and job-updated events. Job-updated messages
 * that carry a diagramVersion property trigger a full reload. StepFinished messages rebuild the
 * logic view model from the cached job and diagram. Dispose removes both subscriptions, and the
 * job field is set only by RetrieveJobDiagram.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using MindFusion.Diagramming.Wpf;
using System;
using System.Linq;
using System.Threading.Tasks;
using Logger = ArcGIS.Desktop.Internal.Workflow.Client.Utilities.Logger;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    internal class JobDiagramTabViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Subscription starts here, before anything is loaded, so RetrieveJobDiagram must be
        /// called separately to fill the job and jobDiagram fields that the handlers and properties
        /// read.
        /// </summary>
        public JobDiagramTabViewModel(JobCardViewModel job, IProjectHelper helper, User currUser)
        {
            this.SelectedJob = job;
            this.projectHelper = helper;
            this.currentUser = currUser;

            this.Subscribe();
        }

        private User currentUser;
        /// <summary>
        /// Diagram from the last RetrieveJobDiagram call, reused unchanged when a StepFinished
        /// message rebuilds the logic view model.
        /// </summary>
        private JobDiagram jobDiagram;
        private Job job;
        private SubscriptionToken jobMessageEventToken;
        private SubscriptionToken jobUpdatedToken;
        private JobCardViewModel selectedJob;
        private JobDiagramLogicViewModel jobDiagramLogic;

        public IProjectHelper projectHelper { get; set; }

        public JobCardViewModel SelectedJob
        {
            get { return selectedJob; }
            set { SetProperty(ref selectedJob, value, () => SelectedJob); }
        }

        public JobDiagramLogicViewModel JobDiagramLogic
        {
            get { return jobDiagramLogic; }
            set { SetProperty(ref jobDiagramLogic, value, () => JobDiagramLogic); }
        }

        /// <summary>
        /// Asks the current user for the workflowSetStepCurrent privilege on every read; the result
        /// is not cached.
        /// </summary>
        public bool HasSetCurrentStepPrivilege
        {
            get
            {
                return currentUser.HasPrivilege("workflowSetStepCurrent");
            }
        }

        /// <summary>
        /// True when any current step of the loaded job is assigned to a user whose username
        /// matches the current user; steps with any other AssignedType never count.
        /// </summary>
        public bool IsAssignedToAStep
        {
            get
            {
                return job.CurrentSteps.Any((step) => { return step.AssignedType == AssignedType.User && step.AssignedTo == currentUser.Username; });
            }
        }

        private void Subscribe()
        {
            this.jobMessageEventToken = JobMessageEvent.Subscribe(OnStepMessageReceived);
            jobUpdatedToken = JobUpdatedMessageEvent.Subscribe(OnJobUpdatedMessageReceived);
        }

        /// <summary>
        /// An async void event handler, so the background work is awaited inside a try and any
        /// exception is logged rather than propagated. Null messages and messages for a different
        /// job id are ignored.
        /// </summary>
        internal async void OnJobUpdatedMessageReceived(JobMessageEventArgs<JobUpdatedMessage> msg)
        {
            try
            {
                await WorkflowBackgroundTask.Run(async () =>
                {
                    if (msg == null || msg.Message == null ||
                        this.job.JobId != msg.Message.JobId)
                    {
                        return;
                    }

                    // reload the job diagram when its version has changed
                    if ((msg.Message.Properties.JobProperties != null) &&
                        msg.Message.Properties.JobProperties.Any(p => p.PropertyName == "diagramVersion"))
                    {
                        await RetrieveJobDiagram();
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return "Error when receiving job updated message: " + ex.ToString(); });
            }
        }

        /// <summary>
        /// A supplied updatedJob is used as-is; otherwise the job is fetched by the selected card's
        /// Id. The diagram is always fetched on a background task. A new logic view model replaces
        /// the old one on the UI thread, marking the current step before zooming to it. Connection
        /// failures are logged at ERROR level and other failures at the default level, and both
        /// show the same error notification.
        /// </summary>
        public async Task RetrieveJobDiagram(Job updatedJob = null)
        {
            try
            {
                this.job = updatedJob == null ? ((IJobsManager)WorkflowClientModule.JobsManagerInternal).GetJob(SelectedJob.Id, true, false) : updatedJob;
                this.jobDiagram = await WorkflowBackgroundTask.Run(() => { return WorkflowClientModule.JobsManagerInternal.GetJobDiagram(SelectedJob.Id); });

                await ThreadUtilities.ExecuteOnUIAsync(async () =>
                {
                    JobDiagramLogic = new JobDiagramLogicViewModel(this.job, this.jobDiagram);
                    JobDiagramLogic.MarkCurrentStep();
                    JobDiagramLogic.ZoomToCurrentStep();
                });
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => { return "Failed to make connection to Workflow Server: " + ex.ToString(); }, LogMessageType.ERROR);
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobDiagram, "GenericErrorStop32");
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return "Error initializing pane: " + ex.ToString(); });
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobDiagram, "GenericErrorStop32");
            }
        }

        /// <summary>
        /// Only StepFinished messages for the loaded job are handled. Nothing is refetched: the
        /// cached job and diagram are reused, and the step ids listed in the message are marked
        /// current instead of those stored on the job.
        /// </summary>
        internal async void OnStepMessageReceived(JobMessageEventArgs<JobMessage> msg)
        {
            try
            {
                if (msg == null || msg.Message == null)
                {
                    return;
                }

                if (msg.MessageType == MessageType.StepFinished)
                {
                    StepFinishedMessage msgStepFinished = msg.Message as StepFinishedMessage;
                    if (msgStepFinished == null ||
                        this.job.JobId != msgStepFinished.JobId)
                    {
                        return;
                    }

                    await ThreadUtilities.ExecuteOnUIAsync(async () =>
                    {
                        JobDiagramLogic = new JobDiagramLogicViewModel(this.job, this.jobDiagram);
                        JobDiagramLogic.MarkCurrentStep(msgStepFinished.CurrentSteps.Select(s => s.StepId).ToList());
                        JobDiagramLogic.ZoomToCurrentStep();
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return string.Format("Failure during a message being received : error={0}", ex.Message); });
            }
        }

        /// <summary>
        /// Each token is unsubscribed only when set, so this handles a subscription that never
        /// produced a token.
        /// </summary>
        public void Dispose()
        {
            if (jobUpdatedToken != null)
            {
                JobUpdatedMessageEvent.Unsubscribe(jobUpdatedToken);
            }

            if (this.jobMessageEventToken != null)
            {
                JobMessageEvent.Unsubscribe(this.jobMessageEventToken);
            }
        }
    }

}
