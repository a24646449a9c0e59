/*
 * Backs the notes tab of the job details panel: it shows a job's notes, decides whether the
 * current user may edit them, and saves edits to the server. Notes holds the saved text and
 * EditableNotes the text being edited. The edit command copies Notes into EditableNotes, each
 * change to EditableNotes recomputes IsNotesTabDirty, and saving or cancelling leaves edit mode. A
 * subscription to job updated messages keeps Notes in step with changes made elsewhere, and
 * Dispose removes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client.Events;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    /// <summary>
    /// JobNotesTabViewModel is the view model for the job notes tab.
    /// </summary>
    internal class JobNotesTabViewModel : ViewModelBase, IDisposable
    {
        #region Member Variables

        private User currentUser;
        private Job job;
        private SubscriptionToken jobUpdatedToken;
        private JobCardViewModel selectedJob;
        private bool isInEditMode;
        /// <summary>
        /// These backing fields are public; assigning them directly skips the change notification
        /// and dirty check that the properties perform.
        /// </summary>
        public string notes;
        public string editableNotes;
        public bool isNotesTabDirty;

        #endregion Member Variables

        /// <summary>
        /// Initializes a new instance of the <see cref="JobNotesTabViewModel"/> class.
        /// </summary>
        /// <param name="job">The job object associated with the job details panel.</param>
        public JobNotesTabViewModel(JobCardViewModel job, IProjectHelper helper, User currUser, string jobOwner, string jobNotes)
        {
            SelectedJob = job;
            this.projectHelper = helper;
            this.currentUser = currUser;
            this.Notes = jobNotes;

            // The user may edit if any current step is assigned to their username as a user, or if
            // they own the job. The step check is case-sensitive while the owner check ignores
            // case, so "USER1" matches owner "user1" but not a step assigned to "user1".
            bool isStepAssignedToCurrentUser = false;
            foreach(var step in SelectedJob.CurrentSteps)
            {
                if (step.AssignedTo == currentUser.Username!
                    && step.AssignedType == AssignedType.User)
                {
                    isStepAssignedToCurrentUser = true;
                }
            }

            bool isUserJobOwner = isStepAssignedToCurrentUser || string.Equals(currentUser.Username, jobOwner, StringComparison.InvariantCultureIgnoreCase);

            // Requires both the jobUpdateNotes privilege and the ownership test. The value is
            // computed once here with no change notification, so later step or ownership changes
            // do not update it.
            this.CanUpdateNotes = currentUser.HasPrivilege("jobUpdateNotes") && isUserJobOwner;

            this.EditNotesCommand = new RelayCommand(() =>
            {
                this.IsInEditMode = true;
                // Assigning the saved text runs the EditableNotes setter, which resets
                // IsNotesTabDirty to false for the new edit session.
                this.EditableNotes = this.Notes;
            }, () => { return true; });
            this.CancelEditNotesCommand = new RelayCommand(() =>
            {
                // Cancel leaves EditableNotes holding the discarded text; the next edit command
                // overwrites it with Notes.
                this.IsInEditMode = false;
                this.IsNotesTabDirty = false;
            }, () => { return true; });
            this.SaveNotesCommand = new RelayCommand(SaveNotes, () => { return true; });

            Subscribe();
        }

        #region Properties

        public bool CanUpdateNotes { get; set; }

        public IProjectHelper projectHelper { get; set; }

        /// <summary>
        /// Gets or sets the selected job.
        /// </summary>
        /// <value>
        /// The selected job.
        /// </value>
        public JobCardViewModel SelectedJob
        {
            get
            {
                return selectedJob;
            }
            set
            {
                SetProperty(ref selectedJob, value, () => SelectedJob);
            }
        }
        public bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                SetProperty(ref isInEditMode, value, () => IsInEditMode);
            }
        }

        public string Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                SetProperty(ref notes, value, () => Notes);
            }
        }
        public string EditableNotes
        {
            get
            {
                return editableNotes;
            }
            set
            {
                SetProperty(ref editableNotes, value, () => EditableNotes);
                // The dirty check compares untrimmed text. With Notes "abc", EditableNotes "abc "
                // is dirty, yet SaveNotes trims it to "abc", finds no change and sends nothing.
                this.IsNotesTabDirty = String.Compare(editableNotes, this.Notes, StringComparison.InvariantCulture) != 0 ? true : false;
            }
        }
        public bool IsNotesTabDirty
        {
            get
            {
                return isNotesTabDirty;
            }
            set
            {
                SetProperty(ref isNotesTabDirty, value, () => IsNotesTabDirty);
            }
        }

        #endregion Properties

        #region ICommand

        public RelayCommand EditNotesCommand { get; set; }
        public RelayCommand CancelEditNotesCommand { get; set; }
        public RelayCommand SaveNotesCommand { get; set; }


        #endregion ICommand

        #region Event Handlers

        /// <summary>
        /// Applies only a message for the selected job that carries job properties, and only a
        /// property named exactly notes changes Notes. EditableNotes is not touched, so an edit in
        /// progress keeps its text and its dirty flag is not recomputed until the text next
        /// changes.
        /// </summary>
        internal async void OnJobUpdatedMessageReceived(JobMessageEventArgs<JobUpdatedMessage> msg)
        {
            try
            {
                await WorkflowBackgroundTask.Run(() =>
                {
                    if (SelectedJob.Id == msg?.Message?.JobId)
                    {
                        if (msg?.Message?.Properties?.JobProperties != null)
                        {
                            var notesProperty = msg.Message.Properties.JobProperties.FirstOrDefault(prop => prop.PropertyName == "notes");
                            if (notesProperty != null)
                            {
                                this.Notes = notesProperty.Value;
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error when receiving job updated message: " + ex.ToString(), LogLevel.Error, "OnJobUpdatedMessageReceived");
            }
        }

        /// <summary>
        /// Sends the trimmed edit only when it differs from Notes, as a property map with the
        /// single key notes, then updates Notes locally.
        /// </summary>
        internal async void SaveNotes()
        {
            try
            {
                await WorkflowBackgroundTask.Run(async () =>
                        {
                            // Ordinal comparison of the trimmed edit against the stored, untrimmed
                            // Notes.
                            if (EditableNotes.Trim() != this.Notes)
                            {
                                var propertyMap = new System.Collections.Generic.Dictionary<string, object>();
                                propertyMap.Add("notes", this.EditableNotes.Trim());
                                WorkflowClientModule.JobsManagerInternal.UpdateJob(this.SelectedJob.Id!, propertyMap);

                                this.Notes = this.EditableNotes.Trim();
                            }
                        }).Unwrap();

                // Reached only when the background work did not throw; otherwise a catch block
                // shows a notification and the tab stays in edit mode with the edit kept.
                this.IsInEditMode = false;
                this.IsNotesTabDirty = false;
            }
            catch (WorkflowManagerServerException ex)
            {
                Logger.Log(() => "Error when the job notes was updating: " + ex.ToString(), LogLevel.Error, "SaveNotes");
                // Server exceptions append their localized message to the notification; other
                // exceptions show only the generic failure text.
                this.projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobNotesFailed + ": " + ex.LocalizedMessage, "GenericErrorStop32");

            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error when the job notes was updating: " + ex.ToString(), LogLevel.Error, "SaveNotes");
                this.projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobNotesFailed, "GenericErrorStop32");
            }
        }

        #endregion Event Handlers

        private void Subscribe()
        {
            jobUpdatedToken = JobUpdatedMessageEvent.Subscribe(OnJobUpdatedMessageReceived);
        }

        /// <summary>
        /// Unsubscribes when a token exists; the token is not cleared afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.jobUpdatedToken != null)
            {
                JobUpdatedMessageEvent.Unsubscribe(jobUpdatedToken);
            }
        }
    }
}
