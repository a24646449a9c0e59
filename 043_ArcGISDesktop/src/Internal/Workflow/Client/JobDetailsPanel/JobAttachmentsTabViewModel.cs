/*
 * Backs a job's attachments tab. It loads the job's attachments from the jobs manager, groups them
 * into folders, and filters them by search text. It also adds embedded, URL and link attachments,
 * deletes them, and applies attachment changes pushed through an event subscription. All state
 * lives in the JobAttachments collection of folders. After each change that collection is replaced
 * with a new instance holding the same folders, so bindings and JobHasAttachments refresh. The
 * constructor subscribes to the update event and Dispose unsubscribes. The add paths expect the
 * target folder to already be in JobAttachments, which RetrieveJobAttachments provides.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using AttachmentState = ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment.AttachmentState;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    /// <summary>
    /// Each job card gets its own instance, tied to one job id through SelectedJob; incoming
    /// messages for other jobs are ignored.
    /// </summary>
    class JobAttachmentsTabViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Supplies the privilege check for new items and the full name shown as last modifier on
        /// attachments added from this panel.
        /// </summary>
        private User currentUser;
        /// <summary>
        /// Kept only so Dispose can remove the subscription; it is null again once unsubscribed.
        /// </summary>
        private SubscriptionToken jobAttachmentUpdatedToken;
        private JobCardViewModel selectedJob;
        /// <summary>
        /// Stores the job, helper and user, derives the update privilege, builds the commands and
        /// subscribes to attachment-updated messages; nothing is loaded until
        /// RetrieveJobAttachments is awaited.
        /// </summary>
        public JobAttachmentsTabViewModel(JobCardViewModel job, IProjectHelper helper, User currUser)
        {
            SelectedJob = job;
            projectHelper = helper;
            currentUser = currUser;
            // Computed once here and copied onto each loaded item; the add paths re-query the
            // privilege for each new item instead.
            CanUpdateAttachments = currentUser.HasPrivilege("jobUpdateAttachments");

            // Starts true so the panel does not look empty before the first load; it changes only
            // through the JobAttachments setter.
            JobHasAttachments = true;

            AddEmbeddedAttachmentCommand = new RelayCommand(async (param) => await AddEmbeddedAttachment(param), () => { return true; }, false, true);
            AddUrlAttachmentCommand = new RelayCommand(async (param) => await AddUrlAttachment(param), () => { return true; }, false, true);
            AddLinkAttachmentCommand = new RelayCommand(async (param) => await AddLinkAttachment(param), () => { return true; }, false, true);
            // DeleteAttachment is async void, so it is passed directly rather than wrapped in an
            // awaiting lambda like the add commands.
            DeleteAttachmentCommand = new RelayCommand(DeleteAttachment, () => { return true; }, true, true);

            Subscribe();
        }
        public IProjectHelper projectHelper { get; set; }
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
        private string attachmentsSearchText = string.Empty;
        /// <summary>
        /// Copied onto every attachment built during RetrieveJobAttachments, so changing it later
        /// does not update items already loaded.
        /// </summary>
        public bool CanUpdateAttachments { get; set; }


        public string AttachmentsSearchText
        {
            get
            {
                return attachmentsSearchText;
            }
            set
            {
                // Every assignment re-filters at once, which reads JobAttachments; the collection
                // must therefore be set before this property is.
                SetProperty(ref attachmentsSearchText, value, () => AttachmentsSearchText);
                SearchAttachments();
            }
        }
        public bool jobHasAttachments;

        public bool JobHasAttachments
        {
            get
            {
                return jobHasAttachments;
            }

            set
            {
                SetProperty(ref jobHasAttachments, value, () => JobHasAttachments);
            }
        }
        /// <summary>
        /// Public backing field; writing it directly skips change notification and the
        /// JobHasAttachments update done by the setter.
        /// </summary>
        public ObservableCollection<FolderWithAttachments> jobAttachments;

        public ObservableCollection<FolderWithAttachments> JobAttachments
        {
            get
            {
                return jobAttachments;
            }
            set
            {
                SetProperty(ref jobAttachments, value, () => JobAttachments);
                // Counts folders, not attachments: after a load the General folder is always
                // present, so an empty job with one empty General folder gives Count 1 and true.
                JobHasAttachments = JobAttachments.Count > 0;
            }
        }
        private void Subscribe()
        {
            // The handler runs for every attachment-updated message on any job; it filters by job
            // id itself.
            jobAttachmentUpdatedToken = JobAttachmentUpdatedMessageEvent.Subscribe(OnJobAttachmentUpdatedMessageReceived, false);
        }
        /// <summary>
        /// Flags rather than removes items: each attachment gets IsAttachmentInSearch and each
        /// folder gets HasAttachmentsInSearch, then the collection is replaced to force a refresh.
        /// </summary>
        internal void SearchAttachments()
        {
            string searchText = AttachmentsSearchText?.Trim().ToLower();
            // A null, empty or whitespace search clears the filter by marking every folder and
            // attachment visible.
            if (searchText == null || string.IsNullOrEmpty(searchText.Trim()))
            {
                foreach (var job in JobAttachments)
                {
                    job.HasAttachmentsInSearch = true;
                    job.Attachments.ForEach(c => c.IsAttachmentInSearch = true);
                }
                // A new collection with the same folder objects gives SetProperty a new reference,
                // so the change is raised even though the contents are unchanged.
                JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList()); 
                return;
            }
            // Case-insensitive substring match on Alias; for example, "Map" matches "site_map.pdf"
            // at index 5. A folder stays visible if any of its attachments match.
            foreach (var job in JobAttachments)
            {
                bool attachmentInSearch = false;
                foreach (var attachment in job.Attachments)
                {
                    var isAttachmentInSearch = attachment.Alias.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase)>=0;
                    attachment.IsAttachmentInSearch = isAttachmentInSearch;
                    attachmentInSearch |= isAttachmentInSearch;
                }
                job.HasAttachmentsInSearch = attachmentInSearch;
            }
            
            JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList());
        }

        /// <summary>
        /// Fetches attachments and user descriptions on a background task, builds folder view
        /// models, and publishes them with General first and the rest sorted by name. Failures are
        /// logged and shown as notifications, leaving the previous collection in place.
        /// </summary>
        public async Task RetrieveJobAttachments()
        {
            try
            {
                await WorkflowBackgroundTask.Run(() =>
                {
                    var attachments = WorkflowClientModule.JobsManagerInternal.GetJobAttachments(SelectedJob.Id);
                    var userDescriptions = WorkflowClientModule.ConfigurationManager.GetUsers();

                    ObservableCollection<FolderWithAttachments> attachmentFolders = new ObservableCollection<FolderWithAttachments>();
                    // Attachments with a blank folder are placed in "General" before grouping, so
                    // they join any explicitly named General folder.
                    attachments?.ForEach(attachment => attachment.Folder = string.IsNullOrEmpty(attachment.Folder) ? "General" : attachment.Folder);

                    if (attachments != null)
                    {
                        // Sorting before GroupBy makes the groups come out in folder-name order,
                        // because GroupBy keeps the order in which keys first appear.
                        attachments = attachments.OrderBy(a => a.Folder).ToList();
                        foreach (var group in attachments.GroupBy(a => a.Folder).ToList())
                        {
                            List<PanelAttachmentDetailsViewModel> attac = new List<PanelAttachmentDetailsViewModel>();
                            foreach (var attachment in group)
                            {
                                // The checks run in this order: no Uri means Embedded; a path that
                                // exists on this machine means File; an absolute well-formed URI
                                // means Url; anything else, such as a plain note, means Text.
                                AttachmentDetailsViewModel.AttachmentType type;
                                if (attachment.Uri == null)
                                {
                                    type = AttachmentDetailsViewModel.AttachmentType.Embedded;
                                }
                                else if (File.Exists(attachment.Uri))
                                {
                                    type = AttachmentDetailsViewModel.AttachmentType.File;
                                }
                                else if (Uri.IsWellFormedUriString(attachment.Uri, UriKind.Absolute))
                                {
                                    type = AttachmentDetailsViewModel.AttachmentType.Url;
                                }
                                else
                                {
                                    type = AttachmentDetailsViewModel.AttachmentType.Text;
                                }
                                // The raw LastModifiedBy value is kept when no matching user
                                // description is found; otherwise the user's full name replaces
                                // it.
                                String lastModifiedBy = attachment.LastModifiedBy;
                                userDescriptions.TryGetValue(attachment.LastModifiedBy, out UserDescription description);
                                if (description != null)
                                {
                                    lastModifiedBy = description.FullName;
                                }
                                // A missing LastModified becomes DateTime's default value. Items
                                // start visible, so a later search can hide them.
                                attac.Add(new PanelAttachmentDetailsViewModel(SelectedJob.Id, attachment.AttachmentId, attachment.Alias, attachment.LastModified.GetValueOrDefault(), type, attachment.Folder, lastModifiedBy)
                                    { Uri = attachment.Uri, IsAttachmentInSearch = true, CanUpdateAttachments = CanUpdateAttachments});
                            }

                            attachmentFolders.Add(new FolderWithAttachments { FolderName = group.Key, HasAttachmentsInSearch = true, Attachments = attac });
                        }
                    }

                    // Matches the default folder by name, ignoring case, or by a blank name, so
                    // "general" and "GENERAL" also lead the list.
                    Func<FolderWithAttachments, bool> lambda = sa => string.Compare(sa.FolderName, "General", StringComparison.OrdinalIgnoreCase) == 0 || String.IsNullOrEmpty(sa.FolderName);

                    var general = attachmentFolders.Where(lambda).ToList();
                    // An empty General folder is added when the job has none, so adding to
                    // "General" always finds a target folder after a load.
                    if (general.Count < 1)
                    {
                        general.Add(new FolderWithAttachments { FolderName = "General", Attachments = new List<PanelAttachmentDetailsViewModel>(), HasAttachmentsInSearch = true });
                    }

                    // The remaining folders are sorted by name and placed after General; for
                    // example, folders Zeta, general and Alpha become general, Alpha, Zeta.
                    var sorted = attachmentFolders.Where(x => !lambda.Invoke(x)).OrderBy(sa => sa.FolderName).ToList();

                    // Must come before the search reset, because resetting AttachmentsSearchText
                    // runs SearchAttachments against this collection.
                    JobAttachments = new ObservableCollection<FolderWithAttachments>(general.Concat(sorted).ToList());
                    // Clears any previous filter so every loaded item starts visible.
                    AttachmentsSearchText = string.Empty;
                }, BackgroundProgressor.None);
            }
            catch (WorkflowManagerConnectionException ex)
            {
                // Connection failures show the exception's localized message; other failures fall
                // through to the generic handler below.
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), LogSeverity.Warning);
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobAttachments + ": " + ex.LocalizedMessage, "GenericErrorStop32");
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error initializing pane: " + ex.ToString(), LogSeverity.Critical);
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobAttachments + ": " + ex.Message, "GenericErrorStop32");
            }
        }

        public RelayCommand AddEmbeddedAttachmentCommand { get; set; }
        public RelayCommand AddUrlAttachmentCommand { get; set; }

        public RelayCommand AddLinkAttachmentCommand { get; set; }

        public RelayCommand DeleteAttachmentCommand { get; set; }

        /// <summary>
        /// The command parameter is an array of row id and folder name. Attachments with no
        /// AttachmentId, or any attachment in test mode, are removed locally without a prompt or a
        /// server call. Otherwise the user confirms before the backend delete, and choosing No
        /// leaves everything unchanged.
        /// </summary>
        private async void DeleteAttachment(object param)
        {
            var values = param as object[];
            var rowId = (string)values[0];
            var folder = (string)values[1];

            try
            {
                    // delete attachment from backend
                    if (!string.IsNullOrEmpty(SelectedJob.Id))
                    {
                        // An unknown folder or row id makes row null, and the method then does
                        // nothing.
                        var attachmentFolder = JobAttachments?.FirstOrDefault(f => f.FolderName == folder);
                        var row = attachmentFolder?.Attachments?.FirstOrDefault(a => a.RowId == rowId);
                        if (row != null)
                        {
                            bool success;
                            // An attachment with no AttachmentId was never stored on the server,
                            // so only the local entry needs removing.
                            if (string.IsNullOrEmpty(row.AttachmentId) || FrameworkApplication.TestMode)
                            {
                                success = true;
                            }
                            else if (MessageBox.Show(Resources.DeleteJobAttachmentMessage, Resources.DeleteJobAttachmentHeader, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
                            {
                                success = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManagerInternal.DeleteAttachment(SelectedJob.Id, row.AttachmentId), BackgroundProgressor.None);
                            }
                            else
                            {
                                return;
                            }

                            if (success)
                            {
                                // Remove is called once per folder but always on the same folder;
                                // after the first call the row is gone and later calls change
                                // nothing.
                                foreach (var x in JobAttachments)
                                {
                                    attachmentFolder.Attachments.Remove(row);
                                }
                                // Replacing the collection refreshes the view and recomputes
                                // JobHasAttachments.
                                JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList());
                            }
                            else
                            {
                                projectHelper.ShowNotification(Resources.Error, Resources.FailedDeleteAttachment, "GenericErrorStop32");
                            }
                        }
                    }
                
            }
            catch (WorkflowManagerServerException ex)
            {
                // Server errors include their localized message in the notification; other
                // exceptions show only the generic text.
                Logger.Log(() => $"Unable to delete attachment {rowId} in folder {folder} for job {SelectedJob.Id}: { ex.Message }", LogSeverity.Error);
                projectHelper.ShowNotification(Resources.Error, Resources.FailedDeleteAttachment + ": " + ex.LocalizedMessage, "GenericErrorStop32");
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to delete attachment {rowId} in folder {folder} for job {SelectedJob.Id}: { ex.Message }", LogSeverity.Error);
                projectHelper.ShowNotification(Resources.Error, Resources.FailedDeleteAttachment, "GenericErrorStop32");
            }
        }
        /// <summary>
        /// Adds a placeholder first, with a null id, Uploading state and the file name without
        /// extension as alias ("plan.v2.pdf" gives "plan.v2"), so it appears at once. The upload
        /// then runs, and the result sets the id and Uploaded state, or Failed. On failure the
        /// placeholder stays in the list marked Failed.
        /// </summary>
        internal async Task AddEmbeddedAttachmentInternal(string filename, string folder)
        {

            var alias = Path.GetFileNameWithoutExtension(filename);
            var fileDetails = new PanelAttachmentDetailsViewModel(SelectedJob.Id, null, alias, DateTime.Now, AttachmentDetailsViewModel.AttachmentType.Embedded, folder, currentUser.FullName)
            {
                IsNewAttachment = true,
                State = AttachmentState.Uploading,
                IsAttachmentInSearch = true,
                CanUpdateAttachments = currentUser.HasPrivilege("jobUpdateAttachments"),
            };
            // Precondition: a folder with exactly this name must exist; otherwise the next line
            // throws before the try, and AddEmbeddedAttachment's handler reports it.
            var attachmentFolder = JobAttachments.Where(ja => ja.FolderName == folder).FirstOrDefault();
            attachmentFolder.Attachments.Add(fileDetails);

            JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList<FolderWithAttachments>());


            try
            {
                // The stream is disposed when the upload call returns or throws.
                using (var filestream = new LazyFileStream(filename))
                {
                    var attachmentId = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManagerInternal.AddEmbeddedAttachment(SelectedJob.Id, filestream, alias, folder, null), BackgroundProgressor.None);
                    if (attachmentId != null)
                    {
                        // An attachment-updated message can add this id before the upload returns;
                        // that copy is removed so the placeholder becomes the single entry.
                        if (attachmentFolder.Attachments.Any(c => c.AttachmentId == attachmentId))
                        {
                            attachmentFolder.Attachments.Remove(attachmentFolder.Attachments.FirstOrDefault(d => d.AttachmentId == attachmentId));
                            JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList<FolderWithAttachments>());
                        }
                        fileDetails.AttachmentId = attachmentId;
                        fileDetails.State = AttachmentState.Uploaded;
                        projectHelper.ShowNotification(Resources.Success, string.Format(Resources.SavedSuccessfully, alias), "GenericCheckMark32");
                    }
                    else
                    {
                        fileDetails.State = AttachmentState.Failed;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to add attachment { Path.GetFileName(filename) } for job { SelectedJob.Id }: { ex.Message }", LogSeverity.Error);
                fileDetails.State = AttachmentState.Failed;
            }
        }
        /// <summary>
        /// The parameter is the target folder name. A cancelled file dialog ends the method with no
        /// change. Any exception not handled inside AddEmbeddedAttachmentInternal, including a
        /// missing folder, becomes an error notification.
        /// </summary>
        internal async Task AddEmbeddedAttachment(object param)
        {
            try
            {
                await WorkflowBackgroundTask.Run(async () =>
                {
                    var folder = (string)param;

                    // prompt for file
                    var dlg = new Microsoft.Win32.OpenFileDialog();
                    dlg.Multiselect = false;
                    if (!DialogManager.ShowFileDialog(dlg, null).GetValueOrDefault())
                    {
                        return;
                    }

                    await AddEmbeddedAttachmentInternal(dlg.FileName, folder);
                }, BackgroundProgressor.None);
            }
            catch (Exception)
            {
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToAttachment, "GenericErrorStop32");
            }
        }

        internal async Task AddUrlAttachment(object param)
        {
            await AddLinkAttachmentInternal(param, Resources.AddUrlAttachment, Resources.URL, Resources.Name, false, true);
        }

        /// <summary>
        /// Builds a save callback and shows the link dialog on the UI thread; the backend call and
        /// list update happen inside the callback when the user saves. The isUrlAttachment flag
        /// controls both URL normalisation and the attachment type chosen.
        /// </summary>
        internal async Task AddLinkAttachmentInternal(object param, string title, string inputTitleOne, string inputTitleTwo, bool showHelpMessage, bool isUrlAttachment)
        {
            try
            {
                await WorkflowBackgroundTask.Run(async () =>
                {
                    var folder = (string)param;

                    string url = null;
                    string alias = null;

                    // The async lambda is assigned to an Action, so it runs as async void; its own
                    // try/catch is the only handler for errors raised after its first await.
                    Action<string, string> onSave = async (inputUrl, inputAlias) =>
                    {
                        try
                        {
                            alias = inputAlias;
                            if (isUrlAttachment && !Uri.IsWellFormedUriString(inputUrl, UriKind.Absolute))
                            {
                                inputUrl = "http://" + inputUrl;
                            }
                            url = inputUrl;

                            //call backend
                            var attachmentId = await WorkflowBackgroundTask.Run<string>(() => WorkflowClientModule.JobsManagerInternal.AddLinkedAttachment(SelectedJob.Id, url, alias, folder, null), BackgroundProgressor.None);
                            if (attachmentId != null)
                            {

                                    // Removes any entry an attachment-updated message already
                                    // added for this id, so the new item is not listed twice.
                                    if (JobAttachments.Where(ja => ja.FolderName == folder).FirstOrDefault().Attachments.Any(a => a.AttachmentId == attachmentId))
                                    {
                                        JobAttachments.Where(ja => ja.FolderName == folder).FirstOrDefault().Attachments.Remove(JobAttachments.Where(ja => ja.FolderName == folder).FirstOrDefault().Attachments.FirstOrDefault(a => a.AttachmentId == attachmentId));
                                        JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList());
                                    }

                                    // A URL equal to the project helper's ResourcePath becomes
                                    // ResourceFile, any other URL becomes Url, and a non-URL
                                    // attachment becomes Link.
                                    var type = isUrlAttachment
                                    ? projectHelper.ResourcePath == url
                                            ? AttachmentDetailsViewModel.AttachmentType.ResourceFile
                                            : AttachmentDetailsViewModel.AttachmentType.Url
                                    : AttachmentDetailsViewModel.AttachmentType.Link;


                                    // Created directly as Uploaded because the backend call has
                                    // already returned an id, unlike the embedded path's
                                    // placeholder.
                                    var fileDetails = new PanelAttachmentDetailsViewModel(SelectedJob.Id, attachmentId, alias, DateTime.Now, type,
                                        folder, currentUser.FullName)
                                    {
                                        IsNewAttachment = true,
                                        State = AttachmentState.Uploaded,
                                        Uri = url,
                                        IsAttachmentInSearch = true,
                                        CanUpdateAttachments = currentUser.HasPrivilege("jobUpdateAttachments")
                                    };

                                    // Precondition: a folder with this exact name exists;
                                    // otherwise this throws inside the callback and is reported by
                                    // its catch.
                                    JobAttachments.Where(ja => ja.FolderName == folder).FirstOrDefault().Attachments.Add(fileDetails);
                                    JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments.ToList());
                                    projectHelper.ShowNotification(Resources.Success, string.Format(Resources.SavedSuccessfully, alias), "GenericCheckMark32");
                            }
                        }
                        catch (Exception ex)
                        {
                            projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties, "GenericErrorStop32");
                            Logger.Log(() => "Error when adding link job attachment: " + ex.ToString(), LogSeverity.Critical);
                        }

                    };
                    var attachmentDetails = new LinkAttachmentDialogViewModel(title, inputTitleOne, inputTitleTwo, Resources.Save, onSave, showHelpMessage, isUrlAttachment);
                    // The dialog view model is disposed once the dialog call returns.
                    using (attachmentDetails)
                    {
                        // The enclosing lambda runs on a background task, so the dialog must be
                        // marshalled to the UI thread.
                        ThreadUtilities.ExecuteOnUI(() => DialogManager.ShowDialog(attachmentDetails));

                        return attachmentDetails.DialogResult.GetValueOrDefault();
                    }
                }, BackgroundProgressor.None);
            }
            catch (Exception)
            {
                projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties, "GenericErrorStop32");
            }
        }

        internal async Task AddLinkAttachment(object param)
        {
            // Link variant: the help message is shown, and the text is stored unchanged as a Link
            // attachment.
            await AddLinkAttachmentInternal(param, Resources.AddLinkAttachment, Resources.AttachmentText, Resources.Name, true, false);
        }

        #region Job message handlers

        //On Job Attachment Updated
        internal async void OnJobAttachmentUpdatedMessageReceived(JobMessageEventArgs<JobAttachmentUpdatedMessage> msg)
        {
            // Applies pushed changes for this job only, in a fixed order: adds, then deletes, then
            // alias updates. The collection is replaced once at the end. Errors are only logged.
            try
            {
                await WorkflowBackgroundTask.Run(() =>
                {
                    if (msg == null || msg.Message == null)
                    {
                        return;
                    }

                    var jobAttachmentInfo = msg.Message;
                    
                    // Messages for any other job are ignored, since every open panel receives
                    // every message.
                    if (SelectedJob.Id != jobAttachmentInfo.JobId)
                    {
                        return;
                    }

                    Logger.Log(() => "Got job attachment message: " + jobAttachmentInfo?.ToString(), LogSeverity.Critical);
                    var users = WorkflowClientModule.ConfigurationManager.GetUsers();

                    if (jobAttachmentInfo.Adds != null)
                    {
                        foreach (var attachment in jobAttachmentInfo.Adds)
                        {
                            // Uses a simpler classification than the load path: an empty Url is
                            // Embedded, an absolute URI is Url, and anything else is Text. There
                            // is no local-file check, and LastModifiedBy is used as given, without
                            // the full-name lookup.
                            AttachmentDetailsViewModel.AttachmentType type = AttachmentDetailsViewModel.AttachmentType.Text;
                            if (String.IsNullOrEmpty(attachment.Url))
                            {
                                type = AttachmentDetailsViewModel.AttachmentType.Embedded;
                            }
                            else if (Uri.IsWellFormedUriString(attachment.Url, UriKind.Absolute))
                            {
                                type = AttachmentDetailsViewModel.AttachmentType.Url;
                            }

                            // Blank folder names map to "General", as they do on load, so the item
                            // lands in the default folder.
                            var folderName = string.IsNullOrEmpty(attachment.Folder) ? "General" : attachment.Folder;
                            var attachmentItem = new PanelAttachmentDetailsViewModel(SelectedJob.Id, attachment.Id, attachment.Alias, attachment.LastModified.GetValueOrDefault(), type, folderName, attachment.LastModifiedBy)
                            {
                                Uri = attachment.Url,
                                IsAttachmentInSearch = true,
                                CanUpdateAttachments = currentUser.HasPrivilege("jobUpdateAttachments")
                            };

                            var folder = JobAttachments.Where(sa => sa.FolderName.Equals(folderName)).FirstOrDefault();
                            if (folder != null)
                            {
                                // Skips ids already present, for example ones already added by the
                                // local add paths; this is the other half of the duplicate
                                // handling there.
                                if(folder.Attachments.Any(a=>a.AttachmentId == attachment.Id) == false)
                                {
                                    folder.Attachments.Add(attachmentItem);
                                    // A new list instance is assigned so bindings on the folder
                                    // see a changed reference.
                                    folder.Attachments = new List<PanelAttachmentDetailsViewModel>(folder.Attachments);
                                    NotifyPropertyChanged(() => folder.Attachments);
                                }
                                
                            }
                            else
                            {
                                // A folder not yet shown is appended at the end of the collection,
                                // not inserted in sorted order.
                                JobAttachments.Add(new FolderWithAttachments { FolderName = folderName, HasAttachmentsInSearch = true, Attachments = new List<PanelAttachmentDetailsViewModel> { attachmentItem } });
                            }
                        }
                    }

                    if (jobAttachmentInfo.Deletes != null)
                    {
                        // Each folder's list is rebuilt without the deleted ids; folders left
                        // empty are kept.
                        foreach (var folder in JobAttachments)
                        {
                            // Remove the attachment only if found in backend message
                            var attachments = folder.Attachments.Where(a => !jobAttachmentInfo.Deletes.Contains(a.AttachmentId));
                            folder.Attachments = new List<PanelAttachmentDetailsViewModel>(attachments);
                        }
                    }

                    if (jobAttachmentInfo.Updates != null)
                    {
                        foreach (var attachment in jobAttachmentInfo.Updates)
                        {
                            // The folder is matched by the message's folder name exactly as given,
                            // and only Alias is copied onto a matching row.
                            var row = JobAttachments?.Where(sa => sa.FolderName.Equals(attachment.Folder))?.FirstOrDefault()?.Attachments?.Where(a => a.AttachmentId == attachment.Id)?.FirstOrDefault();
                            if (row != null)
                            {
                                row.Alias = attachment.Alias;
                            }                            
                        }
                    }

                    // A new collection triggers the setter, which refreshes bindings and
                    // JobHasAttachments; the explicit notification raises the change again.
                    JobAttachments = new ObservableCollection<FolderWithAttachments>(JobAttachments);
                    NotifyPropertyChanged(() => JobAttachments);
                }, BackgroundProgressor.None);
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error when receiving job attachment updated message: " + ex.ToString(), LogSeverity.Critical);
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes once and clears the token, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (jobAttachmentUpdatedToken != null)
            {
                JobAttachmentUpdatedMessageEvent.Unsubscribe(jobAttachmentUpdatedToken);
                jobAttachmentUpdatedToken = null;
            }
        }
    }
}
