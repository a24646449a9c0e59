/*
 * The constructor only stores the job card, so every tab property stays null until InitializeAsync
 * has run. InitializeAsync reads the current user and the job on a background task, sets JobName,
 * and builds all six tabs with the same card, project helper and user; the location tab is the
 * exception and takes the loaded job instead. Only the properties tab is initialized before the
 * method returns. Dispose disposes whichever tabs exist, so calling it before InitializeAsync does
 * nothing.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    /// <summary>
    /// The job details panel of the workflow pane (PaneMode.JobProperties): the job's name and its tabs
    /// (properties, attachments, diagram, comments, notes, location), each made for the card's job and the current user.
    /// </summary>
    internal class JobDetailsPanelViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// A single helper that all tabs share; the panel creates it itself rather than receiving
        /// one.
        /// </summary>
        private readonly IProjectHelper projectHelper = new ProjectHelper();
        private string jobName;

        public JobDetailsPanelViewModel(JobCardViewModel job)
        {
            SelectedJob = job;
        }

        public JobCardViewModel SelectedJob { get; }

        public string JobName
        {
            get => jobName;
            set => SetProperty(ref jobName, value, () => JobName);
        }

        public JobPropertiesTabViewModel JobPropertiesTabViewModel { get; private set; }
        public JobAttachmentsTabViewModel JobAttachmentsTabViewModel { get; private set; }
        public JobDiagramTabViewModel JobDiagramTabViewModel { get; private set; }
        public JobCommentsTabViewModel JobCommentsTabViewModel { get; private set; }
        public JobNotesTabViewModel JobNotesTabViewModel { get; private set; }
        public JobLocationTabViewModel JobLocationTabViewModel { get; private set; }

        /// <summary>
        /// Reads the job and the current user off the UI thread, then makes the tabs.
        /// </summary>
        public async Task InitializeAsync()
        {
            // Written inside the background lambda and read only after the await, so the tabs are
            // built once both values are loaded.
            User currentUser = null;
            Job job = null;
            await WorkflowBackgroundTask.Run(() =>
            {
                currentUser = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
                job = WorkflowClientModule.JobsManagerInternal.GetJob(SelectedJob.Id);
            }, ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None);
            // When no job is found for the card's Id, JobName becomes null and the tabs are still
            // built.
            JobName = job?.JobName;
            JobPropertiesTabViewModel = new JobPropertiesTabViewModel(SelectedJob, projectHelper, currentUser);
            JobAttachmentsTabViewModel = new JobAttachmentsTabViewModel(SelectedJob, projectHelper, currentUser);
            JobDiagramTabViewModel = new JobDiagramTabViewModel(SelectedJob, projectHelper, currentUser);
            JobCommentsTabViewModel = new JobCommentsTabViewModel(SelectedJob, projectHelper, currentUser);
            // The notes tab receives the job's owner and notes directly, both null when the job
            // was not found.
            JobNotesTabViewModel = new JobNotesTabViewModel(SelectedJob, projectHelper, currentUser, job?.OwnedBy, job?.Notes);
            // Unlike the other tabs, the location tab takes the loaded job rather than the card,
            // and no user.
            JobLocationTabViewModel = new JobLocationTabViewModel(job, projectHelper);
            // Awaited last, so the panel's task completes only after the properties tab has
            // loaded; the other tabs are not initialized here.
            await JobPropertiesTabViewModel.InitializeAsync();
        }

        /// <summary>
        /// Each tab is null-checked because Dispose can run before InitializeAsync has built any
        /// tabs, or after it failed partway.
        /// </summary>
        public void Dispose()
        {
            JobPropertiesTabViewModel?.Dispose();
            JobAttachmentsTabViewModel?.Dispose();
            JobDiagramTabViewModel?.Dispose();
            JobCommentsTabViewModel?.Dispose();
            JobNotesTabViewModel?.Dispose();
            JobLocationTabViewModel?.Dispose();
        }
    }
}
